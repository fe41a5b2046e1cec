/*
 * Plays short runs with random spawns switched off and places enemies, pickups and coins by hand
 * to check steering, weapons, enemies, pickups, missions, scenery, pause, the end screen and
 * sound. QuietRun launches, starts a run and stops spawning. Drop moves a named pickup onto a spot
 * and runs one frame so its overlap is handled. Counters are read from MissionData by mission type
 * number, with slot 14 + n counting kills by weapon n.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What happens during and at the end of a run.</summary>
public class RunTests
{
	static GameManager Gm => GameManager.Instance;
	static Player Ship => Player.Instance;
	static int[] Data => MissionManager.Instance.MissionData;

	/// <summary>A run with no random spawns.</summary>
	static void QuietRun()
	{
		Play.Launch();
		Play.StartRun();
		Play.NoSpawns();
	}

	[Fact]
	public void DragSteersInsideTheScreenAndEachWeaponFiresItsOwnShotsAtWhatItReaches()
	{
		QuietRun();
		// The numbers fit a ship that follows the finger's movement, with 0.2 of the screen equal
		// to 1.28 units. From 0, +1.28 gives 1.28; +3.2 would reach 4.48 but stops at the top
		// limit 2.2; −1.28 then gives 0.92.
		Engine.Drag(0.2f, 0.5f, 0.2f, 0.7f, 0.3f);
		Assert.Equal(1.28f, Ship.transform.position.y, 2);
		Engine.Drag(0.2f, 0.5f, 0.2f, 1, 0.3f);
		Assert.Equal(2.2f, Ship.transform.position.y, 3);
		Engine.Drag(0.2f, 0.5f, 0.2f, 0.3f, 0.3f);
		Assert.Equal(0.92f, Ship.transform.position.y, 2);

		// For each weapon 0 to 9, a dummy stands 2 ahead (1 for weapon 5) with health 20 for
		// weapon 4, and 2 s of fire must kill it. Leftover shots are switched off afterwards so
		// they cannot kill the next dummy.
		for (int n = 0; n < 10; n++)
		{
			Ship.GetWeapon(n);
			int kills = Data[0], byWeapon = Data[14 + n];
			GameObject target = Play.Dummy(0, n == 5 ? 1 : 2, -0.2f, n == 4 ? 20 : 0.5f);
			Engine.Hold(0.8f, 0.5f, 2);
			Assert.False(target.activeSelf, "weapon " + n);
			Assert.Equal(kills + 1, Data[0]);
			if (n > 0) Assert.True(Data[14 + n] > byWeapon, "kill slot of weapon " + n);
			foreach (Transform pool in Play.Find("PlayerShots").transform)
				foreach (Transform shot in pool) shot.gameObject.SetActive(false);
		}

		// Each missile is the first child of a holder in weapon 3's first bullet pool. With homing
		// off, one must fly more than 1 beyond the ship within 1 s.
		Missile[] missiles = Ship.Weapons[3].GetComponent<Weapon>().Bullets[0].transform.Cast<Transform>()
			.Select(holder => holder.Cast<Transform>().First().GetComponent<Missile>()).ToArray();
		foreach (Missile m in missiles) m.Homing = false;
		Ship.GetWeapon(3);
		Engine.Hold(0.8f, 0.5f, 1);
		Assert.Contains(missiles, m => m.gameObject.activeInHierarchy && m.transform.position.x > Ship.transform.position.x + 1);

		// Weapon 4's bar is about half after 2.5 s of fire, and 3 s later the ship is back on
		// weapon 0 with a full bar.
		Ship.GetWeapon(4);
		Engine.Hold(0.8f, 0.5f, 2.5f);
		Assert.InRange(Ship.WeaponBar.localScale.x, 0.4f, 0.6f);
		Engine.Hold(0.8f, 0.5f, 3);
		Assert.Equal(0, Ship.currentWeapon);
		Assert.Equal(1, Ship.WeaponBar.localScale.x);
	}

	[Fact]
	public void EachEnemyPoolSpawnsAtTheRightEdgeFiresAndHurtsTheShip()
	{
		QuietRun();
		GameObject[][] pools = { Gm.Enemy_0, Gm.Enemy_1, Gm.Enemy_2, Gm.Enemy_3 };
		for (int type = 0; type < 4; type++)
		{
			// Only the current type gets spawn rate 100. Distance 3 with the counter at 0 then
			// makes a spawn due; it is looked for over at most 150 frames (3 s) and expected near
			// the right edge at x 5.
			Gm.MinEnemy_0SpawnRate = Gm.MaxEnemy_0SpawnRate = type == 0 ? 100 : 0;
			Gm.MinEnemy_1SpawnRate = Gm.MaxEnemy_1SpawnRate = type == 1 ? 100 : 0;
			Gm.MinEnemy_2SpawnRate = Gm.MaxEnemy_2SpawnRate = type == 2 ? 100 : 0;
			Gm.MinEnemy_3SpawnRate = Gm.MaxEnemy_3SpawnRate = type == 3 ? 100 : 0;
			Engine.Run(1.1f);
			Gm.EnemySpawnDistance = 3;
			Gm.EnemySpawnCounter = 0;
			GameObject enemy = null;
			for (int i = 0; i < 150 && enemy == null; i++)
			{
				Engine.Frame();
				enemy = pools[type].FirstOrDefault(e => e.activeSelf);
			}
			Assert.True(enemy != null, "type " + type);
			Assert.InRange(enemy.transform.position.x, 4.8f, 5.2f);
			Play.NoSpawns();
			enemy.GetComponent<Enemy>().VerticalSpeed = 0;
			// The ship is put in the enemy's line at x −3 with full health, so any loss within 250
			// frames comes from its fire. Lasers are seen by their beam, other weapons by any
			// active bullet.
			Ship.transform.position = new Vector3(-3, enemy.transform.position.y, 0);
			Ship.currentHealth = Ship.Health;
			bool fired = false;
			Weapon w = enemy.GetComponent<Enemy>().weaponScript;
			for (int i = 0; i < 250 && Ship.currentHealth == Ship.Health; i++)
			{
				Engine.Frame();
				fired |= w.Laser ? w.Beam.activeSelf : Play.AnyActive(w.Bullets[0].transform);
			}
			Assert.True(fired, "type " + type);
			Assert.True(Ship.currentHealth < Ship.Health, "type " + type);
			Assert.True(Ship.HealthBar.localScale.x < 1);
			foreach (GameObject e in pools[type]) e.SetActive(false);
			Engine.Run(0.5f);
		}

		// With every type-3 enemy in use, a due spawn must still return within Play.Ends' 5 s and
		// reset the counter.
		foreach (GameObject e in Gm.Enemy_3) e.SetActive(true);
		Gm.EnemySpawnDistance = Gm.EnemySpawnCounter = 3;
		Play.Ends(Engine.Frame);
		Assert.Equal(0, Gm.EnemySpawnCounter);
		foreach (GameObject e in Gm.Enemy_3) e.SetActive(false);
		Play.NoSpawns();

		EnemyBoss boss = Gm.EnemyBoss[0].GetComponent<EnemyBoss>();
		boss.gameObject.SetActive(true);
		float x = boss.transform.position.x;
		Engine.Run(1);
		Assert.True(boss.transform.position.x < x);
		Assert.True(Play.AnyActive(boss.weaponScript.Bullets[0].transform));
		int bosses = Data[23];
		// Coins and explosions are cleared first so the kill's own show. With all weapon drops in
		// use and rate 100, the kill must still return.
		foreach (GameObject o in boss.Coins.Concat(boss.Explosions)) o.SetActive(false);
		foreach (GameObject d in boss.WeaponDrops) d.SetActive(true);
		boss.WeaponDropRate = 100;
		Play.Ends(() => boss.GetDamage(1000, 0));
		Assert.False(boss.gameObject.activeSelf);
		Assert.Equal(bosses + 1, Data[23]);
		Assert.Contains(boss.Explosions, e => e.activeSelf);
		Assert.Contains(boss.Coins, c => c.activeSelf);
	}

	static GameObject Drop(string name, Vector3 at)
	{
		GameObject d = Play.Find(name);
		d.transform.position = at;
		d.SetActive(true);
		Engine.Frame();
		return d;
	}

	[Fact]
	public void CoinsAndTheFiveDropsDoWhatTheyAre()
	{
		QuietRun();
		Vector3 ship = Ship.transform.position;
		GameObject[] coins = Gm.Enemy_0[0].GetComponent<Enemy>().Coins;
		// One coin sits on the ship and one 1.1 to the right. Both are collected within 1.5 s and
		// counted in slot 28.
		coins[0].transform.position = ship;
		coins[0].SetActive(true);
		coins[1].transform.position = ship + new Vector3(1.1f, 0, 0);
		coins[1].SetActive(true);
		Engine.Run(1.5f);
		Assert.Equal(2, Gm.Coins);
		Assert.Equal(2, Data[28]);

		Drop("Missiles", ship);
		Assert.Equal(3, Ship.currentWeapon);
		Assert.Contains(Play.Find("PickupTexts").transform.Cast<Transform>(), t => t.gameObject.activeSelf && t.GetComponent<TextMesh>().text == "Missiles");

		// Health packs add 30: 50 becomes 80, then 80 + 30 stops at the maximum of 100.
		Ship.currentHealth = 50;
		Drop("Health Pack", ship);
		Assert.Equal(80, Ship.currentHealth);
		Drop("Health Pack", ship);
		Assert.Equal(100, Ship.currentHealth);

		// The shield takes the 30 hit, flashes by 4.1 s and is gone by 5.1 s.
		Drop("Shield", ship);
		Assert.True(Ship.shielded);
		Ship.GetDamage(30);
		Assert.Equal(100, Ship.currentHealth);
		Engine.Run(4.1f);
		Assert.True(Ship.ShieldObject.GetComponent<Flashing>().enabled);
		Engine.Run(1);
		Assert.False(Ship.shielded);
		Assert.False(Ship.ShieldObject.activeSelf);

		// Slow motion halves timeScale and is over within 9 s.
		Drop("Slow Motion", ship);
		Engine.Run(1);
		Assert.Equal(0.5f, Time.timeScale);
		Engine.Run(8);
		Assert.Equal(1, Time.timeScale);

		// Both health-100 dummies die to the bomb, slot 31 counts 2, slot 5 rises to 1, and the
		// camera moves off y 0.
		GameObject a = Play.Dummy(0, 2, 1, 100), b = Play.Dummy(1, 3, -1, 100);
		Drop("Atom Bomb", ship);
		Assert.False(a.activeSelf || b.activeSelf);
		Assert.Equal(2, Data[31]);
		Assert.Equal(1, Data[5]);
		Assert.NotEqual(0, Camera.main.transform.position.y);

		Enemy c = Play.Dummy(2, 2, 1).GetComponent<Enemy>();
		// With every weapon drop in use and rate 100, the kill must still return.
		c.WeaponDropRate = 100;
		foreach (GameObject d in c.WeaponDrops) d.SetActive(true);
		Play.Ends(() => c.GetDamage(1, 0));
		Assert.False(c.gameObject.activeSelf);
	}

	[Fact]
	public void NearMissCountsOnlyWhileATypeTwentySixMissionIsOpenAndUnshielded()
	{
		Play.Launch();
		// Slot 2 becomes a type-26 mission with target 10. The dummy sits 0.9 ahead and 0.85 up
		// (Dummy adds 0.25), near enough to count once without being hit.
		Play.Relaunch(() => { PlayerPrefs.SetInt("M02", 26); PlayerPrefs.SetInt("M32", 10); });
		Play.StartRun();
		Play.NoSpawns();
		Play.Dummy(0, 0.9f, 0.6f, 100);
		Engine.Frame();
		Assert.Equal(1, Data[26]);
		Assert.True(Play.AnyActive(Play.Find("NearMissIndicators").transform));
		Assert.True(SoundManager.Instance.NearMissSound.isPlaying);

		// While shielded, a second pass does not count.
		Drop("Shield", Ship.transform.position);
		Play.Dummy(1, 0.9f, -0.6f, 100);
		Engine.Frame();
		Assert.Equal(1, Data[26]);

		// Slot 2 is no longer type 26, and the shield is over after 5.1 s, so a third pass does
		// not count either.
		MissionManager.Instance.CurrentMissions[2].MissionTypeIndex = 0;
		Engine.Run(5.1f);
		Play.Dummy(2, 0.9f, 0.6f, 100);
		Engine.Frame();
		Assert.Equal(1, Data[26]);
	}

	[Fact]
	public void SceneryScrollsWithGameSpeedAndTheLinesShowOnlyDuringARun()
	{
		Play.Launch();
		Engine.Run(2);
		Transform stars = Play.Find("StarGroup_0").transform;
		// The star group's x before the run. It has moved left by the time the run starts.
		float starX = stars.position.x;
		Play.StartRun();
		Play.NoSpawns();
		Assert.True(stars.position.x < starX);
		Transform back = Play.Find("Background_0").transform;
		float backX = back.position.x;
		Assert.True(Play.Find("Line_500").activeSelf);
		Engine.Run(8);
		// The background scrolls at a tenth of Distance, so after 8 s it has moved 0.1 × Distance
		// left, within 0.05.
		Assert.Equal(backX - 0.1f * Gm.Distance, back.position.x, 0.05f);
		GameObject planet = Play.Find("PlanetGroup").transform.Cast<Transform>().First(p => p.gameObject.activeSelf).gameObject;
		// Planets turn as they pass, and one that is still on after 10 s more must not be lying
		// past x −10.
		Assert.NotEqual(Quaternion.identity, planet.transform.rotation);
		Engine.Run(10);
		Assert.False(planet.activeSelf && planet.transform.position.x < -10);
		// After the ship's death the distance lines hide.
		Ship.GetDamage(1000);
		Engine.Run(1);
		Assert.False(Play.Find("Line_500").activeSelf);
	}

	static Transform Pool(int sound) => SoundManager.Instance.SoundTypes[sound];

	[Fact]
	public void PauseFreezesResumeRestoresRetryAndExitSaveMissionsTogglesFlipKeys()
	{
		QuietRun();
		// One kill and a slow motion before pausing give the pause screen a counted kill and
		// Resume a time scale to restore.
		Play.Dummy(0, 2, 0).GetComponent<Enemy>().Die();
		Drop("Slow Motion", Ship.transform.position);
		Engine.Run(1);
		Assert.True(Engine.Tap("PauseButton"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Gm.isPlaying);
		Assert.Equal("kill 180 enemies (179 left)", Play.Find("PauseMission_2").GetComponent<TextMesh>().text);
		Assert.True(Engine.Tap("MusicButton"));
		Assert.True(Engine.Tap("FxButton"));
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.Equal(0, PlayerPrefs.GetInt("Fx"));
		Assert.Equal(0, SoundManager.Instance.TheMusic.volume);
		Assert.True(Engine.Tap("MusicButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));

		// Resume gives back slow motion's 0.5, not 1.
		Assert.True(Engine.Tap("Resume"));
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Gm.isPlaying);
		Assert.False(Play.Find("PausePanel").activeSelf);

		Engine.Tap("PauseButton");
		// Retry saves slot 2's progress of 1 kill and resets time scale and distance.
		Assert.True(Engine.Tap("Retry"));
		Engine.Run(0.2f);
		Assert.Equal(1, PlayerPrefs.GetInt("M22"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Gm.Distance < 0.5f);
		Assert.True(Gm.isPlaying);

		Play.Dummy(1, 2, 0).GetComponent<Enemy>().Die();
		Engine.Tap("PauseButton");
		// A second kill, then Exit: progress 2 is saved, the main menu opens, the ship is off and
		// time runs at 1.
		Assert.True(Engine.Tap("ExitGame"));
		Assert.Equal(2, PlayerPrefs.GetInt("M22"));
		Assert.True(Play.Find("MainMenu").activeSelf);
		Assert.False(Ship.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void DeathExplodesClearsSavesTheBestAndTheEndScreenPaysTheTotal()
	{
		QuietRun();
		GameObject other = Play.Dummy(1, 3, 1, 100);
		Play.Dummy(0, 2, 0).GetComponent<Enemy>().Die();
		Gm.Coins = 7;
		int money = Gm.Money;
		// Distance 12.34 is shown as 246, the truncated 20 × 12.34 = 246.8, and saved as the best.
		Gm.Distance = 12.34f;
		Ship.GetDamage(1000);
		Assert.True(Ship.Explosions[0].activeSelf);
		Engine.Frame();
		Assert.NotEqual(0, Camera.main.transform.position.y);
		Engine.Run(0.3f);
		Assert.False(other.activeSelf);
		Assert.Equal(246, PlayerPrefs.GetInt("Best"));
		string[] names = { "EndDistance", "EndKills", "EndCoins", "EndTotal" };
		string[] shown = { "246", "1", "7", "39" };
		// The end screen fills one line every 0.5 s, each staying empty until its turn. A second
		// later the total of 39 is paid and written to the file.
		for (int i = 0; i < 4; i++)
		{
			Engine.Run(0.5f);
			Assert.Equal(shown[i], Play.Find(names[i]).GetComponent<TextMesh>().text);
			if (i < 3) Assert.Equal("", Play.Find(names[i + 1]).GetComponent<TextMesh>().text);
		}
		Engine.Run(1);
		Assert.Equal(money + 39, Gm.Money);
		Assert.True(Play.Find("EndGameOk").activeSelf);
		Assert.Contains("Money\ti\t" + (money + 39), System.IO.File.ReadAllText(Play.Prefs));
	}

	[Fact]
	public void ACompletedMissionPaysItsPopupAndIsReplacedFromTheMissingGroupAfterTheRun()
	{
		Play.Launch();
		// Slot 2 becomes 'collect 1 coins', so a single coin completes it.
		Play.Relaunch(() => { PlayerPrefs.SetInt("M02", 28); PlayerPrefs.SetInt("M32", 1); });
		Play.StartRun();
		Play.NoSpawns();
		int money = Gm.Money;
		GameObject coin = Gm.Enemy_0[0].GetComponent<Enemy>().Coins[0];
		coin.transform.position = Ship.transform.position;
		coin.SetActive(true);
		Engine.Run(0.5f);
		Assert.Equal("collect 1 coins", Play.Find("MissionPopupText").GetComponent<TextMesh>().text);
		int reward = Gm.Money - money;
		// The reward is a multiple of 100 from 1000 to 2000, and the popup shows it.
		Assert.InRange(reward, 1000, 2000);
		Assert.Equal(0, reward % 100);
		Assert.Equal(reward.ToString(), Play.Find("MissionPopupReward").GetComponent<TextMesh>().text);

		Engine.Run(2);
		Ship.GetDamage(1000);
		Engine.Run(0.5f);
		Assert.True(Play.Find("MissionMenu").activeSelf);
		// After the death the mission menu opens. 3 s later slot 2 holds an unfinished
		// type-number-3 mission saved to M02, while M20 and M21 hold 1 and 0.
		Engine.Run(3);
		MissionManager.CurrentMission replaced = MissionManager.Instance.CurrentMissions[2];
		Assert.Equal(3, MissionManager.Instance.MissionTypes[replaced.MissionTypeIndex].MissionTypeNr);
		Assert.False(replaced.Completed);
		Assert.Equal(replaced.MissionTypeIndex, PlayerPrefs.GetInt("M02"));
		Assert.Equal(1, PlayerPrefs.GetInt("M20"));
		Assert.Equal(0, PlayerPrefs.GetInt("M21"));
		Assert.True(Engine.Tap("OkButton"));
		Assert.True(Play.Find("EndGame").activeSelf);
		Assert.False(Play.Find("MissionMenu").activeSelf);
	}

	[Fact]
	public void SoundsPlayFromThePoolsFollowTheTogglesSlowMotionAndPause()
	{
		QuietRun();
		// Firing, a kill and a pickup each play from their own pool: 0, 10 and 12.
		Engine.Hold(0.8f, 0.5f, 0.3f);
		Assert.True(Play.AnyActive(Pool(0)));
		Play.Dummy(0, 2, 1).GetComponent<Enemy>().Die();
		Assert.True(Play.AnyActive(Pool(10)));
		Drop("Double Gun", Ship.transform.position);
		Assert.True(Play.AnyActive(Pool(12)));

		Drop("Slow Motion", Ship.transform.position);
		Engine.Run(1);
		Assert.Equal(0.5f, SoundManager.Instance.TheMusic.pitch);
		// Pause plays the button sound and stops the music. Resume restarts the music at full
		// volume.
		Engine.Tap("PauseButton");
		Engine.Frame();
		Assert.True(SoundManager.Instance.ButtonSound.isPlaying);
		Assert.False(SoundManager.Instance.TheMusic.isPlaying);
		Engine.Tap("Resume");
		Engine.Frame();
		Assert.True(SoundManager.Instance.TheMusic.isPlaying);
		Assert.Equal(1, SoundManager.Instance.TheMusic.volume);

		// With both muted, the music and a new explosion play at volume 0.
		SoundManager.Instance.MuteMusic();
		SoundManager.Instance.MuteFx();
		Play.Dummy(1, 2, 1).GetComponent<Enemy>().Die();
		Engine.Frame();
		Assert.Equal(0, SoundManager.Instance.TheMusic.volume);
		AudioSource boom = Pool(10).Cast<Transform>().First(t => t.gameObject.activeSelf).GetComponent<AudioSource>();
		Assert.Equal(0, boom.volume);
	}
}
