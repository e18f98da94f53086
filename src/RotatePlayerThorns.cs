using UnityEngine;

public class RotatePlayerThorns : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// -120 * 3 = -360 degrees per second, one clockwise turn each second. It uses scaled time,
		// so it stops when the time scale is 0.
		this.transform.Rotate(new Vector3(0, 0, -120) * Time.deltaTime * 3f);
	}
}
