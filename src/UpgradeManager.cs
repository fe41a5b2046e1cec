/*
 * Sells upgrades. Health and damage levels give multipliers of 1 + level × increase, with cost
 * rising linearly per level. Weapons are bought once and then set as the default. Purchases deduct
 * GameManager money and write and flush PlayerPrefs; when money is short, the shop opens instead.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour {
	
	public float DamageMod = 1;
	public float HealthMod = 1;
	public int HealthLevel;
	public int DamageLevel;
	public float HealthIncrease,DamageIncrease;
	public int UpgradeCost;
	public int UpgradeBaseCost;
	public UpgradeMenu UpgradeScript;
	public BuyWeaponsMenu WeaponScript;
	public GameObject Shop;
	public int[] WeaponCosts;
	public int[] Weapons;
	public static UpgradeManager Instance;
	
	private void Awake(){
		Instance = this;
	}
	
	public void CustomStart(){
		GetUpgrades();
	}
	
	public void UpgradeHealth(){
		// Cost is UpgradeBaseCost + level × UpgradeCost; base 100 and step 50 at level 2 costs
		// 200.
		if(GameManager.Instance.Money >= UpgradeBaseCost + HealthLevel*UpgradeCost){
			GameManager.Instance.Money -= UpgradeBaseCost + HealthLevel*UpgradeCost;
			HealthLevel ++;
			HealthMod = 1+HealthLevel*HealthIncrease;
			PlayerPrefs.SetInt("Health",HealthLevel);
			GameManager.Instance.UpdateMoney();
			// Only the maximum changes here; currentHealth keeps its value.
			Player.Instance.Health = Player.Instance.BaseHealth*HealthMod;
		}else{
			UpgradeScript.OpenShop();
		}
		// Prefs are flushed whether or not the purchase happened.
		SaveUpgrades();
	}
	
	public void UpgradeDamage(){
		if(GameManager.Instance.Money >= UpgradeBaseCost + DamageLevel*UpgradeCost){
			GameManager.Instance.Money -= UpgradeBaseCost + DamageLevel*UpgradeCost;
			DamageLevel ++;
			DamageMod = 1+DamageLevel*DamageIncrease;
			PlayerPrefs.SetInt("Damage",DamageLevel);
			GameManager.Instance.UpdateMoney();
		}else{
			UpgradeScript.OpenShop();
		}
		SaveUpgrades();
	}
	
	public void SaveUpgrades(){
		PlayerPrefs.Save();
	}
	
	public void GetUpgrades(){
		// Recomputes both multipliers from the level fields as they currently stand and needs
		// Player.Instance to exist.
		DamageMod = 1+DamageLevel*DamageIncrease;
		HealthMod = 1+HealthLevel*HealthIncrease;
		Player.Instance.Health = Player.Instance.BaseHealth*HealthMod;
	}
	
	public void BuyWeapon(int index){
		// An entry of 1 marks an owned weapon; selecting an owned one only changes the default at
		// no cost.
		if(Weapons[index]==0){
			if(GameManager.Instance.Money >= WeaponCosts[index]){
				Weapons[index]=1;
				PlayerPrefs.SetInt("Default",index);
				PlayerPrefs.SetInt("Weapon"+index.ToString(),1);
				GameManager.Instance.Money -= WeaponCosts[index];
				GameManager.Instance.UpdateMoney();
				Player.Instance.defaultWeapon = index;
			}else{
				WeaponScript.OpenShop();
			}
		}else{
			Player.Instance.defaultWeapon = index;
			PlayerPrefs.SetInt("Default",index);
		}
		SaveUpgrades();
	}
	
	private void ListenPurchases(){
	}
}
