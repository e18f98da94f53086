using UnityEngine;

/// <summary>
/// The circular path the player runs round; obstacles and pickups live outside it.
/// </summary>
public class CirclePath : MonoBehaviour {

	public float radius = 25f;

	public float getRadius() {
		return radius;
	}
}
