/*
 * Runs an upgrade screen. While neither the shop nor the weapon-buying panel is active, it checks
 * every touch each frame against 2D colliders and acts when a finger lifts over a collider with a
 * known name. Upgrades go through UpgradeManager, and then the labels are refreshed. Opening or
 * closing a panel slides this menu out from endPos to startPos, then slides the other transform
 * in, each slide taking AnimateTime seconds.
 */
using UnityEngine;
using System.Collections;

public class UpgradeMenu : MonoBehaviour
{
	public GameObject BuyWeaponsMenu;
	public GameObject Shop;
	
	public TextMesh HealthText;
	public TextMesh DamageText;
	public TextMesh MoneyText;
	public TextMesh HealthCostText;
	public TextMesh DamageCostText;
	public Transform MenuTransform;
	
	public float AnimateTime;
	public Vector3 startPos;
	public Vector3 endPos;
	
	void OnEnable()
	{
		UpdateText();
	}
	
	/// <summary>
	/// Touches are ignored while either panel is active in the hierarchy, so taps meant for those
	/// panels do not reach this menu.
	/// </summary>
	void Update()
	{
		if (!Shop.activeInHierarchy && !BuyWeaponsMenu.activeInHierarchy)
		{
			DetectTouch();
		}
	}
	
	void UpdateText()
	{
		HealthText.text = (UpgradeManager.Instance.HealthLevel + 1).ToString();
		// The shown cost is the base cost plus level times step: with UpgradeBaseCost 100,
		// UpgradeCost 50 and HealthLevel 2 the label reads 200, while the level label reads 3
		// because levels are displayed one-based.
		HealthCostText.text = (UpgradeManager.Instance.UpgradeBaseCost + (UpgradeManager.Instance.HealthLevel * UpgradeManager.Instance.UpgradeCost)).ToString();
		
		DamageText.text = (UpgradeManager.Instance.DamageLevel + 1).ToString();
		DamageCostText.text = (UpgradeManager.Instance.UpgradeBaseCost + (UpgradeManager.Instance.DamageLevel * UpgradeManager.Instance.UpgradeCost)).ToString();
		
		MoneyText.text = GameManager.Instance.Money.ToString();
	}
	
	void DetectTouch()
	{
		if (Input.touches.Length > 0)
		{
			for (int i = 0; i < Input.touches.Length; i++)
			{
				Vector3 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
				Vector2 tPos = new Vector2(pos.x, pos.y);
				Collider2D c = Physics2D.OverlapPoint(tPos);
				if (c != null)
				{
					if (c.gameObject.name == "Health")
					{
						// Actions fire only in the Ended phase, so a held press acts once, when
						// the finger lifts.
						if (Input.touches[i].phase == TouchPhase.Ended)
						{
							SoundManager.Instance.PlayPickUp();
							UpgradeHealth();
						}
					}
					else if (c.gameObject.name == "Damage")
					{
						if (Input.touches[i].phase == TouchPhase.Ended)
						{
							SoundManager.Instance.PlayPickUp();
							UpgradeDamage();
						}
					}
					else if (c.gameObject.name == "BuyWeaponsButton")
					{
						if (Input.touches[i].phase == TouchPhase.Ended)
						{
							SoundManager.Instance.PlayButton();
							OpenBuyWeaponsMenu();
						}
					}
					else if (c.gameObject.name == "ShopButton")
					{
						if (Input.touches[i].phase == TouchPhase.Ended)
						{
							SoundManager.Instance.PlayButton();
							OpenShop();
						}
					}
					else if (c.gameObject.name == "CloseButton")
					{
						if (Input.touches[i].phase == TouchPhase.Ended)
						{
							SoundManager.Instance.PlayButton();
							CloseUpgrades();
						}
					}
					
				}
			}
		}
	}
	
	void UpgradeHealth()
	{
		UpgradeManager.Instance.UpgradeHealth();
		UpdateText();
	}
	
	void UpgradeDamage()
	{
		UpgradeManager.Instance.UpgradeDamage();
		UpdateText();
	}
	
	void OpenBuyWeaponsMenu()
	{
		BuyWeaponsMenu.SetActive(true);
		StartCoroutine(AnimateIn(transform, BuyWeaponsMenu.transform));
	}
	
	public void OpenShop()
	{
		Shop.SetActive(true);
		Shop.GetComponent<ShopMenu>().LastObject = transform;
		StartCoroutine(AnimateIn(transform, Shop.transform));
	}
	
	void CloseUpgrades()
	{
		StartCoroutine(AnimateOut(transform, MenuTransform));
	}
	
	/// <summary>
	/// After both slides finish, this object deactivates itself, which also stops the coroutine;
	/// the transform slid back in is MenuTransform.
	/// </summary>
	IEnumerator AnimateOut(Transform trOut, Transform trIn)
	{
		float counter = 0;
		bool goingOut = true;
		
		trOut.position = endPos;
		trIn.position = startPos;
		
		while(true)
		{
			counter += Time.deltaTime;
			
			if (goingOut)
			{
				// Lerp clamps t to 1, so an AnimateTime of zero gives an infinite ratio and each
				// phase completes in a single frame.
				trOut.position = Vector3.Lerp(endPos, startPos, counter/AnimateTime);
				
				if (counter >= AnimateTime)
				{
					trOut.position = startPos;
					counter = 0;
					goingOut = false;
				}
			}
			else
			{
				trIn.position = Vector3.Lerp(startPos, endPos, counter/AnimateTime);
				
				if (counter >= AnimateTime)
				{
					trIn.position = endPos;
					gameObject.SetActive(false);
					break;
				}
			}
			
			yield return null;
		}
		
	}
	
	/// <summary>
	/// Runs the same two slides as AnimateOut, but this menu stays active; Update stops handling
	/// touches while the opened panel is active.
	/// </summary>
	IEnumerator AnimateIn(Transform trOut, Transform trIn)
	{
		float counter = 0;
		bool goingOut = true;
		
		trOut.position = endPos;
		trIn.position = startPos;
		
		while (true)
		{
			counter += Time.deltaTime;
			
			if (goingOut)
			{
				trOut.position = Vector3.Lerp(endPos, startPos, counter/AnimateTime);
				
				if (counter >= AnimateTime)
				{
					trOut.position = startPos;
					counter = 0;
					goingOut = false;
				}
			}
			else
			{
				trIn.position = Vector3.Lerp(startPos, endPos, counter/AnimateTime);
				
				if (counter >= AnimateTime)
				{
					trIn.position = endPos;
					break;
				}
			}
			
			yield return null;
		}
		
	}
	
	
}
