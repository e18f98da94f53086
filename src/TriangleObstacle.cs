using UnityEngine;

/// <summary>
/// The rounded triangle shape of an obstacle, with its own PolygonCollider2D. Obstacle turns on one
/// shape per spawn; OnEnable sets its sprite (the all-black one when the obstacle is allBlack), and
/// the collider stays off until Obstacle calls EnableCollider(true).
/// </summary>
public class TriangleObstacle : MonoBehaviour {

	void OnEnable() {
		setSprite();
	}

	public void DisableObstacleType() {
		EnableCollider(false);
		enabled = false;
	}

	public void EnableCollider(bool enable) {
		GetComponent<PolygonCollider2D>().enabled = enable;
	}

	void setSprite() {
		Sprite shape = GenericSingleton<SpriteManager>.Instance.RoundedTriangle;
		if (GetComponent<Obstacle>().allBlack) {
			shape = GenericSingleton<SpriteManager>.Instance.RoundedTriangle_allBlack;
		}
		GetComponent<SpriteRenderer>().sprite = shape;
	}
}
