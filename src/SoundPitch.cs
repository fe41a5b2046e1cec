/*
 * Applies SoundManager's mute flags to this object's AudioSource through its volume, and follows
 * Time.timeScale through its pitch, pausing at 0.
 */
using UnityEngine;

public class SoundPitch : MonoBehaviour {
	
	public bool Music; //TRUE FOR MUSIC, FALSE FOR SOUNDFX, SET THE VOLUME TO 0 INSTEAD OF OFF
	public bool AutoPlay = true;
	private AudioSource As;
	
	private void Awake(){
		As = gameObject.GetComponent<AudioSource>();
	}

	private void Start () {
		// Start sets the initial music volume, so the first frame is not heard at full volume when
		// music is off.
		if(Music){
			if(SoundManager.Instance.MusicOn){
				As.volume = 1;
			}else{
				As.volume = 0;
			}
		}
	}
	
	private void OnEnable(){
		if(AutoPlay){
			As.Play();
		}
	}
	
	private void Update () {
		if(Music){
			if(SoundManager.Instance.MusicOn ){
				As.volume = 1;
				if(!As.isPlaying){
					As.Play();
				}
			}else{
				As.volume = 0;
			}
		}else{
			if(SoundManager.Instance.FxOn){
				As.volume = 1;
			}else{
				As.volume = 0;
			}
		}
		
		if(Time.timeScale == 1){
			if(As.pitch != 1){
				As.pitch = 1;
			}
		}else if(Time.timeScale == 0){
			As.Pause();
		}else{
			As.pitch = Time.timeScale;
		}
		
		if(AutoPlay){
			// Finished effect sources with AutoPlay deactivate themselves, which makes them
			// available again to SoundManager.PlayASound.
			if(!As.isPlaying && !Music){
				gameObject.SetActive(false);
			}
		}
	}
}
