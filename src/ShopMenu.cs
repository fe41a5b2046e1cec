/*
 * Runs the coin shop. It refreshes the money label on enable, turns touches ending on BuyTier0 to
 * BuyTier3 into purchases through StoreScript, and closes with a two-phase slide. While ShopError
 * is active, which BuyMoney switches on, touches are not processed.
 */
using UnityEngine;
using System.Collections;

public class ShopMenu : MonoBehaviour {
	public GameObject ShopError;
	public TextMesh ErrorText;
	public Transform LastObject;
	public Vector3 startPos,endPos;
	public float AnimateTime;
	public TextMesh MoneyText;
	public GameObject ThankYou;
	public IABUIManager StoreScript;
	
	// Update is called once per frame
	private void Update () {
		if(!ShopError.activeInHierarchy){
			DetectTouch();
		}
	}
	
	private void OnEnable(){
		UpdateMoney();
		// Any thank-you message from an earlier purchase is hidden each time the shop opens.
		ThankYou.SetActive(false);
	}
	
	public void UpdateMoney(){
		MoneyText.text = GameManager.Instance.Money.ToString();
	}
	
	private void DetectTouch(){
		if(Input.touches.Length > 0){
			for(var i=0;i<Input.touches.Length;i++){
				var TouchWorldPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
				var TouchPos = new Vector2(TouchWorldPos.x,TouchWorldPos.y);
				var col = Physics2D.OverlapPoint(TouchPos);
				if(col != null){
					if(col.gameObject.name == "BuyTier0"){
						if(Input.touches[i].phase == TouchPhase.Ended){
							SoundManager.Instance.PlayButton();
							BuyMoney(0);
						}
					}else if(col.gameObject.name == "BuyTier1"){
						if(Input.touches[i].phase == TouchPhase.Ended){
							SoundManager.Instance.PlayButton();
							BuyMoney(1);
						}
					}else if(col.gameObject.name == "BuyTier2"){
						if(Input.touches[i].phase == TouchPhase.Ended){
							SoundManager.Instance.PlayButton();
							BuyMoney(2);
						}
					}else if(col.gameObject.name == "BuyTier3"){
						if(Input.touches[i].phase == TouchPhase.Ended){
							SoundManager.Instance.PlayButton();
							BuyMoney(3);
						}
					}else if(col.gameObject.name == "CloseButton"){
						if(Input.touches[i].phase == TouchPhase.Ended){
							SoundManager.Instance.PlayButton();
							CloseShop();
						}
					}
				}
			}
		}
	}
	
	private void BuyMoney(int index){
		ThankYou.SetActive(false);
		// The error panel doubles as a progress message and blocks shop input until
		// DeactivateMessage hides it.
		ShopError.SetActive(true);
		ErrorText.text = "Preparing Purchase";
		StoreScript.Buy(index);
	}
	
	private void CloseShop(){
		StartCoroutine(AnimateMenu(transform,LastObject));
	}
	
	private void DeactivateMessage(){
		ShopError.SetActive(false);
	}
	
	/// <summary>
	/// First slides trOut from endPos to startPos over AnimateTime, then slides trIn from startPos
	/// to endPos over the same time, and finally deactivates this shop. Both are snapped to their
	/// starting points first, so earlier positions do not matter.
	/// </summary>
	private IEnumerator AnimateMenu(Transform trOut,Transform trIn){
		float counter = 0;
		bool goingOut = true;
		trOut.position = endPos;
		trIn.position = startPos;
		while(true){
			counter += Time.deltaTime;
			if(goingOut){
				trOut.position = Vector3.Lerp(endPos,startPos,counter/AnimateTime);
				if(counter >= AnimateTime){
					trOut.position = startPos;
					// Resetting counter lets the second phase reuse the same 0 to AnimateTime
					// range.
					counter = 0;
					goingOut = false;
				}
			}else{
				trIn.position = Vector3.Lerp(startPos,endPos,counter/AnimateTime);
				if(counter >= AnimateTime){
					trIn.position = endPos;
					// Called from CloseShop, trOut is this transform, so the shop ends hidden and
					// its coroutine stops with it.
					gameObject.SetActive(false);
					yield break;
				}
			}
			yield return null;
		}
	}
}
