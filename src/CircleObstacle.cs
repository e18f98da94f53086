using UnityEngine;

/// <summary>
/// The circle shape of an obstacle, with its own CircleCollider2D. Obstacle turns on one shape per
/// spawn; spawn() sets its sprite (the all-black one when the obstacle is allBlack), and the
/// collider stays off until Obstacle calls EnableCollider(true).
/// </summary>
public class CircleObstacle : MonoBehaviour {

	public void spawn() {
		setSprite();
	}

	public void DisableObstacleType() {
		EnableCollider(false);
		enabled = false;
	}

	public void EnableCollider(bool enable) {
		GetComponent<CircleCollider2D>().enabled = enable;
	}

	void setSprite() {
		Sprite shape = GenericSingleton<SpriteManager>.Instance.WhiteCircle;
		if (GetComponent<Obstacle>().allBlack) {
			shape = GenericSingleton<SpriteManager>.Instance.circleObstacle;
		}
		GetComponent<SpriteRenderer>().sprite = shape;
	}
}
