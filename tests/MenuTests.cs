/*
 * Drives the program through its launch, loading, splash, rate prompt and menus, and checks what
 * they show and save. Each test starts from Play.Launch or Play.Fresh, which reset the engine onto
 * a prefs file of the test's own. It then advances simulated time with Engine.Run, Frame, Hold and
 * Tap, and reads objects back by name. Saved state is set up through Play.Relaunch, which writes
 * keys, saves the file and launches again, so the loader reads them as it does at a start.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>Launch, loading, splash, rate prompt, a run's start and the menus.</summary>
public class MenuTests
{
	[Fact]
	public void FirstLaunchWritesDefaultsOnceAndLoadsTheGame()
	{
		// Fresh instead of Launch, because this test must watch the loading scene's frames itself
		// rather than have Launch run past them.
		Play.Fresh();
		Scenes.Register();
		Engine.LoadScene("Loading");
		Transform bar = Play.Find("ProgressBar").transform;
		float grown = 0;
		// At most 50 frames, one second at the 1/50 s frame time. The bar's scale is sampled only
		// while Loading is still the scene, so no reading taken after Game replaces it can count.
		for (int i = 0; i < 50 && Engine.scene == "Loading"; i++)
		{
			Engine.Frame();
			if (Engine.scene == "Loading") grown = Math.Max(grown, bar.localScale.x);
		}
		Assert.Equal("Game", Engine.scene);
		Assert.True(grown > 1);
		// Defaults of a first launch. M32 is 180, the target that the pause test later shows as
		// 'kill 180 enemies'.
		Assert.Equal(1, PlayerPrefs.GetInt("Weapon0"));
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.Equal(180, PlayerPrefs.GetInt("M32"));
		Assert.Equal(DateTime.Today, DateTime.Parse(PlayerPrefs.GetString("Date")));

		// A key saved before the second launch survives it and reaches GameManager, so the loader
		// does not write defaults over saved values.
		Play.Relaunch(() => PlayerPrefs.SetInt("Money", 777));
		Assert.Equal(777, PlayerPrefs.GetInt("Money"));
		Assert.Equal(777, GameManager.Instance.Money);
	}

	[Fact]
	public void LoaderReadsEverySavedKeyAndStartsTheManagers()
	{
		Play.Launch();
		// M01 makes slot 1 a type-28 mission, M21 sets its progress to 40 and M31 its target to
		// 300, shown as 300 − 40 = 260 left. Damage 3 gives 1.6, which fits 1 + 0.2 per level
		// alongside the 1.2 of level 1 in the upgrade test.
		Play.Relaunch(() =>
		{
			PlayerPrefs.SetInt("Best", 321); PlayerPrefs.SetInt("Health", 2); PlayerPrefs.SetInt("Damage", 3);
			PlayerPrefs.SetInt("Weapon4", 1); PlayerPrefs.SetInt("Default", 4); PlayerPrefs.SetInt("Fx", 0); PlayerPrefs.SetInt("Rated", 1);
			PlayerPrefs.SetInt("M01", 28); PlayerPrefs.SetInt("M11", 0); PlayerPrefs.SetInt("M21", 40); PlayerPrefs.SetInt("M31", 300);
		});
		Assert.Equal(321, GameManager.Instance.BestDistance);
		Assert.Equal(1.6f, UpgradeManager.Instance.DamageMod, 3);
		Assert.Equal(1, UpgradeManager.Instance.Weapons[4]);
		Assert.Equal(4, Player.Instance.currentWeapon);
		Assert.False(SoundManager.Instance.FxOn);
		Assert.True(RateManager.Instance.Rated);
		Assert.Equal("collect 300 coins (260 left)", MissionManager.Instance.CurrentMissions[1].TheText);
		// The loader ends switched off, and the saved Rated 1 keeps the rate prompt off.
		Assert.False(Play.Find("GameLoader").activeSelf);
		Assert.False(RateManager.Instance.gameObject.activeSelf);

		// Installed on 14 December in English, launched again after the phone was set to German.
		CultureInfo locale = CultureInfo.CurrentCulture;
		// A date string written under US English is read back under German, which orders day and
		// month differently. The loader must still finish and keep the other keys. The finally
		// block restores the culture for later tests.
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			string date = new DateTime(2026, 12, 14).ToString();
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Play.Relaunch(() => PlayerPrefs.SetString("Date", date));
			Assert.False(Play.Find("GameLoader").activeSelf);
			Assert.Equal(321, GameManager.Instance.BestDistance);
		}
		finally { CultureInfo.CurrentCulture = locale; }
	}

	[Fact]
	public void SplashShowsThenATapAnywhereStartsTheFirstRun()
	{
		Play.Launch();
		// By 2 s the game elements are on; by 6.5 s the logo is gone and the tap prompt is up; by
		// 8 s the title has settled at y 1.8.
		Engine.Run(2);
		Assert.True(Play.Find("GameElements").activeSelf);
		Engine.Run(4.5f);
		Assert.False(Play.Find("PeltenorLogo").activeSelf);
		Assert.True(Play.Find("TapToStart").activeSelf);
		Engine.Run(1.5f);
		Assert.Equal(1.8f, Play.Find("LogoTitle").transform.position.y, 3);

		// A 0.02 s touch at the screen's centre. 0.4 s later the splash objects are destroyed, so
		// Find returns null, and the run is on.
		Engine.Hold(0.5f, 0.5f, 0.02f);
		Engine.Run(0.4f);
		Assert.Null(Play.Find("Logo"));
		Assert.Null(Play.Find("TapToStart"));
		Assert.Null(Play.Find("PeltenorLogo"));
		Assert.True(GameManager.Instance.isPlaying);
	}

	[Fact]
	public void RatePromptShowsAfterTheIntervalAndBlocksTheStart()
	{
		Play.Launch();
		// A date 11 days back is past the rating interval, so the prompt opens and Rate and Rated
		// are written at once.
		Play.Relaunch(() => PlayerPrefs.SetString("Date", DateTime.Today.AddDays(-11).ToString()));
		Assert.True(Play.Find("RateMenu").activeInHierarchy);
		Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
		Engine.Run(6.5f);
		// While the prompt is up, a tap on the screen must not start a run.
		Engine.Hold(0.5f, 0.5f, 0.02f);
		Engine.Run(0.4f);
		Assert.False(GameManager.Instance.isPlaying);

		// Output captures the console, where OpenURL prints the store address that Yes opens.
		Assert.Contains("OpenURL market://", Play.Output(() => Engine.Tap("YesButton")));
		Assert.True(Engine.Tap("NoButton"));
		Assert.False(RateManager.Instance.gameObject.activeSelf);
		Engine.Hold(0.5f, 0.5f, 0.02f);
		Engine.Run(0.4f);
		Assert.True(GameManager.Instance.isPlaying);

		// Rated was saved as 1, so the next launch keeps the prompt hidden.
		Play.Relaunch();
		Assert.False(RateManager.Instance.gameObject.activeSelf);
	}

	[Fact]
	public void ARunBeginsWithFullHealthTheDefaultWeaponAndTheHud()
	{
		Play.Launch();
		Play.StartRun();
		// The whole HUD, the ship and the 500 line are on from the start, with full health and
		// weapon 0 held.
		foreach (string name in new[] { "HealthBar", "WeaponBar", "CoinsText", "PauseButton", "Player", "Line_500" })
			Assert.True(Play.Find(name).activeInHierarchy, name);
		Assert.Equal(Player.Instance.Health, Player.Instance.currentHealth);
		Assert.Equal(0, Player.Instance.currentWeapon);
		Assert.Equal(0, GameManager.Instance.Coins);
		Assert.InRange(GameManager.Instance.Distance, 0.1f, 1);
		// Eight seconds in, at least one planet of the group is on.
		Engine.Run(8);
		Assert.True(Play.AnyActive(Play.Find("PlanetGroup").transform));
	}

	[Fact]
	public void MainMenuShowsTheLastRunAndStartsAnother()
	{
		Play.Launch();
		Play.StartRun();
		Engine.Run(2);
		Play.ToMainMenu();
		// On a first run the best equals the distance just travelled. M20, slot 0's progress
		// toward 'play 5 runs', has counted the run.
		int travelled = GameManager.Instance.ActualDistance;
		Assert.True(travelled > 0);
		Assert.Equal(travelled.ToString(), Play.Find("Travelled").GetComponent<TextMesh>().text);
		Assert.Equal(travelled.ToString(), Play.Find("Best").GetComponent<TextMesh>().text);
		Assert.Equal(GameManager.Instance.Money.ToString(), Play.Find("MainMoney").GetComponent<TextMesh>().text);
		Assert.Equal("play 5 runs", Play.Find("MainMission_0").GetComponent<TextMesh>().text);
		Assert.Equal(1, PlayerPrefs.GetInt("M20"));

		Assert.True(Engine.Tap("StartGame"));
		// 0.6 s lets the menu close before isPlaying is checked.
		Engine.Run(0.6f);
		Assert.False(Play.Find("MainMenu").activeSelf);
		Assert.True(GameManager.Instance.isPlaying);
		Assert.False(GameManager.Instance.Dead);

		Play.ToMainMenu();
		Assert.True(Engine.Tap("UpgradeShop"));
		Engine.Run(1.1f);
		Assert.Equal(new Vector3(0, 0, -1).ToString(), Play.Find("UpgradeMenu").transform.position.ToString());
		Assert.True(Engine.Tap("CloseButton"));
		Engine.Run(1.1f);
		Assert.False(Play.Find("UpgradeMenu").activeSelf);

		Assert.True(Engine.Tap("ExitGame"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void UpgradesRaiseTheLevelForTheirCostOrOpenTheCoinShop()
	{
		// 2400 to spend. Health and Damage cost 1000 each at level 0, which leaves about 400 (plus
		// the short run's pay). Health's next price of 1500 is then out of reach, so the third tap
		// opens the coin shop and the level stays 1.
		Play.OpenUpgrades(2400);
		int money = GameManager.Instance.Money;
		Assert.True(Engine.Tap("Health"));
		Assert.Equal(1, PlayerPrefs.GetInt("Health"));
		Assert.Equal(120f, Player.Instance.Health, 3);
		Assert.Equal(money - 1000, GameManager.Instance.Money);
		Assert.Equal("1500", Play.Find("HealthCost").GetComponent<TextMesh>().text);
		Assert.True(Engine.Tap("Damage"));
		Assert.Equal(1.2f, UpgradeManager.Instance.DamageMod, 3);
		Assert.Equal(money - 2000, GameManager.Instance.Money);

		Assert.True(Engine.Tap("Health"));
		Engine.Run(1.1f);
		Assert.Equal(1, UpgradeManager.Instance.HealthLevel);
		Assert.True(Play.Find("ShopMenu").activeSelf);
	}

	[Fact]
	public void WeaponsShopBuysAndSelectsWeaponsOrOpensTheCoinShop()
	{
		// Weapon 3 costs 15000 of the 30000. Selecting the owned weapon 0 costs nothing and only
		// moves the marker. Weapon 8 costs more than is left, so the coin shop opens and
		// Weapons[8] stays 0.
		Play.OpenUpgrades(30000);
		Engine.Tap("BuyWeaponsButton");
		Engine.Run(1.1f);
		int money = GameManager.Instance.Money;
		Assert.True(Engine.Tap("3"));
		Assert.Equal(1, PlayerPrefs.GetInt("Weapon3"));
		Assert.Equal(3, PlayerPrefs.GetInt("Default"));
		Assert.Equal(3, Player.Instance.defaultWeapon);
		Assert.Equal(money - 15000, GameManager.Instance.Money);
		Assert.Equal(Play.Find("3").transform.position.x, Play.Find("SelectedWeapon").transform.position.x);

		Assert.True(Engine.Tap("0"));
		Assert.Equal(0, Player.Instance.defaultWeapon);
		Assert.Equal(money - 15000, GameManager.Instance.Money);
		Assert.Equal(Play.Find("0").transform.position.x, Play.Find("SelectedWeapon").transform.position.x);

		Assert.True(Engine.Tap("8"));
		Engine.Run(1.1f);
		Assert.True(Play.Find("ShopMenu").activeSelf);
		Assert.Equal(0, UpgradeManager.Instance.Weapons[8]);
	}

	static void OpenCoinShop()
	{
		// With no money, ShopButton opens the coin shop from the upgrade menu, and 1.1 s covers
		// its slide.
		Play.OpenUpgrades(0);
		Engine.Tap("ShopButton");
		Engine.Run(1.1f);
	}

	[Fact]
	public void CoinShopPurchaseFailsUnpaidAndClearsTheMessage()
	{
		OpenCoinShop();
		// Unpaid, the message goes from preparing to failed within 0.1 s, no money is added, and
		// the message hides within 3 s more.
		Assert.True(Engine.Tap("BuyTier2"));
		TextMesh message = Play.Find("ShopError").GetComponent<TextMesh>();
		Assert.Equal("Preparing Purchase", message.text);
		Engine.Run(0.1f);
		Assert.Equal("Purchase Failed", message.text);
		Assert.Equal(0, GameManager.Instance.Money);
		Engine.Run(3);
		Assert.False(message.gameObject.activeSelf);

		Assert.True(Engine.Tap("CloseButton"));
		Engine.Run(1.1f);
		Assert.False(Play.Find("ShopMenu").activeSelf);
		Assert.Equal(new Vector3(0, 0, -1).ToString(), Play.Find("UpgradeMenu").transform.position.ToString());
	}

	[Fact]
	public void CoinShopPurchasePaidByTheTestAddsAndSavesTheMoney()
	{
		OpenCoinShop();
		// payForTests(true) lets the purchase go through. Tier 1 adds 200000 to the empty balance,
		// and the file written by PlayerPrefs.Save already holds it as a key, type, value line.
		GoogleIAB.payForTests(true);
		Assert.True(Engine.Tap("BuyTier1"));
		Engine.Run(0.2f);
		Assert.Equal(200000, GameManager.Instance.Money);
		Assert.Equal("Purchase Completed", Play.Find("ShopError").GetComponent<TextMesh>().text);
		Assert.True(Play.Find("ThankYou").activeSelf);
		Assert.Contains("Money\ti\t200000", System.IO.File.ReadAllText(Play.Prefs));
	}

	[Fact]
	public void EndScreenOkShowsAnInterstitialAtMostOncePerMinimumTime()
	{
		Play.Launch();
		Play.StartRun();
		// The first return to the main menu shows an interstitial. The second comes only seconds
		// later, inside the minimum time, so it shows none.
		Assert.Contains("Interstitial ad shown", Play.Output(Play.ToMainMenu));
		Engine.Tap("StartGame");
		Engine.Run(0.6f);
		Assert.DoesNotContain("Interstitial ad shown", Play.Output(Play.ToMainMenu));
	}
}
