/*
 * Pushes an indicator one unit along z when enabled, scrolls it left at the game speed each frame
 * and hides it once StayTime seconds have passed.
 */
using UnityEngine;
using System.Collections;

public class IndicatorDisable : MonoBehaviour {
	
	public float StayTime = 0.3f;

	void OnEnable()
	{
		transform.position += Vector3.forward;
		StartCoroutine("Disabling");
	}
	
	IEnumerator Disabling()
	{
		float counter = 0;
		while (true)
		{
			counter += Time.deltaTime;
			if (counter >= StayTime)
			{
				gameObject.SetActive(false);
			}
			yield return null;
		}
	}
	void Update()
	{
		transform.position -= Vector3.right*GameManager.Instance.GameSpeed*Time.deltaTime;
	}
}
