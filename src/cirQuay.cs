using UnityEngine;

public class cirQuay : MonoBehaviour {
	public int speed;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns at speed degrees per second regardless of frame rate.
		transform.Rotate (0, 0, speed *  Time.deltaTime);
	}
}
