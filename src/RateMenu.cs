/*
 * Handles touches on the rating dialog by hit-testing each touch's world point with Physics2D. A
 * touch ending on YesButton opens webAddress, and one ending on NoButton hides the parent object.
 */
using UnityEngine;

public class RateMenu : MonoBehaviour {
	
	public string webAddress;
	
	// Update is called once per frame
	private void Update () {
		DetectTouch();
	}
	
	private void DetectTouch(){
		if(Input.touches.Length > 0){
			for(var i=0;i<Input.touches.Length;i++){
				var TouchWorldPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
				var TouchPos = new Vector2(TouchWorldPos.x,TouchWorldPos.y);
				// Only a collider under the touch counts, and only when the touch ends there;
				// other phases do nothing.
				var col = Physics2D.OverlapPoint(TouchPos);
				if(col != null){
					if(col.gameObject.name == "YesButton"){
						if(Input.touches[i].phase == TouchPhase.Ended){
							SoundManager.Instance.PlayButton();
							Application.OpenURL(webAddress);
						}
					}else if(col.gameObject.name == "NoButton"){
						if(Input.touches[i].phase == TouchPhase.Ended){
							SoundManager.Instance.PlayButton();
							CloseMenu();
						}
					}
				}
			}
		}
	}
	
	private void CloseMenu(){
		transform.parent.gameObject.SetActive(false);
	}
	
}
