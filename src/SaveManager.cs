/*
 * Runs on the loading screen. On first launch it writes default PlayerPrefs values, then starts
 * loading the Game scene asynchronously and scales ProgressBar by its progress. The FirstRun key
 * records that defaults exist, so later launches go straight to loading.
 */
using System.Collections;
using UnityEngine;
using System;

public class SaveManager : MonoBehaviour {
	
	private bool runBefore;
	private bool isLoading;
	private AsyncOperation async;
	public Transform ProgressBar;
	
	private void Start () {
		Application.targetFrameRate = 50;
		StartCoroutine("OpeningSteps");
	}
	
	private void CheckFirstRun(){
		runBefore = PlayerPrefs.HasKey("FirstRun");
	}
	
	private void Update () {
		if(isLoading){
			// isLoading is set only after async is assigned, so this reads the operation only once
			// loading has begun.
			ProgressBar.localScale = new Vector3(async.progress*5,1,1);
		}
	}
	
	private IEnumerator OpeningSteps(){
		// The loop body runs once, since it ends in yield break; the yields spread the PlayerPrefs
		// writes across several frames.
		while(true){
			CheckFirstRun();
			yield return null;
			if(!runBefore){
				PlayerPrefs.SetInt("Money",0);
				PlayerPrefs.SetInt("Best",0);
				PlayerPrefs.SetInt("Health",0);
				PlayerPrefs.SetInt("Damage",0);
				PlayerPrefs.SetInt("Weapon0",1);
				for(var i=1;i<10;i++){
					PlayerPrefs.SetInt("Weapon"+i.ToString(),0);
				}
				PlayerPrefs.SetInt("Default",0);
				yield return null;
				PlayerPrefs.SetInt("Music",1);
				PlayerPrefs.SetInt("Fx",1);
				PlayerPrefs.SetInt("Rated",0);
				PlayerPrefs.SetInt("Rate",0);
				PlayerPrefs.SetString("Date",DateTime.Today.ToString());
				yield return null;
				PlayerPrefs.SetInt("M00",2);
				PlayerPrefs.SetInt("M10",0);
				PlayerPrefs.SetInt("M20",0);
				PlayerPrefs.SetInt("M30",5);
				PlayerPrefs.SetInt("M01",1);
				PlayerPrefs.SetInt("M11",1);
				PlayerPrefs.SetInt("M21",0);
				PlayerPrefs.SetInt("M31",1000);
				PlayerPrefs.SetInt("M02",0);
				PlayerPrefs.SetInt("M12",0);
				PlayerPrefs.SetInt("M22",0);
				PlayerPrefs.SetInt("M32",180);
				// FirstRun is written just before Save, so the marker is flushed together with the
				// defaults.
				PlayerPrefs.SetInt("FirstRun",1);
				yield return null;
				PlayerPrefs.Save();
				yield return null;
			}
			async = Application.LoadLevelAsync("Game");
			isLoading = true;
			yield break;
		}
	}
}
