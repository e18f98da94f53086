using UnityEngine;

/// <summary>
/// The rounded square shape of an obstacle, with its own BoxCollider2D. Obstacle turns on one shape
/// per spawn; OnEnable sets its sprite (the all-black one when the obstacle is allBlack), and the
/// collider stays off until Obstacle calls EnableCollider(true).
/// </summary>
public class RectObstacle : MonoBehaviour {

	void OnEnable() {
		setSprite();
	}

	public void DisableObstacleType() {
		EnableCollider(false);
		enabled = false;
	}

	public void EnableCollider(bool enable) {
		GetComponent<BoxCollider2D>().enabled = enable;
	}

	void setSprite() {
		Sprite shape = GenericSingleton<SpriteManager>.Instance.RoundSquare;
		if (GetComponent<Obstacle>().allBlack) {
			shape = GenericSingleton<SpriteManager>.Instance.RoundSquareAllBlack;
		}
		GetComponent<SpriteRenderer>().sprite = shape;
	}
}
