/*
 * At startup, shows the rating prompt once per rateInterval days since theFirstDate unless Rated
 * is set, and otherwise disables itself.
 */
using UnityEngine;
using System;

public class RateManager : MonoBehaviour {
	
	public int rateInterval = 5;
	public DateTime theFirstDate;
	public int rateCount;
	public GameObject RateMenu;
	public bool Rated;
	public static RateManager Instance;
	
	private void Awake () {
		Instance = this;
	}
	
	public void CustomStart(){
		if(!Rated){
			// Integer division: with interval 5, 12 elapsed days gives 2, so the menu opens while
			// rateCount is 0 or 1.
			if((DateTime.Today - theFirstDate).Days/rateInterval > rateCount){
				PlayerPrefs.SetInt("Rate",rateCount+1);
				ShowRateMenu();
			}else{
				gameObject.SetActive(false);
			}
		}else{
			gameObject.SetActive(false);
		}
	}
	
	private void ShowRateMenu(){
		RateMenu.SetActive(true);
		PlayerPrefs.SetInt("Rated",1);
	}
	
}
