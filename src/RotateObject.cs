/*
 * Spins the object about its z axis at a rate taken from game state: a fixed speed of 2 in the
 * main menu, the player's angular velocity during play, and no motion otherwise.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {

    Player player;
    public float rotateSpeed = -0.03f;

    // Use this for initialization
    void Start () {
        player = GameObject.Find("Player").GetComponent<Player>();
	}
	
	// Update is called once per frame
	void Update () {
        float vel = 0f;
        if (GameManager.inMainMenu()) {
            vel = 2f;
        } else {
            if (player.isPlaying()) {
                vel = player.playerAngleVel;
            }
        }

        if (vel != 0) {
            Vector3 eulerAngles = transform.localEulerAngles;

            // Unscaled time keeps the spin running when the time scale changes. At 60 fps in the
            // menu, the default rotateSpeed turns the object -0.06 degrees per frame.
            eulerAngles.z += rotateSpeed * vel * Time.unscaledDeltaTime * 60f;

            transform.localEulerAngles = eulerAngles;
        }
	}
}
