using UnityEngine;

public class RotatingObject : MonoBehaviour {
	public float rotationAmount;
	
	// Update is called once per frame
	private void Update () {
		// Spins around Z at rotationAmount degrees per second, independent of frame rate.
		transform.Rotate(Vector3.forward*rotationAmount*Time.deltaTime);
	}
}
