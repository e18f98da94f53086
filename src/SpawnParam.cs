/*
 * Plain data holder describing one obstacle spawn: its position, rotation, scale, shape type,
 * colour and motion, plus flags such as allBlack, superBlack, isDestroyer and forceWorthExtra. It
 * has no behaviour of its own.
 */
using UnityEngine;

public class SpawnParam  {

	public bool allBlack = false;
	public enum ObstacleType {CIRCLE, SQUARE,TRIANGLE, TUBE, NONE};
	public int id=0;
	public LineObject lineObject; 
	public Vector3 pos;
	public Quaternion rot;
    public bool forceWorthExtra = false;
	public Vector2 movementLength;
	public Vector2 movementSpeed;
    public float obstacleAngle = -1000;
	public Vector3 scale;
	public ObstacleType type;
	public Vector3 velocity;
	public Vector3 angularVelocity;
	public Color color;
	public float rotZ;
	public bool superBlack;
    public float spawnAngle;
    public float distance;
    public float rotationalVelocityAroundPath;
    public bool isDestroyer = false;
}
