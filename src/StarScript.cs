/*
 * Randomises one star's colour, its place within the group and its size when it wakes.
 */
using UnityEngine;

public class StarScript : MonoBehaviour {
	public float MinY,MaxY;
	public float MinZ,MaxZ;
	public float MinScale,MaxScale;
	float speed;
	public float BaseSpeed;
	public float edgePoint;
	public float MinRep,MaxRep;
	public Color[] Cols;
	
	private void Awake(){
		gameObject.GetComponent<SpriteRenderer>().color = Cols[Random.Range(0,Cols.Length)];
		edgePoint = Camera.main.ViewportToWorldPoint(Vector2.one).x+1;
		// Local z of 0 keeps the star at its parent's depth; x spans the same ±edgePoint range the
		// groups scroll over.
		transform.localPosition = new Vector3(Random.Range(-edgePoint,edgePoint),Random.Range(MinY,MaxY),0);
		transform.localScale = Vector3.one*Random.Range(MinScale,MaxScale);
	}
	
}
