/*
 * Hides its object one second of scaled time after each activation.
 */
using UnityEngine;
using System.Collections;

public class UpgradeFirst : MonoBehaviour {
	private void OnEnable () {
		StartCoroutine(Closing());
	}
	
	private IEnumerator Closing(){
		float counter = 0;
		while(true){
			counter += Time.deltaTime;
			if(counter>=1){
				gameObject.SetActive(false);
				yield break;
			}
			yield return null;
		}
	}
}
