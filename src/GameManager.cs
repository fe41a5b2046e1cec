/*
 * Runs one endless run: InitiateGame resets the player, counters and UI, then each frame while the
 * player lives Update adds GameSpeed times deltaTime to Distance, spawning pooled enemies and
 * planets as travel builds up. Difficulty is computed once at start and then about once per
 * accumulated second by CalculateRates, interpolating enemy spawn shares, enemy health modifier
 * and speed from the distance scaled by 20. PlayerDead marks the run over and schedules ClearScene
 * before FinishGame, which stores a new best score in PlayerPrefs and opens the mission or end
 * screen. GetSlowMotion drives Time.timeScale through a ramp-down, hold and ramp-up cycle whose
 * state lives in the Slow fields, and other scripts reach the manager through the static Instance
 * set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Random=UnityEngine.Random;

public class GameManager : MonoBehaviour
{
	
	/// <summary>
	/// SlowingTime is the length of each timeScale ramp, SlowTime the hold at SlowTimeScale;
	/// SlowMotion counts them with Time.deltaTime, which timeScale itself shrinks, so they are
	/// measured in scaled time.
	/// </summary>
	public float SlowingTime, SlowTime, SlowTimeScale;
	/// <summary>
	/// True while a SlowMotion coroutine runs; SlowSlowing marks the ramp down, SlowStaying the
	/// hold, and neither flag set means the ramp back to normal speed.
	/// </summary>
	bool inSlowTime = false;
	bool SlowStaying = false;
	bool SlowSlowing = false;
	float SlowCounter = 0;
	
	public TextMesh CoinsText;
	
	public int Coins;
	public int Kills;
	/// <summary>
	/// Enemy pools reused through SetActive; SpawnRandomEnemy and ClearScene only toggle and move
	/// these objects.
	/// </summary>
	public GameObject[] Enemy_0, Enemy_1, Enemy_2, Enemy_3, EnemyBoss;
	// Calculated
	public float Enemy0Rate, Enemy1Rate, Enemy2Rate, Enemy3Rate;
	/// <summary>
	/// The spawn roll is taken from 0 to 100, so these act as percentage shares; if the four
	/// interpolated rates add up to less than 100, the remaining rolls spawn nothing.
	/// </summary>
	public float MinEnemy_0SpawnRate, MinEnemy_1SpawnRate, MinEnemy_2SpawnRate, MinEnemy_3SpawnRate;
	public float MaxEnemy_0SpawnRate, MaxEnemy_1SpawnRate, MaxEnemy_2SpawnRate, MaxEnemy_3SpawnRate;
	
	/// <summary>
	/// Bounds on the scaled distance (Distance*20) between which Calculate interpolates spawn rates
	/// and EnemyHealthMod.
	/// </summary>
	public float MinEnemySpawnDistance, MaxEnemySpawnDistance;
	
	/// <summary>
	/// EnemySpawnCounter sums travel since the last spawn attempt and triggers one each time it
	/// reaches EnemySpawnDistance.
	/// </summary>
	public float EnemySpawnDistance, EnemySpawnCounter;
	public Vector3 EnemySpawnPos;
	
	/// <summary>
	/// Distance is raw travel; ActualDistance is the shown score, Distance*20 rounded down;
	/// BestDistance is the highest such score.
	/// </summary>
	public float Distance;
	public int ActualDistance;
	public int BestDistance;
	
	public Transform GameArea;
	
	// Calculated
	public float GameSpeed;
	
	/// <summary>
	/// Speed breakpoints on the scaled distance: MinSpeed below MinDistance, a ramp up to MaxSpeed
	/// at MaxDistance, a second ramp to MaxSpeed2 at MaxDistance2, then flat.
	/// </summary>
	public float MinDistance, MaxDistance, MaxDistance2;
	public float MinSpeed, MaxSpeed, MaxSpeed2;
	
	public float MinHealthMod, MaxHealthMod, MaxHealthMod2;
	public float EnemyHealthMod;
	
	public float BackgroundSpeed_0, BackgroundSpeed_3;
	
	public GameObject Background_0, Background_3;
	
	public static GameManager Instance;
	
	public bool isPlaying = false;
	
	public GameObject LogoObject, PauseButton;
	
	public bool Dead = false;
	public GameObject EndGameObject, MissionMenuObject;
	
	
	
	
	public Vector3 BackgroundStartpos;
	
	public Transform PlanetGroup, AchievementGroup;
	
	public Vector3 AchievementPos;
	
	public float PlanetMinDistance, PlanetMaxDistance;
	/// <summary>
	/// planetCounter sums travel since the last planet; currentPlanetTarget is the travel needed
	/// before the next one.
	/// </summary>
	public float planetCounter, currentPlanetTarget;
	
	public Vector3 PlanetSpawnPos;
	
	public float minPlanetScale, maxPlanetScale;
	public float MinY, MaxY;
	
	public int Money;
	
	public GameObject HealthBar, WeaponBar;
	
	/// <summary>
	/// Planets not yet shown in the current cycle; each spawn removes one and the list is refilled
	/// from PlanetGroup once empty.
	/// </summary>
	List<GameObject> planets = new List<GameObject>();
	
	void Awake()
	{
		Instance = this;
	}
	
	public GameObject GameStartObject;
	public GameObject PeltenorGroup;
	
	public void CustomStart()
	{
		// Viewport (1,1) maps to the camera's top-right corner, so spawns sit 0.2 world units past
		// the right edge and enemies enter from off screen; only x is set, y and z stay zero.
		EnemySpawnPos = Vector3.right*(Camera.main.ViewportToWorldPoint(Vector3.one).x + 0.2f);
		Invoke("EnableStartUp", 6);
	}
	
	void EnableStartUp()
	{
		GameStartObject.SetActive(true);
	}
	
	void OnApplicationPause()
	{
		System.GC.Collect();
	}
	public void DelayInitiate()
	{
		// A destroyed Unity object compares equal to null, so the intro objects are destroyed only
		// on the first call.
		if (LogoObject!=null)
		{
			Destroy(LogoObject);
			Destroy(GameStartObject);
			Destroy(PeltenorGroup);
		}
		Invoke("InitiateGame", 0.3f);
	}
	
	public void InitiateGame()
	{
		Dead = false;
		isPlaying = true;
		HealthBar.SetActive(true);
		WeaponBar.SetActive(true);
		CoinsText.gameObject.SetActive(true);
		
		Calculate();
		StartCoroutine(CalculateRates());
		GameArea.transform.position = Vector3.zero;
		Player.Instance.gameObject.SetActive(true);
		Player.Instance.currentHealth = Player.Instance.Health;
		Player.Instance.UpdateHealthBar();
		Player.Instance.GetWeapon(Player.Instance.defaultWeapon);
		Player.Instance.UpdateWeaponBar();
		Distance = 0;
		Coins = 0;
		Kills = 0;
		Background_0.transform.position = BackgroundStartpos + Vector3.forward*5;
		Background_3.transform.position = BackgroundStartpos + Vector3.forward*3.5f;
		PauseButton.SetActive(true);
		AchievementGroup.position = AchievementPos;
		AchievementLines.Instance.ActivateLines();
		MissionMenu.Instance.GamePosition();
		MissionManager.Instance.Initiate();
		MissionMenuObject.SetActive(false);
		// Rebuilds the planet pool from every child of PlanetGroup and hides them all, so no
		// planet from the last run stays visible.
		planets = new List<GameObject>();
		// The first planet of a run comes after 10 to 15 units of travel.
		currentPlanetTarget = Random.Range(10f, 15f);
		foreach (Transform child in PlanetGroup)
		{
			child.gameObject.SetActive(false);
			planets.Add(child.gameObject);
		}
		
		Resources.UnloadUnusedAssets();
    }
	
	public void FinishGame()
	{
		AchievementLines.Instance.DisableLines();
		
		HealthBar.SetActive(false);
		WeaponBar.SetActive(false);
		CoinsText.gameObject.SetActive(false);
		// Example: Distance 12.34 gives 246.8, stored as 246.
		ActualDistance = Mathf.FloorToInt(Distance*20);
		// Strictly greater, so equalling the best score does not rewrite PlayerPrefs.
		if (ActualDistance>BestDistance)
		{
			BestDistance = ActualDistance;
			PlayerPrefs.SetInt("Best", BestDistance);
		}
		MissionManager.Instance.CheckCompletion();
		MissionManager.Instance.EndGame();
		// A completed mission shows the mission menu in place of the end screen.
		if (MissionManager.Instance.AnyCompleted)
		{
			MissionMenuObject.SetActive(true);
			MissionMenu.Instance.EndGame();
		}
		else
		{
			EndGameObject.SetActive(true);
		}
	}
	
	void Update() 
	{	
		// After death with isPlaying still true, planets keep scrolling but distance, spawning and
		// the coin text stop updating.
		if (isPlaying && !Dead)
		{
			MoveBackground();
			GetDistance();
		}
		else if (isPlaying)
		{
			MoveBackground();
		}
	}
	
	public void PlayerDead()
	{
		Dead = true;
		MissionManager.Instance.RegisterMissionData(2, 1);
		// ClearScene at 0.2 seconds hides the player, enemies and HUD before FinishGame shows
		// results at 0.3 seconds.
		Invoke("ClearScene", 0.2f);
		Invoke("FinishGame", 0.3f);
		System.GC.Collect();
	}
	
	public void UpdateMoney()
	{
		PlayerPrefs.SetInt("Money", Money);
	}
	
	public void ClearScene()
	{
		PauseButton.SetActive(false);
		HealthBar.SetActive(false);
		WeaponBar.SetActive(false);
		CoinsText.gameObject.SetActive(false);
		
		Player.Instance.gameObject.SetActive(false);
		
		for (int i = 0; i < Enemy_0.Length; i++)
		{
			Enemy_0[i].SetActive(false);
		}
		
		for (int i = 0; i < Enemy_1.Length; i++)
		{
			Enemy_1[i].SetActive(false);
		}
		
		for (int i = 0; i < Enemy_2.Length; i++)
		{
			Enemy_2[i].SetActive(false);
		}
		
		for (int i = 0; i < Enemy_3.Length; i++)
		{
			Enemy_3[i].SetActive(false);
		}
		
		SlowSlowing = false;
		SlowStaying = false;
		// With both phase flags cleared, a running SlowMotion is in its ramp back; starting the
		// counter 0.1 below SlowingTime makes it restore timeScale to 1 within 0.1 scaled seconds.
		SlowCounter = SlowingTime - 0.1f;
		
		
		
	}
	
	
	void GetDistance()
	{
		Distance += GameSpeed*Time.deltaTime;
		EnemySpawnCounter += GameSpeed*Time.deltaTime;
		if (EnemySpawnCounter>=EnemySpawnDistance)
		{
			SpawnRandomEnemy();
			// Reset to zero rather than reduced by EnemySpawnDistance, so any overshoot in the
			// last frame is dropped.
			EnemySpawnCounter = 0;
		}
		CoinsText.text = Coins.ToString();
	}
	
	
	void SpawnRandomEnemy()
	{
		// The rates form consecutive bands: with 40, 30, 20 and 10, a roll of 55 falls in 40 to 70
		// and picks Enemy_1.
		float rand = Random.Range(0f, 100f);
		if (rand<Enemy0Rate)
		{
			// Skips the spawn when every pooled enemy of this type is active (an empty array also
			// counts as all active); otherwise at least one is inactive, so the random retry loop
			// below ends.
			if (Array.TrueForAll(Enemy_0, e => e.activeInHierarchy)) return;
			int ind = Random.Range(0, Enemy_0.Length);
			while(Enemy_0[ind].activeInHierarchy)
			{
				ind = Random.Range(0, Enemy_0.Length);
			}
			Enemy_0[ind].transform.position = EnemySpawnPos;
			Enemy_0[ind].SetActive(true);
		}
		else if (rand < Enemy0Rate + Enemy1Rate)
		{
			if (Array.TrueForAll(Enemy_1, e => e.activeInHierarchy)) return;
			int ind = Random.Range(0, Enemy_1.Length);
			while(Enemy_1[ind].activeInHierarchy)
			{
				ind = Random.Range(0, Enemy_1.Length);
			}
			Enemy_1[ind].transform.position = EnemySpawnPos;
			Enemy_1[ind].SetActive(true);
		}
		else if (rand < Enemy0Rate + Enemy1Rate + Enemy2Rate)
		{
			if (Array.TrueForAll(Enemy_2, e => e.activeInHierarchy)) return;
			int ind = Random.Range(0, Enemy_2.Length);
			while(Enemy_2[ind].activeInHierarchy)
			{
				ind = Random.Range(0, Enemy_2.Length);
			}
			Enemy_2[ind].transform.position = EnemySpawnPos;
			Enemy_2[ind].SetActive(true);
		}
		else if (rand < Enemy0Rate + Enemy1Rate + Enemy2Rate + Enemy3Rate)
		{
			if (Array.TrueForAll(Enemy_3, e => e.activeInHierarchy)) return;
			int ind = Random.Range(0, Enemy_3.Length);
			while(Enemy_3[ind].activeInHierarchy)
			{
				ind = Random.Range(0, Enemy_3.Length);
			}
			Enemy_3[ind].transform.position = EnemySpawnPos;
			Enemy_3[ind].SetActive(true);
		}
		
	}
	
	/// <summary>
	/// Endless loop that calls Calculate once its counter reaches one second, then starts counting
	/// again.
	/// </summary>
	IEnumerator CalculateRates()
	{
		float counter = 0;
		while (true)
		{
			counter += Time.deltaTime;
			if (counter>=1)
			{
				Calculate();
				counter = 0;
			}
			yield return null;
		}
	}
	
	void Calculate()
	{
		// Both bounds are compared against Distance*20, the same value shown as the score.
		if (Distance*20<MinEnemySpawnDistance) 
		{
			Enemy0Rate = MinEnemy_0SpawnRate;
			Enemy1Rate = MinEnemy_1SpawnRate;
			Enemy2Rate = MinEnemy_2SpawnRate;
			Enemy3Rate = MinEnemy_3SpawnRate;
			EnemyHealthMod = MinHealthMod;
		}
		else if (Distance*20>=MaxEnemySpawnDistance)
		{
			Enemy0Rate = MaxEnemy_0SpawnRate;
			Enemy1Rate = MaxEnemy_1SpawnRate;
			Enemy2Rate = MaxEnemy_2SpawnRate;
			Enemy3Rate = MaxEnemy_3SpawnRate;
			EnemyHealthMod = MaxHealthMod;
		}
		else
		{
			// Fraction of the way between the bounds; e.g. bounds 100 and 500 with Distance 15
			// give (300-100)/400 = 0.5, so every rate sits halfway between its min and max.
			float current = ((Distance*20) - MinEnemySpawnDistance)/(MaxEnemySpawnDistance - MinEnemySpawnDistance);
			
			Enemy0Rate = Mathf.Lerp(MinEnemy_0SpawnRate, MaxEnemy_0SpawnRate, current);
			Enemy1Rate = Mathf.Lerp(MinEnemy_1SpawnRate, MaxEnemy_1SpawnRate, current);
			Enemy2Rate = Mathf.Lerp(MinEnemy_2SpawnRate, MaxEnemy_2SpawnRate, current);
			Enemy3Rate = Mathf.Lerp(MinEnemy_3SpawnRate, MaxEnemy_3SpawnRate, current);
			EnemyHealthMod = Mathf.Lerp(MinHealthMod, MaxHealthMod, current);
		}
		
		float curDistance = Distance*20;
		if (curDistance<MinDistance)
		{
			GameSpeed = MinSpeed;
		}
		else if (curDistance<MaxDistance)
		{
			// Example: MinDistance 0, MaxDistance 1000 and a scaled distance of 250 give t = 0.25,
			// a quarter of the way from MinSpeed to MaxSpeed.
			GameSpeed = Mathf.Lerp(MinSpeed, MaxSpeed, (curDistance - MinDistance)/(MaxDistance-MinDistance));
		}
		else if (curDistance<MaxDistance2)
		{
			GameSpeed = Mathf.Lerp(MaxSpeed, MaxSpeed2, (curDistance - MaxDistance)/(MaxDistance2-MaxDistance));
		}
		else
		{
			GameSpeed = MaxSpeed2;
		}
		
	}
	void MoveBackground()
	{
		SpawnPlanet();
	}
	
	void SpawnPlanet()
	{
		planetCounter += GameSpeed*Time.deltaTime;
		if (planetCounter>=currentPlanetTarget)
		{
			currentPlanetTarget = Random.Range(PlanetMinDistance, PlanetMaxDistance);
			// All planets used, so every PlanetGroup child goes back into the pool.
			if (planets.Count==0) 
			{
				foreach (Transform child in PlanetGroup)
				{
					planets.Add(child.gameObject);
				}
			}
			int selected = Random.Range(0, planets.Count);
			planets[selected].SetActive(true);
			planets[selected].transform.position = PlanetSpawnPos + Vector3.up*Random.Range(MinY, MaxY);
			planets[selected].transform.localScale = Vector3.one*Random.Range(minPlanetScale, maxPlanetScale);
			// Removed so it is not picked again until the pool empties and is refilled.
			planets.RemoveAt(selected);
			
			planetCounter = 0;
			currentPlanetTarget = Random.Range(PlanetMinDistance, PlanetMaxDistance);
		}
	}
	
	
	
	/// <summary>
	/// A pickup during slow time restarts the hold with a zeroed counter, extending the effect
	/// instead of starting a second coroutine.
	/// </summary>
	public void GetSlowMotion()
	{
		if (!inSlowTime) StartCoroutine("SlowMotion");
		else
		{
			SlowStaying = true;
			SlowSlowing = false;
			SlowCounter = 0;
		}
	}
	
	public	IEnumerator SlowMotion()
	{
		SlowCounter = 0;
		SlowSlowing = true;
		SlowStaying = false;
		inSlowTime = true;
		while (true)
		{
			// While not playing the phase counters freeze and timeScale stays where it is.
			if (isPlaying)
			{
				if (SlowStaying)
				{
					SlowCounter += Time.deltaTime;
					if (SlowCounter>=SlowTime)
					{
						SlowStaying = false;
						SlowCounter = 0;
					}
				}
				else if (SlowSlowing)
				{
					SlowCounter += Time.deltaTime;
					// Ramps timeScale from 1 to SlowTimeScale as SlowCounter goes from 0 to
					// SlowingTime.
					Time.timeScale = Mathf.Lerp(1, SlowTimeScale, SlowCounter/SlowingTime);
					
					if (SlowCounter>=SlowingTime)
					{
						Time.timeScale = SlowTimeScale;
						SlowCounter = 0;
						SlowSlowing = false;
						SlowStaying = true;
					}
				}
				else if (!SlowSlowing)
				{
					SlowCounter += Time.deltaTime;
					
					// Ramp back up; reaching SlowingTime sets timeScale to exactly 1, clears
					// inSlowTime and ends the coroutine.
					Time.timeScale = Mathf.Lerp(SlowTimeScale, 1f, SlowCounter/SlowingTime);
					
					if (SlowCounter>=SlowingTime)
					{
						Time.timeScale = 1;
						SlowCounter = 0;
						inSlowTime = false;
						break;
					}
				}
			}
			yield return null;
		}
		
	}
}
