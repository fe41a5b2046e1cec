/*
 * Deals continuous damage to enemies or, for enemy beams, the player while overlapping; Damage
 * times deltaTime makes Damage a rate per second.
 */
using UnityEngine;

public class LaserBeam : MonoBehaviour 
{	
	public float Damage;
	
	public bool EnemyBullet;
	
	void OnTriggerStay2D(Collider2D col) 
	{
		if (!EnemyBullet)
		{
			if (col.gameObject.tag == "Enemy")
			{
				col.gameObject.GetComponent<Enemy>().GetDamage(Damage*Time.deltaTime*UpgradeManager.Instance.DamageMod, 4);
			}
		}
		else
		{
			if (col.gameObject.tag == "Player")
			{
				Player.Instance.GetDamage(Damage*Time.deltaTime);
			}
		}
	}
}
