/*
 * Menu panel that, when enabled, shows the best and last distance, money and three mission texts,
 * then slides from startPos to endPos. Touches are tested against colliders named UpgradeShop,
 * StartGame and ExitGame and act only when the touch ends; touch handling pauses while the rate
 * dialog or upgrade menu is active. Starting a game slides the panel back out, hides it and calls
 * GameManager.InitiateGame.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	public TextMesh Travelled, Best, MoneyText;
	
	public GameObject UpgradeMenu;
	
	public Vector3 startPos, endPos;
	
	public float AnimateTime;
	
	public TextMesh[] MissionTexts;
	
	
	
	void OnEnable()
	{
		Best.text = GameManager.Instance.BestDistance.ToString();
		Travelled.text = GameManager.Instance.ActualDistance.ToString();
		MoneyText.text = GameManager.Instance.Money.ToString();
		MoveIn();
		UpdateMissionTexts();
	}
	
	public void UpdateMoney()
	{
		MoneyText.text = GameManager.Instance.Money.ToString();
	}
	
	void UpdateMissionTexts()
	{
		MissionManager.Instance.UpdateMissionDescriptions();
		// Expects at least three entries in both MissionTexts and CurrentMissions.
		for(int i = 0; i<3; i++)
		{
			MissionTexts[i].text = MissionManager.Instance.CurrentMissions[i].TheText;
		}
	}
	
	public void MoveIn()
	{
		StartCoroutine("AnimateIn");
	}
	
	public void MoveOut()
	{
		StartCoroutine("AnimateOut");
	}
	
	IEnumerator AnimateIn()
	{
		float counter = 0;
		while (true)
		{
			counter += Time.deltaTime;
			// Vector3.Lerp clamps t to 1, so overshooting AnimateTime in the last frame cannot
			// push past endPos.
			transform.position = Vector3.Lerp(startPos, endPos, counter/AnimateTime);
			if (counter>=AnimateTime)
			{
				transform.position = endPos;
				break;
			}
			yield return null;
		}
	}
	IEnumerator AnimateOut()
	{
		float counter = 0;
		while (true)
		{
			counter += Time.deltaTime;
			transform.position = Vector3.Lerp(endPos, startPos, counter/AnimateTime);
			if (counter>=AnimateTime)
			{
				transform.position = startPos;
				gameObject.SetActive(false);
				// Called once the panel is hidden, so the run starts only after the slide-out
				// finishes.
				GameManager.Instance.InitiateGame();
				break;
			}
			yield return null;
		}
	}
	
	void DetectTouch()
	{
		if (Input.touches.Length>0)
		{
			for (int i = 0; i<Input.touches.Length;i++)
			{
				Vector3 finalPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
				Vector2 touchPos = new Vector2(finalPos.x, finalPos.y);
				// Takes the collider under the touch point in world space; only its object name
				// selects the action.
				Collider2D col = Physics2D.OverlapPoint(touchPos);
				if (col!=null)
				{
					if (col.gameObject.name == "UpgradeShop")
					{
						if (Input.touches[i].phase == TouchPhase.Ended)
						{
							SoundManager.Instance.PlayButton();
							UpgradeShop();
						}
					}
					else if (col.gameObject.name == "StartGame")
					{
						if (Input.touches[i].phase == TouchPhase.Ended)
						{
							SoundManager.Instance.PlayButton();
							StartGame();
						}
					}
					else if (col.gameObject.name == "ExitGame")
					{
						if (Input.touches[i].phase == TouchPhase.Ended)
						{
							SoundManager.Instance.PlayButton();
							ExitGame();
						}
					}
				}
			}
		}
	}
	
	void UpgradeShop()
	{
		UpgradeMenu.SetActive(true);
		StartCoroutine(AnimateMenu(transform, UpgradeMenu.transform));
	}
	void StartGame()
	{
		MoveOut();
	}
	
	void ExitGame()
	{
		Application.Quit();
	}
	
	
	void Update() 
	{
		if (!RateManager.Instance.gameObject.activeInHierarchy && !UpgradeMenu.activeInHierarchy) DetectTouch();
		

	}
	
	IEnumerator AnimateMenu(Transform trOut, Transform trIn)
	{
		float counter = 0;
		bool goingOut = true;
		// Two phases: the current menu slides from endPos to startPos, then the counter resets and
		// the new menu slides from startPos to endPos, taking 2*AnimateTime in all.
		trOut.position = endPos;
		trIn.position = startPos;
		while(true)
		{
			counter += Time.deltaTime;
			if (goingOut)
			{
				trOut.position = Vector3.Lerp(endPos, startPos, counter/AnimateTime);
				if (counter>=AnimateTime)
				{
					trOut.position = startPos;
					counter = 0;
					goingOut = false;
				}
			}
			else
			{
				trIn.position = Vector3.Lerp(startPos, endPos, counter/AnimateTime);
				if (counter>=AnimateTime)
				{
					trIn.position = endPos;
					break;
				}
			}
			yield return null;
		}
	}
}
