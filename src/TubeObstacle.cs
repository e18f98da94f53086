using UnityEngine;

/// <summary>
/// The tube shape of an obstacle, with its own CapsuleCollider2D. Obstacle turns on one shape per
/// spawn; OnEnable sets its sprite (the all-black one when the obstacle is allBlack), and the
/// collider stays off until Obstacle calls EnableCollider(true).
/// </summary>
public class TubeObstacle : MonoBehaviour {

	void OnEnable() {
		setSprite();
	}

	public void DisableObstacleType() {
		EnableCollider(false);
		enabled = false;
	}

	public void EnableCollider(bool enable) {
		GetComponent<CapsuleCollider2D>().enabled = enable;
	}

	void setSprite() {
		Sprite shape = GenericSingleton<SpriteManager>.Instance.Tube;
		if (GetComponent<Obstacle>().allBlack) {
			shape = GenericSingleton<SpriteManager>.Instance.tubeAllBlack;
		}
		GetComponent<SpriteRenderer>().sprite = shape;
	}
}
