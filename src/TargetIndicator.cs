/*
 * Blinks the sprite on enable, toggling every TargetTime seconds, and deactivates after it has
 * been hidden ShowTime times.
 */
using UnityEngine;
using System.Collections;

public class TargetIndicator : MonoBehaviour {
	
	public float TargetTime;
	public int ShowTime=3;
	public SpriteRenderer Spr;
	
	
	private void OnEnable(){
		StartCoroutine("AnimateTargeting");
		Spr.enabled = true;
	}
	
	private IEnumerator AnimateTargeting(){
		float counter=0;
		bool shown = true;
		var showCounter = 0;
		while(true){
			counter += Time.deltaTime;
			if(counter >= TargetTime){
				counter = 0;
				if(shown){
					showCounter ++;
					shown = false;
					Spr.enabled = false;
				}else{
					shown = true;
					Spr.enabled = true;
				}
				// With ShowTime 3 the object deactivates on the third hide, after five TargetTime
				// intervals.
				if(showCounter >= ShowTime){
					gameObject.SetActive(false);
					yield break;
				}
			}
			yield return null;
		}
	}
}
