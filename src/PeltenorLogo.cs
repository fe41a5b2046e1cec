/*
 * Intro sequence started from Start: after NormalStayTime it activates GameElements, cross-fades
 * the normal sprite out and the neon sprite in over AnimateTime, holds for NeonStayTime, then
 * fades the neon sprite out over AnimateTime and hides its own object.
 */
using UnityEngine;
using System.Collections;

public class PeltenorLogo : MonoBehaviour {

	public SpriteRenderer NormalSpr, NeonSpr;
	public Color NormalColor, AlphaColor;
	public float NormalStayTime, AnimateTime, NeonStayTime;
	
	public GameObject GameElements;
	
	void Start () 
	{
		StartCoroutine("AnimateLogo");
	}
	
	IEnumerator AnimateLogo()
	{
		float counter = 0;
		int step = 0; // 0=NormalStay, 1=AnimateToNeon, 2=Stay Neon, 3=AnimateToNormal, 
		while (true)
		{
			counter += Time.deltaTime;
			if (step==0)
			{
				if (counter>=NormalStayTime)
				{
					step++;
					counter = 0;
					GameElements.SetActive(true);
				}
			}
			else if (step==1)
			{
				// Color.Lerp clamps t, so halfway through AnimateTime each sprite is an even blend
				// of NormalColor and AlphaColor, and overshoot cannot go past the end colours.
				NormalSpr.color = Color.Lerp(NormalColor, AlphaColor, counter/AnimateTime);
				NeonSpr.color = Color.Lerp(AlphaColor, NormalColor, counter/AnimateTime);
				if (counter >= AnimateTime)
				{
					NormalSpr.color = AlphaColor;
					NeonSpr.color = NormalColor;
					step++;
					counter = 0;
				}
			}
			else if (step==2)
			{
				if (counter>=NeonStayTime)
				{
					step++;
					counter = 0;
				}
			}
			else if (step==3)
			{
				NeonSpr.color = Color.Lerp(NormalColor, AlphaColor, counter/AnimateTime);
				if (counter>=AnimateTime)
				{
					NeonSpr.color = AlphaColor;
					// Hiding the object ends the sequence; nothing here shows it again.
					gameObject.SetActive(false);
					break;
				}
			}
			
			yield return null;
		}
	}
}
