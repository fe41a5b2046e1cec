/*
 * Six seconds after being enabled it slides Part0 from Start0 to End0 over AnimateTime, snapping
 * to End0 at the end; LogoMoveOut simply hides the object.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour {

	public float AnimateTime;
	public Transform Part0;
	public Vector3 Start0, End0;
	
	void OnEnable()
	{
		Invoke("LogoMoveIn", 6);
	}
	
	public void LogoMoveIn()
	{
		StartCoroutine("AnimateIn");
	}
	public void LogoMoveOut()
	{
		
		gameObject.SetActive(false);
	}
	
	IEnumerator AnimateIn()
	{
		float counter = 0;
		while (true)
		{
			counter += Time.deltaTime;
			Part0.position = Vector3.Lerp(Start0, End0, counter/AnimateTime);
			
			if (counter>=AnimateTime)
			{
				Part0.position = End0;
				break;
			}
			yield return null;
		}
	}
	
}
