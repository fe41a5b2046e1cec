/*
 * Gives global access to audio through Instance. It holds AudioSources for one-off effects and the
 * MusicOn/FxOn flags that SoundPitch reads each frame to mute sources. The toggles also persist
 * their state to the Music and Fx keys.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager Instance;
	public Transform[] SoundTypes;
	public AudioSource LaserBeam,NearMissSound,TheMusic,PickUpSound,Gatling,ButtonSound;
	public bool MusicOn,FxOn;
	
	private void Awake(){
		Instance = this;
	}
	
	public void PlayMusic(){
		TheMusic.Play();
	}
	
	public void PlayButton(){
		ButtonSound.Play();
	}
	
	public void PlayNearMiss(){
		NearMissSound.Play();
	}
	
	public void PlayPickUp(){
		PickUpSound.Play();
	}
	
	public void PlayASound(int typeNr){
		// Each SoundTypes entry parents a pool of sounds; the first inactive child is activated,
		// and if all are busy the sound is skipped.
		foreach(Transform tr in SoundTypes[typeNr]){
			if(!tr.gameObject.activeInHierarchy){
				tr.gameObject.SetActive(true);
				return;
			}
		}
	}
	
	public void MuteMusic(){
		if(MusicOn){
			MusicOn = false;
			PlayerPrefs.SetInt("Music",0);
		}else{
			MusicOn = true;
			PlayerPrefs.SetInt("Music",1);
		}
	}
	
	public void MuteFx(){
		if(FxOn){
			FxOn = false;
			PlayerPrefs.SetInt("Fx",0);
		}else{
			FxOn = true;
			PlayerPrefs.SetInt("Fx",1);
		}
	}
}
