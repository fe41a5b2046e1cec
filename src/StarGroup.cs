/*
 * Scrolls a background star layer left and wraps it, with deeper layers moving slower.
 */
using UnityEngine;

public class StarGroup : MonoBehaviour {
	public bool NextScreenStars;
	float edgePoint,depth,speed;
	public float BaseSpeed;
	
	private void Awake(){
		edgePoint = Camera.main.ViewportToWorldPoint(Vector2.one).x+1;
		if(NextScreenStars){
			transform.position = Vector3.right*2*edgePoint;
		}
		depth = Random.Range(4.1f,4.9f);
		// A depth of 4.1 to 4.9 gives a speed from 0.9 down to 0.1 times BaseSpeed.
		speed = BaseSpeed*(5-depth);
		transform.position += Vector3.forward*depth;
	}
	
	private void Update () {
		// Wraps from -2*edgePoint to +2*edgePoint and keeps depth; edgePoint lies one unit past
		// the right view edge.
		if(transform.position.x <= -2*edgePoint){
			transform.position = Vector3.right*2*edgePoint + Vector3.forward*depth;
		}
		transform.position -= Vector3.right*speed*Time.deltaTime;
	}
}
