/*
 * Fires a weapon, for the player or an enemy, either from pools of pre-made bullets or as a beam.
 * While the game is playing and the weapon is enabled, Update advances per-slot cooldowns and
 * toggles the beam and its sounds. For player weapons it also compares bulletCount with
 * MaxBulletCount and calls Player.Instance.BulletFinished once the limit is reached. Shoot, called
 * separately, activates one idle child of each slot whose cooldown has elapsed. EnableWeapon
 * resets the count and the laser timer.
 */
using UnityEngine;


public class Weapon : MonoBehaviour
{
	/// <summary>
	/// Bullets, shootingCounter, shootingTime and AudioIndex are parallel per-slot arrays; the
	/// children of each Bullets entry form a reusable pool.
	/// </summary>
	public GameObject[] Bullets;
	public float[] shootingCounter;
	public float[] shootingTime;
	public int WeaponNumber;
	public bool Laser;
	public GameObject Beam;
	public bool EnemyWeapon;
	public int[] AudioIndex;
	public bool disabled;
	
	public float LaserCounter;
	public float MaxLaserTime = 10.0f;
	public Enemy EnemyScript;
	public AudioSource As;
	
	public int bulletCount;
	public int MaxBulletCount;
	
	
	
	void Awake()
	{
		// As is assigned only for beam weapons other than numbers 6 and 9, which are the same
		// cases whose Update paths read it.
		if (Laser && WeaponNumber != 6 && WeaponNumber != 9)
		{
			As = audio;
		}
	}
	
	public void EnableWeapon()
	{
		bulletCount = 0;
		
		if (Laser && WeaponNumber != 6)
		{
			LaserCounter = 0;
			// Beam ammo is measured in thousandths of a second of beam, so MaxLaserTime 10 gives a
			// limit of 10000; other weapons keep the MaxBulletCount they already had.
			MaxBulletCount = Mathf.FloorToInt(MaxLaserTime * 1000);
		}
		
		disabled = false;
	}
	
	public void DisableWeapon()
	{
		disabled = true;
		
		if (Laser && WeaponNumber != 6)
		{
			Beam.SetActive(false);
			
			if (SoundManager.Instance.LaserBeam.isPlaying)
			{
				SoundManager.Instance.LaserBeam.Stop();
			}
		}
	}
	
	void Update()
	{
		if (GameManager.Instance.isPlaying)
		{
			if (!disabled)
			{
				if (!Laser)
				{
					for (int i = 0; i < Bullets.Length; i++)
					{
						shootingCounter[i] += Time.deltaTime;
					}
				}
				else
				{
					if (WeaponNumber == 9)
					{
						for (int i = 0; i < 2; i++)
						{
							shootingCounter[i] += Time.deltaTime;
						}
						
						if (Player.Instance.shooting)
						{
							Beam.SetActive(true);
							Beam.transform.position = Player.Instance.transform.position;
							LaserCounter += Time.deltaTime;
						}
						else
						{
							Beam.SetActive(false);
						}
					}
					else if (WeaponNumber == 6)
					{
						for (int i = 0; i < Bullets.Length; i++)
						{
							shootingCounter[i] += Time.deltaTime;
						}
						
						if (Player.Instance.shooting)
						{
							if (!SoundManager.Instance.Gatling.isPlaying)
							{
								SoundManager.Instance.Gatling.Play();
							}
							
						}
						else if (SoundManager.Instance.Gatling.isPlaying)
						{
							SoundManager.Instance.Gatling.Pause();
						}
					}
					else
					{
						// Enemy beams follow the enemy and do not advance LaserCounter, so only
						// the player's beam uses up ammo.
						if (Player.Instance.shooting && !EnemyWeapon)
						{
							Beam.SetActive(true);
							Beam.transform.position = Player.Instance.transform.position;
							LaserCounter += Time.deltaTime;
							
							if (!As.isPlaying)
							{
								As.Play();
							}
						}
						else if (EnemyWeapon && EnemyScript.onShoot && EnemyScript.gameObject.activeInHierarchy)
						{
							Beam.SetActive(true);
							Beam.transform.position = EnemyScript.transform.position;
							
							if (!As.isPlaying)
							{
								As.Play();
							}
						}
						else
						{
							Beam.SetActive(false);
							
							if (As.isPlaying)
							{
								As.Pause();
							}
						}
					}
				}
				
				if (!EnemyWeapon)
				{
					TrackBulletCount();
				}
			}
			else
			{
				if (WeaponNumber == 6)
				{
					if (SoundManager.Instance.Gatling.isPlaying)
					{
						SoundManager.Instance.Gatling.Pause();
					}
				}
				else if (Laser && WeaponNumber != 6 && WeaponNumber != 9)
				{
					if (As.isPlaying)
					{
						As.Pause();
					}
				}
			}
		}
		
	}
	
	void TrackBulletCount()
	{
		if (!EnemyWeapon)
		{
			if (Laser && WeaponNumber != 6)
			{
				// For beams the count is rebuilt from beam time every frame, replacing any
				// increments made in Shoot: 2.5 seconds of firing gives 2500.
				bulletCount = Mathf.FloorToInt(LaserCounter * 1000);
			}
			
			// This check runs every frame while the limit is met, so BulletFinished is called
			// again each frame until the weapon is disabled or re-enabled.
			if (bulletCount >= MaxBulletCount)
			{
				Player.Instance.BulletFinished();
			}
		}
	}
	
	public void Shoot()
	{
		if (WeaponNumber == 9)
		{
			for (int i = 0; i < 2; i++)
			{
				// A slot fires at most one bullet per call; if every child is already active, its
				// counter is not reset, so it fires on the next call that finds a free child.
				if (shootingCounter[i] >= shootingTime[i])
				{
					foreach (Transform child in Bullets[i].transform)
					{
						if (!child.gameObject.activeInHierarchy)
						{
							child.gameObject.SetActive(true);
							SoundManager.Instance.PlayASound(AudioIndex[i]);
							shootingCounter[i] = 0;
							bulletCount += 1;
							break;
						}
					}
				}
			}
		}
		else if (WeaponNumber == 6)
		{
			for (int i = 0; i < Bullets.Length; i++)
			{
				if (shootingCounter[i] >= shootingTime[i])
				{
					foreach (Transform child in Bullets[i].transform)
					{
						if (!child.gameObject.activeInHierarchy)
						{
							child.gameObject.SetActive(true);
							shootingCounter[i] = 0;
							bulletCount += 1;
							break;
						}
					}
				}
			}
		}
		else if (!Laser)
		{
			// Beam weapons other than 6 and 9 match none of these branches, so Shoot does nothing
			// for them.
			for (int i = 0; i < Bullets.Length; i++)
			{
				if (shootingCounter[i] >= shootingTime[i])
				{
					foreach (Transform child in Bullets[i].transform)
					{
						if (!child.gameObject.activeInHierarchy)
						{
							child.gameObject.SetActive(true);
							SoundManager.Instance.PlayASound(AudioIndex[i]);
							shootingCounter[i] = 0;
							bulletCount += 1;
							break;
						}
					}
				}
			}
		}
	}
	
}
