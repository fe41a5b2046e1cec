/*
 * Plays a one-shot explosion each time the object is enabled: it tints and randomly spins the
 * sprite, scatters its debris parts and pushes them outward, steps through the sprite frames, then
 * clears the sprite and deactivates the object after DisableTime.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {

	public Sprite[] Sprites;
	public float timeStep;
	public SpriteRenderer Spr;
	public float DisableTime;
	public Transform[] Parts;
	public Rigidbody2D[] PartRigi;
	public float minDist;
	public Color[] Colors;
	
	void OnEnable () {
		StartCoroutine("AnimateExplosion");
		Spr.color = Colors[Random.Range(0,Colors.Length)];
		transform.rotation = Quaternion.Euler(Vector3.forward*Random.Range(0,360));
		for(int i=0;i<Parts.Length;i++){
			Parts[i].localPosition = new Vector3(Random.Range(-minDist,minDist),Random.Range(-minDist,minDist),0);
			Parts[i].gameObject.SetActive(true);
		}
		// The push is delayed briefly so it runs after the parts have been moved and activated;
		// each part's force is its offset from the center times 100, so parts placed farther out
		// fly harder.
		Invoke("ExplodeParts",0.01F);
	}

	void ExplodeParts(){
		for(int i=0;i<Parts.Length;i++){
			PartRigi[i].AddForce((Parts[i].transform.position - transform.position) * 100);
		}
	}

	IEnumerator AnimateExplosion(){
		float counter = 0;
		int current = 0;
		Spr.sprite = Sprites[0];
		int maxSpr = Sprites.Length;
		while(true){
			counter += Time.deltaTime;
			if(counter >= timeStep){
				// With four sprites and a timeStep of 0.1, frames change at about 0.1, 0.2 and 0.3
				// seconds, and the sprite is cleared at about 0.4 seconds.
				if(current+1 < maxSpr){
					current++;
					counter = 0;
					Spr.sprite = Sprites[current];
				} else {
					Spr.sprite = null;
					StartCoroutine("DisableObject");
					yield break;
				}
			}
			yield return null;
		}
	}

	IEnumerator DisableObject(){
		float counter = 0;
		while(true){
			counter += Time.deltaTime;
			if(counter >= DisableTime){
				gameObject.SetActive(false);
			}
			yield return null;
		}
	}

}
