using UnityEngine;

/// <summary>
/// The flash left where an obstacle exploded: grows from the obstacle's size and fades, then
/// deactivates itself so its pool can hand it out again.
/// </summary>
public class ExplosionSprite : MonoBehaviour {

	// Per 60 fps frame: the scale grows by 6% of the start size and the alpha drops by 0.05, so
	// the flash is gone after 20 frames.
	const float GROW_SPEED = 0.06f;
	const float FADE_SPEED = 0.05f;

	SpriteRenderer sprite;
	float startScale = 1f;
	float scale = 1f;
	float alpha = 1f;

	void Awake() {
		sprite = GetComponent<SpriteRenderer>();
	}

	public void setScale(float s) {
		startScale = s;
		scale = s;
		transform.localScale = new Vector3(s, s, 1);
	}

	public void setColor(Color c) {
		alpha = c.a;
		sprite.color = c;
	}

	void Update() {
		scale += startScale * GROW_SPEED * Time.deltaTime * 60f;
		alpha -= FADE_SPEED * Time.deltaTime * 60f;
		transform.localScale = new Vector3(scale, scale, 1);
		if (alpha <= 0f) {
			gameObject.SetActive(false);
			return;
		}
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}
}
