using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the host does: fresh engine, the registered scenes, a PlayerPrefs file of
/// the test's own, the billing stand-in unpaid. Tests run one at a time.
/// </summary>
public static class Play
{
	public static string Prefs;

	/// <summary>Launches on a new PlayerPrefs file, or on the given one, and runs until the loader is done.</summary>
	public static void Launch(string prefs = null)
	{
		if (prefs == null) Fresh();
		else Engine.Reset(prefs);
		GoogleIAB.payForTests(false);
		Scenes.Register();
		Engine.LoadScene("Loading");
		Engine.Run(0.5f);
	}

	/// <summary>A fresh engine on a new, empty PlayerPrefs file.</summary>
	public static void Fresh()
	{
		Prefs = Path.Combine(Path.GetTempPath(), "space-shooter-tests-prefs.txt");
		File.Delete(Prefs);
		Engine.Reset(Prefs);
	}

	/// <summary>Writes keys into the saved prefs, then launches again on them.</summary>
	public static void Relaunch(Action change = null)
	{
		change?.Invoke();
		PlayerPrefs.Save();
		Launch(Prefs);
	}

	/// <summary>Waits for "tap to start", taps anywhere and waits for the run to begin.</summary>
	public static void StartRun()
	{
		Engine.Run(6.5f);
		Engine.Hold(0.5f, 0.5f, 0.02f);
		Engine.Run(0.4f);
	}

	/// <summary>Ends a run at once, waits out the end screen, then taps its OK: the main menu.</summary>
	public static void ToMainMenu()
	{
		Player.Instance.GetDamage(100000);
		Engine.Run(4);
		Assert.True(Engine.Tap("EndGameOk"));
		Engine.Run(1);
	}

	/// <summary>Launches with that money (and any other saved change), plays a run and opens the upgrade menu.</summary>
	public static void OpenUpgrades(int money, Action change = null)
	{
		Launch();
		Relaunch(() =>
		{
			PlayerPrefs.SetInt("Money", money);
			change?.Invoke();
		});
		StartRun();
		ToMainMenu();
		Engine.Tap("UpgradeShop");
		Engine.Run(1.1f);
	}

	/// <summary>No random enemies from here on.</summary>
	public static void NoSpawns() => GameManager.Instance.EnemySpawnDistance = 1e9f;

	/// <summary>A still, silent enemy from pool 0 that drops no pickup, offset from the ship.</summary>
	public static GameObject Dummy(int index, float dx, float dy, float health = 0.5f)
	{
		GameObject o = GameManager.Instance.Enemy_0[index];
		Enemy e = o.GetComponent<Enemy>();
		e.Speed = 0; e.VerticalSpeed = 0; e.Shooting = false; e.Health = health; e.MaxY = 0.25f; e.WeaponDropRate = 0;
		o.transform.position = Player.Instance.transform.position + new Vector3(dx, dy + 0.25f, 0);
		o.SetActive(true);
		return o;
	}

	public static GameObject Find(string name) => Engine.Find(name);

	/// <summary>Whether any child of the group is switched on.</summary>
	public static bool AnyActive(Transform group) => group.Cast<Transform>().Any(t => t.gameObject.activeSelf);

	/// <summary>Fails instead of hanging when the action never returns.</summary>
	public static void Ends(Action action) => Assert.True(Task.Run(action).Wait(5000), "never returned");

	/// <summary>What the program prints while the action runs.</summary>
	public static string Output(Action action)
	{
		TextWriter old = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		try { action(); }
		finally { Console.SetOut(old); }
		return sw.ToString();
	}
}
