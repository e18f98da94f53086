using UnityEngine;

/// <summary>
/// A line that belongs to one obstacle; Obstacle.spawn records the obstacle here.
/// </summary>
public class LineObject : MonoBehaviour {

	public GameObject obstacle;
}
