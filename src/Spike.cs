/*
 * Launches a spike outward from a position and keeps a static count of enabled spikes. init sizes
 * the spike by its distance from the origin, pushes it with a gravity-free impulse and points it
 * along its direction. The spike switches itself off when it hits a super-black obstacle, after 5
 * seconds, or when no camera can see it.
 */
using UnityEngine;

public class Spike : MonoBehaviour {

    public static int spikesInScene = 0;
    float timeSinceSpawned=0;
    const float SPEED = 16;

	// Use this for initialization
	void Start () {
		
	}

    void OnEnable()
    {
        spikesInScene++;
    }

    void OnDisable()
    {
        spikesInScene--;
        // The count is clamped at zero so that an OnDisable without a matching OnEnable cannot
        // drive it negative.
        if (spikesInScene<0)
        {
            spikesInScene = 0;
        }
    }

    public void init(Vector3 pos, Vector2 dir, float degrees) {

        gameObject.transform.localScale *= 0.75f;

        float mag = pos.magnitude;
        if (mag > 50)
        {
            mag = 50;
        }
        if (mag < 10)
        {
            mag = 10;
        }
        // The magnitude is first clamped to 10..50, then passed with the bounds 10, 50, 1 and 1.6
        // to convertToRange and multiplied by 0.75. This replaces the scale set above.
        float scaleF = ExtensionMethods.convertToRange(mag, 10, 50, 1, 1.6f) * 0.75f;
        transform.localScale = new Vector3(scaleF, scaleF, 1);
        gameObject.transform.position = pos;
        Rigidbody2D r_body = gameObject.GetComponent<Rigidbody2D>();
        CircleCollider2D col = gameObject.GetComponent<CircleCollider2D>();


        r_body.AddForce(dir * SPEED, ForceMode2D.Impulse);


        r_body.gravityScale = 0;


        //assumes there are 360 degrees
        if (dir.x < 0)
        {
            // Rotation turns the body's up axis onto dir. For dir (1,0), Vector2.Angle(-up, dir)
            // is 90, plus 180 gives 270. For dir (-1,0), the angle from up gives 90.
            r_body.rotation = Vector2.Angle(Vector2.up, dir);
        }
        else
        {
            r_body.rotation = Vector2.Angle(-Vector2.up, dir) + 180;
        }

        // Frozen rotation keeps collisions from changing this heading.
        r_body.freezeRotation = true;

        timeSinceSpawned = 0;
    }
    


    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Obstacle")) {
            // Only super-black obstacles are exploded, and the spike is used up on them; other
            // obstacles leave it active.
            if (other.GetComponent<Obstacle>().isSuperBlack) {
                other.GetComponent<Obstacle>().Explode(true);
                gameObject.SetActive(false);
            }
        }
    }

    void OnBecameInvisible() {
        gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () {

        timeSinceSpawned += Time.deltaTime;
        if (timeSinceSpawned>5)
        {
            gameObject.SetActive(false);
        }
		
	}
}
