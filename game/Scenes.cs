/*
 * Builds the loading scene and the game scene in code and registers each builder with the engine
 * by name, so loading a scene runs its builder. Small helpers create objects, blank sprites,
 * buttons, sounds, colliders and pools of inactive objects. BuildGame sets the physics layer rules
 * first, then builds the scenery, pools, player, enemies, menus and mission screens in an order
 * where each object exists before a later field points at it. The GameManager is wired last,
 * because it takes references to almost everything built before it.
 */
using System;
using UnityEngine;

/// <summary>
/// The two scenes the scripts expect, built in code as plainly as the inspector would hold them:
/// every object the scripts' fields, names, tags and layers reach. Sprites and sounds are blank
/// placeholders. The camera shows x from -4.8 to 4.8 and y from -3.2 to 3.2; menus and buttons sit
/// in front (lower z) of the play area.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These values are used two ways: as a GameObject's layer, and shifted into masks such as 1
	/// &lt;&lt; PlayerLayer, which is 256 for layer 8.
	/// </summary>
	public const int PlayerLayer = 8, MagnetLayer = 9, EnemyLayer = 10, NearMissLayer = 11;

	/// <summary>
	/// The index is the weapon number, which also indexes the player's Weapons array, the buy-menu
	/// slots and the weapon missions; entry 0 is never made into a drop.
	/// </summary>
	static readonly string[] WeaponNames = { "Blaster", "Double Gun", "Spread Gun", "Missiles", "Laser", "Bombs", "Gatling", "Scatter Gun", "Beam", "Mega Beam" };

	/// <summary>
	/// Must run before Engine.LoadScene asks for either name, which is the order Program.Main uses.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Loading", BuildLoading);
		Engine.RegisterScene("Game", BuildGame);
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent, or world
	/// coordinates when parent is null; objects made with active false are the hidden members of
	/// pools and menus.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		var o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, z);
		o.SetActive(active);
		return o;
	}

	/// <summary>
	/// Each call makes a new blank Sprite, so no two renderers share a sprite instance.
	/// </summary>
	static SpriteRenderer Sprite(GameObject o)
	{
		SpriteRenderer s = o.AddComponent<SpriteRenderer>();
		s.sprite = Blank();
		return s;
	}

	static Sprite Blank() => new Sprite { name = "blank" };
	/// <summary>
	/// Returns n distinct blank sprites; n of 0 gives an empty array.
	/// </summary>
	static Sprite[] Blanks(int n) { var s = new Sprite[n]; for (int i = 0; i < n; i++) s[i] = Blank(); return s; }

	static TextMesh Text(string name, Transform parent, float x, float y, string text = "", bool active = true)
	{
		TextMesh t = Obj(name, parent, x, y, 0, active).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// A visible sprite plus a 1.4 by 0.5 box collider; callers that need a different hit area,
	/// such as the weapon slots, resize the collider afterwards.
	/// </summary>
	static GameObject Button(string name, Transform parent, float x, float y, bool active = true)
	{
		GameObject b = Obj(name, parent, x, y, 0, active);
		Sprite(b);
		b.AddComponent<BoxCollider2D>().size = new Vector2(1.4f, 0.5f);
		return b;
	}

	/// <summary>
	/// The clip has no sample data, only a name and a length in seconds, which is what the scripts
	/// can read from it; loop is set for continuous sounds such as beams and music.
	/// </summary>
	static AudioSource Sound(GameObject o, float length, bool loop = false)
	{
		AudioSource a = o.AddComponent<AudioSource>();
		a.clip = new AudioClip { name = "blank", length = length };
		a.loop = loop;
		return a;
	}

	/// <summary>
	/// Layer and tag are set before the collider is added, so the collider already belongs to that
	/// layer when it is created; the tag defaults to Untagged.
	/// </summary>
	static T Collider<T>(GameObject o, int layer, string tag = "Untagged") where T : Collider2D, new()
	{
		o.layer = layer;
		o.tag = tag;
		return o.AddComponent<T>();
	}

	/// <summary>
	/// Kinematic, so scripts move the body and physics forces do not, yet the collider still takes
	/// part in contacts as a moving body.
	/// </summary>
	static void Body(GameObject o) => o.AddComponent<Rigidbody2D>().isKinematic = true;

	/// <summary>
	/// Copies only the direct children, in transform order, into a new array; grandchildren are
	/// left out, and later changes to the hierarchy do not change the array.
	/// </summary>
	static GameObject[] Children(Transform t)
	{
		var list = new System.Collections.Generic.List<GameObject>();
		foreach (Transform c in t) list.Add(c.gameObject);
		return list.ToArray();
	}

	/// <summary>
	/// The orthographic size of 3.2 is half the visible height, which gives the y range of -3.2 to
	/// 3.2; the progress bar is a child of the SaveManager and is handed to it as a transform.
	/// </summary>
	static void BuildLoading()
	{
		Camera cam = Obj("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
		cam.tag = "MainCamera";
		cam.orthographicSize = 3.2f;
		GameObject save = Obj("SaveManager");
		GameObject bar = Obj("ProgressBar", save.transform, -2.5f, -2f);
		Sprite(bar);
		save.AddComponent<SaveManager>().ProgressBar = bar.transform;
	}

	static void BuildGame()
	{
		// Magnet colliders ignore all 32 layers, themselves included, and near-miss colliders
		// ignore every layer except the enemy layer, so contacts between layers 11 and 10 are the
		// only ones the ring can report.
		for (int layer = 0; layer < 32; layer++)
		{
			Physics2D.IgnoreLayerCollision(MagnetLayer, layer);
			if (layer != EnemyLayer) Physics2D.IgnoreLayerCollision(NearMissLayer, layer);
		}

		GameObject camObj = Obj("Main Camera", null, 0, 0, -10);
		camObj.tag = "MainCamera";
		camObj.AddComponent<Camera>().orthographicSize = 3.2f;
		CameraShake shake = camObj.AddComponent<CameraShake>();
		// startPos matches the camera's own position of (0, 0, -10), the point the shake script is
		// given as its rest position.
		shake.ShakeTime = 0.5f; shake.ShakeAmount = 0.3f; shake.startPos = new Vector3(0, 0, -10);

		Obj("GameLoader").AddComponent<GameLoader>();
		GameManager gm = Obj("GameManager").AddComponent<GameManager>();
		UpgradeManager um = Obj("UpgradeManager").AddComponent<UpgradeManager>();
		MissionManager mm = Obj("MissionManager").AddComponent<MissionManager>();
		SoundManager sm = BuildSound();
		GameObject area = Obj("GameArea");

		// The splash: the studio logo, the game's logo and the flashing tap to start.
		GameObject elements = Obj("GameElements", null, 0, 0, 0, false);
		// The studio logo sits at z -2, in front of the game logo at -1.
		PeltenorLogo studio = Obj("PeltenorLogo", null, 0, 0, -2).AddComponent<PeltenorLogo>();
		studio.NormalSpr = Sprite(Obj("PeltenorNormal", studio.transform));
		studio.NeonSpr = Sprite(Obj("PeltenorNeon", studio.transform));
		studio.NormalColor = Color.white; studio.AlphaColor = new Color(1, 1, 1, 0);
		// The neon sprite starts fully transparent, so only the normal sprite is visible at first.
		studio.NeonSpr.color = studio.AlphaColor;
		studio.NormalStayTime = 1.5f; studio.AnimateTime = 1; studio.NeonStayTime = 1.5f;
		studio.GameElements = elements;
		Logo logo = Obj("Logo", null, 0, 0, -1).AddComponent<Logo>();
		// Part0 sits at local (0, 5, 0) under a parent at z -1, so its world position equals
		// Start0; y 5 is above the top edge of 3.2, and End0 brings it down to y 1.8, inside the
		// view.
		logo.Part0 = Obj("LogoTitle", logo.transform, 0, 5).transform;
		Sprite(logo.Part0.gameObject);
		logo.AnimateTime = 1; logo.Start0 = new Vector3(0, 5, -1); logo.End0 = new Vector3(0, 1.8f, -1);
		GameObject tapToStart = Obj("TapToStart", null, 0, -1.5f, -1, false);
		Flashing flash = tapToStart.AddComponent<Flashing>();
		// GameStart separates this flashing text from the shield's Flashing, which is built with
		// GameStart false.
		flash.flashTime = 0.5f; flash.Spr = Sprite(tapToStart); flash.GameStart = true;
		tapToStart.AddComponent<TextMesh>().text = "tap to start";

		// Scenery: two background layers, two star groups, the planets and the achievement lines.
		GameObject bg0 = Obj("Background_0", elements.transform, 0, 0, 5);
		bg0.AddComponent<MoveBackground>().BackgroundIndex = 0;
		Sprite(bg0);
		GameObject bg3 = Obj("Background_3", elements.transform, 0, 0, 3.5f);
		bg3.AddComponent<MoveBackground>().BackgroundIndex = 3;
		Sprite(bg3);
		// Two groups of ten stars each; only group 1 has NextScreenStars set.
		for (int g = 0; g < 2; g++)
		{
			StarGroup stars = Obj("StarGroup_" + g, elements.transform).AddComponent<StarGroup>();
			stars.NextScreenStars = g == 1; stars.BaseSpeed = 1;
			for (int i = 0; i < 10; i++)
			{
				GameObject star = Obj("Star", stars.transform);
				Sprite(star);
				StarScript s = star.AddComponent<StarScript>();
				s.MinY = -3.2f; s.MaxY = 3.2f; s.MinScale = 0.02f; s.MaxScale = 0.06f;
				s.Cols = new[] { Color.white, new Color(0.7f, 0.8f, 1) };
			}
		}
		GameObject planets = Obj("PlanetGroup", area.transform);
		for (int i = 0; i < 3; i++)
		{
			// The planets start inactive at z 4.5, between the two background layers, and are
			// handed to GameManager through their group at the end of BuildGame.
			GameObject planet = Obj("Planet_" + i, planets.transform, 0, 0, 4.5f, false);
			Sprite(planet);
			planet.AddComponent<MoveBackground>().BackgroundIndex = 5;
			planet.AddComponent<BackgroundDisable>().isPlanet = true;
			planet.AddComponent<RotatingObject>().rotationAmount = 10;
		}
		GameObject lines = Obj("AchievementLines", area.transform, 0, 0, 1);
		lines.AddComponent<AchievementLines>();
		lines.AddComponent<MoveBackground>().BackgroundIndex = 5;
		// The labels sit at x 25 and 50 relative to the group, far to the right of the view's edge
		// at 4.8.
		Text("Line_500", lines.transform, 25, 0, "500");
		Text("Line_1000", lines.transform, 50, 0, "1000");

		// The head-up display.
		GameObject healthBar = Obj("HealthBar", null, -3.5f, 2.9f, -1, false);
		Sprite(healthBar);
		GameObject weaponBar = Obj("WeaponBar", null, -3.5f, 2.6f, -1, false);
		Sprite(weaponBar);
		TextMesh coinsText = Text("CoinsText", null, 3.6f, 2.9f, "0", false);
		GameObject pauseButton = Button("PauseButton", null, 4.3f, 2.3f, false);

		// Shared pools: explosions, coins, drops and their texts.
		GameObject[] explosions = Pool("Explosions", area.transform, 8, o => Explosion(o, 0));
		GameObject[] coins = Pool("Coins", area.transform, 40, o =>
		{
			Sprite(o);
			Coin c = o.AddComponent<Coin>();
			// The masks come from the layer constants: 1 << 8 is 256 for the player and 1 << 9 is
			// 512 for the magnet.
			c.PlayerLayer = 1 << PlayerLayer; c.MagnetLayer = 1 << MagnetLayer; c.MaxCoinDistance = 0.5f; c.CoinAnimateTime = 0.3f;
		});
		GameObject texts = Obj("PickupTexts", area.transform, 0, 0, -1);
		// Four pickup texts form one group that every drop is given as its TextGroup.
		for (int i = 0; i < 4; i++)
		{
			TextMesh t = Text("PickupText", texts.transform, 0, 0, "", false);
			PickupText p = t.gameObject.AddComponent<PickupText>();
			p.TheText = t; p.StartColor = Color.white; p.EndColor = new Color(1, 1, 1, 0); p.AnimateTime = 1; p.MoveAmount = 1;
		}
		GameObject drops = Obj("Drops", area.transform);
		// i runs from 1 to 13: 1 to 9 take weapon names and weaponNr i, and 10 to 13 index the
		// four extra kinds with i - 10, so for example i 11 becomes "Shield" with type Shield and
		// weaponNr 0.
		for (int i = 1; i < 14; i++)
		{
			string name = i < 10 ? WeaponNames[i] : new[] { "Health Pack", "Shield", "Slow Motion", "Atom Bomb" }[i - 10];
			GameObject d = Obj(name, drops.transform, 0, 0, 0, false);
			Sprite(d);
			PickUp p = d.AddComponent<PickUp>();
			p.PlayerLayer = 1 << PlayerLayer; p.MagnetLayer = 1 << MagnetLayer; p.TextGroup = texts.transform; p.weaponNr = i < 10 ? i : 0;
			p.Type = i < 10 ? PickUp.PickUpType.Weapon : new[] { PickUp.PickUpType.Health, PickUp.PickUpType.Shield, PickUp.PickUpType.SlowMotion, PickUp.PickUpType.AtomBomb }[i - 10];
		}
		// Taken in creation order, so index 0 is weapon 1 and index 12 is the atom bomb; enemies
		// and the boss receive this array as their possible drops.
		GameObject[] dropList = Children(drops.transform);

		Player player = BuildPlayer(area.transform, healthBar, weaponBar);
		GameObject enemyShots = Obj("EnemyShots", area.transform);
		GameObject enemies = Obj("Enemies", area.transform);
		// Four types with six enemies each gives 24 inactive enemies, and all of them share the
		// explosion, coin and drop pools.
		var pools = new GameObject[4][];
		for (int type = 0; type < 4; type++)
		{
			pools[type] = new GameObject[6];
			for (int i = 0; i < 6; i++) pools[type][i] = BuildEnemy(type, enemies.transform, enemyShots.transform, explosions, coins, dropList);
		}
		GameObject boss = BuildBoss(area.transform, enemyShots.transform, explosions, coins, dropList);

		// Near miss: a ring around the ship that meets only enemies, and its indicators.
		GameObject nearMissObj = Obj("NearMiss");
		Collider<CircleCollider2D>(nearMissObj, NearMissLayer).radius = 0.8f;
		NearMiss nearMiss = nearMissObj.AddComponent<NearMiss>();
		nearMiss.EnemyLayers = 1 << EnemyLayer;
		nearMiss.IndicatorGroup = Obj("NearMissIndicators", area.transform, 0, 0, -1).transform;
		// Three indicators, each combining a timed disable with a target animation on the same
		// sprite.
		for (int i = 0; i < 3; i++)
		{
			GameObject ind = Obj("NearMissIndicator", nearMiss.IndicatorGroup, 0, 0, 0, false);
			ind.AddComponent<IndicatorDisable>().StayTime = 0.6f;
			TargetIndicator target = ind.AddComponent<TargetIndicator>();
			target.TargetTime = 0.1f; target.ShowTime = 3; target.Spr = Sprite(ind);
		}

		// The menus, in front of the play area; each slides between startPos (below) and endPos.
		Vector3 below = new Vector3(0, -7, -1), shown = new Vector3(0, 0, -1);
		GameObject mainMenuObj = Obj("MainMenu", null, below.x, below.y, below.z, false);
		GameObject upgradeObj = Obj("UpgradeMenu", null, below.x, below.y, below.z, false);
		GameObject weaponsObj = Obj("BuyWeaponsMenu", null, below.x, below.y, below.z, false);
		GameObject shopObj = Obj("ShopMenu", null, below.x, below.y, below.z, false);

		MainMenu main = mainMenuObj.AddComponent<MainMenu>();
		main.Travelled = Text("Travelled", main.transform, -3, 2.5f);
		main.Best = Text("Best", main.transform, 0, 2.5f);
		main.MoneyText = Text("MainMoney", main.transform, 3, 2.5f);
		main.MissionTexts = new[] { Text("MainMission_0", main.transform, 0, 1.2f), Text("MainMission_1", main.transform, 0, 0.6f), Text("MainMission_2", main.transform, 0, 0) };
		// The main menu links forward to the upgrade menu, and the upgrade menu gets
		// main.transform back through MenuTransform.
		main.UpgradeMenu = upgradeObj; main.startPos = below; main.endPos = shown; main.AnimateTime = 0.5f;
		Button("StartGame", main.transform, 0, -1.2f);
		Button("UpgradeShop", main.transform, -2.5f, -2.2f);
		Button("ExitGame", main.transform, 2.5f, -2.2f);

		UpgradeMenu upgrades = upgradeObj.AddComponent<UpgradeMenu>();
		upgrades.BuyWeaponsMenu = weaponsObj; upgrades.Shop = shopObj; upgrades.MenuTransform = main.transform;
		upgrades.HealthText = Text("HealthLevel", upgrades.transform, -2, 1.5f);
		upgrades.HealthCostText = Text("HealthCost", upgrades.transform, -2, 1);
		upgrades.DamageText = Text("DamageLevel", upgrades.transform, 2, 1.5f);
		upgrades.DamageCostText = Text("DamageCost", upgrades.transform, 2, 1);
		upgrades.MoneyText = Text("UpgradeMoney", upgrades.transform, 0, 2.6f);
		upgrades.AnimateTime = 0.5f; upgrades.startPos = below; upgrades.endPos = shown;
		Button("Health", upgrades.transform, -2, 0.3f);
		Button("Damage", upgrades.transform, 2, 0.3f);
		Button("BuyWeaponsButton", upgrades.transform, -2, -1.5f);
		Button("ShopButton", upgrades.transform, 2, -1.5f);
		Button("CloseButton", upgrades.transform, 4, 2.6f);

		BuyWeaponsMenu weapons = weaponsObj.AddComponent<BuyWeaponsMenu>();
		// The message starts inactive and is handed to the buy menu as a GameObject.
		weapons.UpgradeFirstMessage = Text("UpgradeFirst", weapons.transform, 0, -2, "buy weapons 0-8 first", false).gameObject;
		weapons.UpgradeFirstMessage.AddComponent<UpgradeFirst>();
		weapons.Shop = shopObj; weapons.startPos = below; weapons.endPos = shown; weapons.AnimateTime = 0.5f;
		weapons.UpgradeTransform = upgrades.transform;
		weapons.MoneyText = Text("WeaponsMoney", weapons.transform, 0, 2.6f);
		weapons.OffSprites = Blanks(10); weapons.OnSprites = Blanks(10); weapons.LockedSprite = Blank();
		weapons.Sprs = new SpriteRenderer[10];
		for (int i = 0; i < 10; i++)
		{
			// Slot i goes to column i % 5 at x = -3.2 + 1.6 * column, giving -3.2, -1.6, 0, 1.6
			// and 3.2, with slots 0 to 4 at y 1 and slots 5 to 9 at y -0.5; for example slot 7
			// lands at (0, -0.5). Each slot is named by its digit.
			GameObject slot = Button(i.ToString(), weapons.transform, -3.2f + 1.6f * (i % 5), i < 5 ? 1 : -0.5f);
			slot.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
			// The label price comes from WeaponCost, the same function that fills um.WeaponCosts,
			// so the shown price equals the charged cost; slot 4 reads "Laser 20000".
			slot.AddComponent<TextMesh>().text = WeaponNames[i] + " " + WeaponCost(i);
			weapons.Sprs[i] = slot.GetComponent<SpriteRenderer>();
		}
		// z 0.1 puts the selection marker just behind the slot sprites at z 0.
		weapons.SelectedWeaponTransform = Obj("SelectedWeapon", weapons.transform, 0, 0, 0.1f).transform;
		Sprite(weapons.SelectedWeaponTransform.gameObject);
		Button("CloseButton", weapons.transform, 4, 2.6f);

		// The store object also carries the listener and manager components beside IABUIManager.
		IABUIManager store = Obj("IABUIManager").AddComponent<IABUIManager>();
		store.gameObject.AddComponent<GoogleIABEventListener>();
		store.gameObject.AddComponent<GoogleIABManager>();
		ShopMenu shop = shopObj.AddComponent<ShopMenu>();
		shop.ShopError = Obj("ShopError", shop.transform, 0, -1.5f, 0, false);
		shop.ErrorText = shop.ShopError.AddComponent<TextMesh>();
		shop.ThankYou = Text("ThankYou", shop.transform, 0, -2.3f, "thank you!", false).gameObject;
		shop.startPos = below; shop.endPos = shown; shop.AnimateTime = 0.5f; shop.StoreScript = store;
		shop.MoneyText = Text("ShopMoney", shop.transform, 0, 2.6f);
		for (int i = 0; i < 4; i++)
			Button("BuyTier" + i, shop.transform, -3 + 2 * i, 0).AddComponent<TextMesh>().text = new[] { "50000", "200000", "500000", "1000000" }[i];
		Button("CloseButton", shop.transform, 4, 2.6f);
		store.key = "billing-public-key";
		// Each SKU lines up by index with the tier button of the same number.
		store.skus = new[] { "coins_tier0", "coins_tier1", "coins_tier2", "coins_tier3" };
		store.TheShop = shop; store.ShopError = shop.ShopError; store.ShopText = shop.ErrorText; store.ThankYou = shop.ThankYou;

		// Upgrade prices and steps, with the same UI and shop objects the menus were built with.
		um.HealthIncrease = 0.2f; um.DamageIncrease = 0.2f; um.UpgradeCost = 500; um.UpgradeBaseCost = 1000;
		um.UpgradeScript = upgrades; um.WeaponScript = weapons; um.Shop = shopObj;
		um.WeaponCosts = new int[10];
		for (int i = 0; i < 10; i++) um.WeaponCosts[i] = WeaponCost(i);
		// One entry per weapon, all starting at zero.
		um.Weapons = new int[10];

		// End of a run: the mission menu, the end screen and the mission popup.
		GameObject endObj = Obj("EndGame", null, 0, 0, -1, false);
		EndGame end = endObj.AddComponent<EndGame>();
		end.DistanceText = Text("EndDistance", end.transform, 0, 1.5f);
		end.KillsText = Text("EndKills", end.transform, 0, 0.8f);
		end.CoinsText = Text("EndCoins", end.transform, 0, 0.1f);
		end.TotalText = Text("EndTotal", end.transform, 0, -0.6f);
		end.OkButton = Button("EndGameOk", end.transform, 0, -1.8f, false);
		end.MenuMain = mainMenuObj; end.AnimateTime = 0.5f; end.NumbersPerSecond = 100;

		GameObject missionMenuObj = Obj("MissionMenu", null, 0, 0, -1);
		MissionMenu missionMenu = missionMenuObj.AddComponent<MissionMenu>();
		missionMenu.MissionTexts = new TextMesh[3];
		missionMenu.MissionItems = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// The three lines step down by 0.8 from y 1.2, giving 1.2, 0.4 and -0.4; each text's
			// own transform also serves as its animated item.
			missionMenu.MissionTexts[i] = Text("MissionMenuText_" + i, missionMenu.transform, 0, 1.2f - 0.8f * i);
			missionMenu.MissionItems[i] = missionMenu.MissionTexts[i].transform;
		}
		missionMenu.NormalColor = Color.white; missionMenu.CompletedColor = new Color(0, 1, 0);
		missionMenu.StayTime = 0.5f; missionMenu.AnimateTime = 0.3f; missionMenu.MenuAnimateTime = 0.5f;
		missionMenu.RightAmount = 10; missionMenu.LeftAmount = 10;
		missionMenu.OkButton = Button("OkButton", missionMenu.transform, 0, -1.6f, false);
		// GamePos and MenuPos are both the shown position used by the other menus.
		missionMenu.EndGameObject = endObj; missionMenu.GamePos = shown; missionMenu.MenuPos = shown;

		// The popup waits at y 4.5, above the visible top of 3.2, slides to y 2.4 and stays there
		// for StayTime; z -3 puts it in front of the menus.
		MissionPopup popup = Obj("MissionPopup", null, 0, 4.5f, -3).AddComponent<MissionPopup>();
		popup.Spr = Sprite(popup.gameObject);
		popup.SubObjects = Obj("MissionPopupTexts", popup.transform);
		popup.Txt = Text("MissionPopupText", popup.SubObjects.transform, 0, 0);
		popup.MoneyText = Text("MissionPopupReward", popup.SubObjects.transform, 0, -0.4f);
		popup.StartPos = new Vector3(0, 4.5f, -3); popup.EndPos = new Vector3(0, 2.4f, -3); popup.AnimateTime = 0.4f; popup.StayTime = 2;

		// The MissionManager needs its types and current slots before the game runs; see
		// BuildMissions.
		BuildMissions(mm);

		// Pause: the script watches the pause button; the panel holds the buttons and the missions.
		PauseMenu pause = Obj("PauseMenu").AddComponent<PauseMenu>();
		// The panel starts inactive and holds the buttons and mission texts; the script object
		// itself stays active so it can watch the pause button.
		pause.PauseMenuObject = Obj("PausePanel", null, 0, 0, -2, false);
		pause.MainMenuObject = mainMenuObj; pause.PauseButton = pauseButton;
		Button("Resume", pause.PauseMenuObject.transform, 0, -0.8f);
		Button("Retry", pause.PauseMenuObject.transform, -2.5f, -0.8f);
		Button("ExitGame", pause.PauseMenuObject.transform, 2.5f, -0.8f);
		pause.MusicSpr = Button("MusicButton", pause.PauseMenuObject.transform, -1, -2).GetComponent<SpriteRenderer>();
		pause.FxSpr = Button("FxButton", pause.PauseMenuObject.transform, 1, -2).GetComponent<SpriteRenderer>();
		// Separate on and off sprites for music and effects, to be shown on the two toggle
		// buttons.
		pause.MusicOn = Blank(); pause.MusicOff = Blank(); pause.FxOn = Blank(); pause.FxOff = Blank();
		PauseMissions pauseMissions = Obj("PauseMissions", pause.PauseMenuObject.transform).AddComponent<PauseMissions>();
		pauseMissions.NormalColor = Color.white; pauseMissions.CompletedColor = new Color(0, 1, 0);
		// Three mission lines at y 2, 1.4 and 0.8 within the panel.
		pauseMissions.MissionTexts = new[] { Text("PauseMission_0", pauseMissions.transform, 0, 2), Text("PauseMission_1", pauseMissions.transform, 0, 1.4f), Text("PauseMission_2", pauseMissions.transform, 0, 0.8f) };

		// The rate prompt: RateMenu closes its parent, the RateManager's object.
		RateManager rate = Obj("RateManager", null, 0, 0, -4).AddComponent<RateManager>();
		rate.rateInterval = 5;
		rate.RateMenu = Text("RateMenu", rate.transform, 0, 0.5f, "enjoying the game? rate it!", false).gameObject;
		rate.RateMenu.AddComponent<RateMenu>().webAddress = "market://details?id=com.example.spaceshooter";
		Button("YesButton", rate.RateMenu.transform, -1.5f, -1);
		Button("NoButton", rate.RateMenu.transform, 1.5f, -1);

		AdManager ads = Obj("AdManager").AddComponent<AdManager>();
		ads.AdId = "ca-app-pub-0000000000000000/0000000000";

		// GameManager is filled last because almost every field names an object built above;
		// moving this block earlier would hand it objects that do not exist yet.
		gm.SlowingTime = 0.5f; gm.SlowTime = 3; gm.SlowTimeScale = 0.5f;
		gm.CoinsText = coinsText;
		// Each Enemy_n field receives the six-object pool for type n, and the boss is wrapped in a
		// one-element array.
		gm.Enemy_0 = pools[0]; gm.Enemy_1 = pools[1]; gm.Enemy_2 = pools[2]; gm.Enemy_3 = pools[3]; gm.EnemyBoss = new[] { boss };
		// The minimum rates sum to 100, as 70 + 30 + 0 + 0, and the maximum rates also sum to 100,
		// as 4 times 25.
		gm.MinEnemy_0SpawnRate = 70; gm.MinEnemy_1SpawnRate = 30; gm.MinEnemy_2SpawnRate = 0; gm.MinEnemy_3SpawnRate = 0;
		gm.MaxEnemy_0SpawnRate = 25; gm.MaxEnemy_1SpawnRate = 25; gm.MaxEnemy_2SpawnRate = 25; gm.MaxEnemy_3SpawnRate = 25;
		gm.MinEnemySpawnDistance = 100; gm.MaxEnemySpawnDistance = 2000; gm.EnemySpawnDistance = 3;
		gm.GameArea = area.transform;
		// Distances, speeds and health modifiers are given in matching triples: 0, 1000 and 3000;
		// 2, 3 and 4; 1, 2 and 3.
		gm.MinDistance = 0; gm.MaxDistance = 1000; gm.MaxDistance2 = 3000;
		gm.MinSpeed = 2; gm.MaxSpeed = 3; gm.MaxSpeed2 = 4;
		gm.MinHealthMod = 1; gm.MaxHealthMod = 2; gm.MaxHealthMod2 = 3;
		gm.BackgroundSpeed_0 = 0.1f; gm.BackgroundSpeed_3 = 0.3f; gm.Background_0 = bg0; gm.Background_3 = bg3;
		gm.LogoObject = logo.gameObject; gm.PauseButton = pauseButton;
		gm.EndGameObject = endObj; gm.MissionMenuObject = missionMenuObj;
		gm.PlanetGroup = planets.transform; gm.AchievementGroup = lines.transform; gm.AchievementPos = new Vector3(0, 0, 1);
		// The planet spawn point at x 7 lies right of the visible edge of 4.8, at the planets' own
		// z of 4.5.
		gm.PlanetMinDistance = 8; gm.PlanetMaxDistance = 15; gm.PlanetSpawnPos = new Vector3(7, 0, 4.5f);
		gm.minPlanetScale = 0.5f; gm.maxPlanetScale = 1.5f; gm.MinY = -2; gm.MaxY = 2;
		gm.HealthBar = healthBar; gm.WeaponBar = weaponBar;
		gm.GameStartObject = tapToStart; gm.PeltenorGroup = studio.gameObject;
	}

	/// <summary>
	/// Weapon 0 is free and each other weapon costs its number times 5000, so weapon 9 costs 45000.
	/// </summary>
	static int WeaponCost(int weapon) => weapon == 0 ? 0 : weapon * 5000;

	/// <summary>
	/// Every member is created inactive as name_i under a group named name and then passed to make;
	/// the returned array comes from the group's children, so it is in creation order. Callers that
	/// need the group itself take [0].transform.parent, which requires a count of at least 1.
	/// </summary>
	static GameObject[] Pool(string name, Transform parent, int count, Action<GameObject> make)
	{
		GameObject group = Obj(name, parent);
		for (int i = 0; i < count; i++) make(Obj(name + "_" + i, group.transform, 0, 0, 0, false));
		return Children(group.transform);
	}

	/// <summary>
	/// parts is the number of debris children, each with a dynamic Rigidbody2D; the shared pool
	/// uses 0 and the player's own explosions use 2.
	/// </summary>
	static void Explosion(GameObject o, int parts)
	{
		Explosion e = o.AddComponent<Explosion>();
		e.Spr = Sprite(o);
		e.Sprites = Blanks(3); e.timeStep = 0.05f; e.DisableTime = 0.3f; e.minDist = 0.2f;
		e.Colors = new[] { Color.white, new Color(1, 0.6f, 0.2f) };
		e.Parts = new Transform[parts];
		e.PartRigi = new Rigidbody2D[parts];
		for (int i = 0; i < parts; i++)
		{
			GameObject part = Obj("Debris", o.transform);
			Sprite(part);
			e.Parts[i] = part.transform;
			e.PartRigi[i] = part.AddComponent<Rigidbody2D>();
		}
	}

	/// <summary>
	/// Fifteen sound types with three pooled sources each; SoundTypes[type] stores the pool's group
	/// transform, reached through the first member's parent.
	/// </summary>
	static SoundManager BuildSound()
	{
		SoundManager sm = Obj("SoundManager").AddComponent<SoundManager>();
		sm.SoundTypes = new Transform[15];
		for (int type = 0; type < 15; type++)
			sm.SoundTypes[type] = Pool("Sounds_" + type, sm.transform, 3, o =>
			{
				Sound(o, 0.3f);
				o.AddComponent<SoundPitch>();
			})[0].transform.parent;
		sm.LaserBeam = Sound(Obj("LaserBeamSound", sm.transform), 1, true);
		sm.NearMissSound = Sound(Obj("NearMissSound", sm.transform), 0.5f);
		GameObject music = Obj("Music", sm.transform);
		sm.TheMusic = Sound(music, 120, true);
		// Only the music's pitch component has Music set.
		music.AddComponent<SoundPitch>().Music = true;
		sm.PickUpSound = Sound(Obj("PickUpSound", sm.transform), 0.3f);
		sm.Gatling = Sound(Obj("GatlingSound", sm.transform), 1, true);
		sm.ButtonSound = Sound(Obj("ButtonSound", sm.transform), 0.2f);
		return sm;
	}

	static Player BuildPlayer(Transform area, GameObject healthBar, GameObject weaponBar)
	{
		// The player is created at the scene root at (-3, 0), the same point as startPos below.
		GameObject o = Obj("Player", null, -3, 0);
		Collider<BoxCollider2D>(o, PlayerLayer, "Player").size = new Vector2(0.6f, 0.4f);
		Body(o);
		Player p = o.AddComponent<Player>();
		p.Spr = Sprite(o);
		p.ShieldTime = 5; p.MagnetSpeed = 4; p.BaseHealth = 100; p.Health = 100; p.HealthPickupIncrease = 30;
		p.startPos = new Vector3(-3, 0, 0); p.AnimateTime = 0.3f; p.StartColor = new Color(1, 0, 0); p.EndColor = Color.white;
		p.OptimumHeight = 2.5f; p.HealthBar = healthBar.transform; p.WeaponBar = weaponBar.transform;
		p.WeaponSpr = Sprite(Obj("WeaponIcon", weaponBar.transform, -0.8f, 0));
		p.WeaponSprites = Blanks(10);
		// The shield's Flashing and EnableSprite share one renderer, so both scripts act on the
		// same sprite.
		p.ShieldObject = Obj("Shield", o.transform);
		Flashing shieldFlash = p.ShieldObject.AddComponent<Flashing>();
		shieldFlash.flashTime = 0.1f; shieldFlash.Spr = Sprite(p.ShieldObject); shieldFlash.GameStart = false;
		p.ShieldObject.AddComponent<EnableSprite>().Spr = shieldFlash.Spr;
		GameObject magnet = Obj("Magnet", o.transform);
		// The magnet ring uses the magnet layer, which the layer loop in BuildGame makes ignore
		// every contact; the coin and drop masks refer to that layer.
		Collider<CircleCollider2D>(magnet, MagnetLayer).radius = 1.5f;
		p.Explosions = Pool("PlayerExplosions", area, 2, e => Explosion(e, 2));

		GameObject shots = Obj("PlayerShots", area);
		p.Weapons = new GameObject[10];
		// One child per weapon number 0 to 9, each starting disabled; 4, 6, 8 and 9 are flagged as
		// lasers, 4, 8 and 9 get a beam, and only 4 and 8 get a looping sound.
		for (int n = 0; n < 10; n++)
		{
			GameObject w = Obj("Weapon" + n, o.transform);
			Weapon weapon = w.AddComponent<Weapon>();
			weapon.WeaponNumber = n; weapon.disabled = true;
			weapon.Laser = n == 4 || n == 6 || n == 8 || n == 9;
			p.Weapons[n] = w;
			if (n == 4 || n == 8 || n == 9) weapon.Beam = PlayerBeam(n, w.transform);
			if (n == 4 || n == 8) Sound(w, 1, true);
			// Every weapon gets a value: 5 for weapon 4, 6 for weapon 8 and 8 for all others.
			weapon.MaxLaserTime = n == 4 ? 5 : n == 8 ? 6 : 8;
			weapon.MaxBulletCount = new[] { 100000, 150, 40, 20, 0, 15, 200, 100, 0, 0 }[n];
			// Rows are the vertical offsets of the bullet streams: two rows for weapons 1, 6 and
			// 9, none for the beam-only weapons 4 and 8, and one centred row for the rest. The
			// per-row arrays below are sized by rows.Length, so weapons 4 and 8 get empty arrays.
			float[] rows = n == 1 ? new[] { 0.15f, -0.15f } : n == 6 ? new[] { 0.08f, -0.08f } : n == 9 ? new[] { 0.3f, -0.3f } : n == 4 || n == 8 ? new float[0] : new[] { 0f };
			float time = new[] { 0.2f, 0.2f, 0.3f, 0.5f, 0, 0.7f, 0.08f, 0.1f, 0, 0.25f }[n];
			weapon.Bullets = new GameObject[rows.Length];
			weapon.shootingTime = new float[rows.Length];
			weapon.shootingCounter = new float[rows.Length];
			weapon.AudioIndex = new int[rows.Length];
			for (int r = 0; r < rows.Length; r++)
			{
				weapon.shootingTime[r] = time;
				weapon.AudioIndex[r] = n;
				float y = rows[r];
				weapon.Bullets[r] = Obj("Weapon" + n + "Shots_" + r, shots.transform);
				// Ten projectiles per row: weapons 2, 3 and 5 get groups instead of single shots,
				// and only plain shots use the row's y. Each missile holder gets its own pair of
				// explosions through Booms, so weapon 3 makes 20 explosion objects in total.
				for (int i = 0; i < 10; i++)
				{
					if (n == 2) SpreadGroup(weapon.Bullets[r].transform);
					else if (n == 3) MissileHolder(weapon.Bullets[r].transform, false, null, 1.5f, Booms(shots.transform));
					else if (n == 5) BombGroup(weapon.Bullets[r].transform, false, null);
					else Shot(weapon.Bullets[r].transform, n, false, null, new Vector3(0.4f, y, 0), 0, n == 7);
				}
			}
		}
		return p;
	}

	static GameObject PlayerBeam(int n, Transform weapon)
	{
		// The beam starts inactive under its weapon, and the ray is centred at x 4.5 with a width
		// of 9, so it covers x 0 to 9 ahead of the weapon.
		GameObject beam = Obj("Weapon" + n + "Beam", weapon, 0, 0, 0, false);
		GameObject ray = Obj("Weapon" + n + "Ray", beam.transform, 4.5f, 0);
		Sprite(ray);
		ray.AddComponent<BoxCollider2D>().size = new Vector2(9, n == 4 ? 0.2f : 0.4f);
		// Weapon 4 gets a thinner ray with LaserBeam and damage 200; weapons 8 and 9 get a
		// 0.4-thick Beam with damage 10 and their own weapon id.
		if (n == 4) ray.AddComponent<LaserBeam>().Damage = 200;
		else
		{
			Beam b = ray.AddComponent<Beam>();
			b.Damage = 10; b.WeaponId = n;
		}
		return beam;
	}

	static Bullet Shot(Transform pool, int weaponId, bool enemyShot, GameObject enemy, Vector3 offset, float rotation, bool random)
	{
		GameObject o = Obj("Bullet", pool, 0, 0, 0, false);
		Sprite(o);
		o.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.08f);
		Bullet b = o.AddComponent<Bullet>();
		// The sign of Speed sets the direction: enemy shots move at -4, towards the left, and
		// player shots at 8; damage is 10 for enemy shots and 1 for player shots.
		b.Speed = enemyShot ? -4 : 8; b.Rotation = rotation; b.WeaponId = weaponId; b.EnemyBullet = enemyShot; b.Enemy = enemy;
		b.Damage = enemyShot ? 10 : 1; b.PlayerPos = offset;
		// The rotation range of -20 to 20 is set on every shot but only matters where
		// RandomRotation is true, which for the player means weapon 7.
		b.RandomRotation = random; b.minRotation = -20; b.maxRotation = 20;
		return b;
	}

	static void SpreadGroup(Transform pool)
	{
		GameObject group = Obj("BulletGroup", pool, 0, 0, 0, false);
		group.AddComponent<BulletGroup>();
		// Three shots at -15, 0 and 15 degrees, all from the same offset, under one group.
		foreach (float angle in new[] { -15f, 0, 15f }) Shot(group.transform, 2, false, null, new Vector3(0.4f, 0, 0), angle, false);
	}

	/// <summary>
	/// Two explosions with no debris, returned as their group transform.
	/// </summary>
	static Transform Booms(Transform parent) => Pool("MissileExplosions", parent, 2, e => Explosion(e, 0))[0].transform.parent;

	static void MissileHolder(Transform pool, bool enemyShot, Transform enemy, float speed, Transform explosions)
	{
		GameObject holder = Obj("MissileGroup", pool, 0, 0, 0, false);
		holder.AddComponent<BulletGroup>();
		GameObject o = Obj("Missile", holder.transform);
		Sprite(o);
		o.AddComponent<CircleCollider2D>().radius = 0.12f;
		o.AddComponent<Rigidbody2D>();
		Missile m = o.AddComponent<Missile>();
		m.EnemyBullet = enemyShot; m.TheEnemy = enemy; m.DropTime = 0.2f; m.CheckTargetTime = 0.5f;
		m.Rocket = Obj("Rocket", o.transform, -0.15f, 0, 0, false);
		Sprite(m.Rocket);
		// Enemy missiles are stronger and launch from their owner's left side at x -0.4; player
		// missiles launch at x 0.2. Both start 0.2 below their owner.
		m.Damage = enemyShot ? 15 : 3; m.Speed = speed; m.PlayerPos = new Vector3(enemyShot ? -0.4f : 0.2f, -0.2f, 0);
		m.rotationAmount = 120; m.Homing = true; m.TimeLimit = 4; m.WeaponId = 3;
		m.ExplosionGroup = explosions;
	}

	/// <summary>
	/// The bomb and its three explosion objects are siblings under one group, and each explosion
	/// gets the bomb's transform as BombObject.
	/// </summary>
	static void BombGroup(Transform pool, bool enemyShot, GameObject enemy)
	{
		GameObject group = Obj("BombGroup", pool, 0, 0, 0, false);
		group.AddComponent<BombGroup>();
		GameObject o = Obj("Bomb", group.transform);
		o.AddComponent<CircleCollider2D>().radius = 0.15f;
		Bomb b = o.AddComponent<Bomb>();
		b.Spr = Sprite(o);
		b.Speed = enemyShot ? -1.5f : 2; b.WeaponId = 5; b.EnemyBullet = enemyShot; b.Enemy = enemy; b.Damage = enemyShot ? 10 : 3;
		b.PlayerPos = new Vector3(0.3f, -0.2f, 0); b.RandomRotation = true; b.minRotation = -10; b.maxRotation = 10; b.ExplosionTime = 0.1f;
		b.ExplosionObjects = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject e = Obj("BombExplosion", group.transform, 0, 0, 0, false);
			Sprite(e);
			e.AddComponent<CircleCollider2D>().radius = 0.5f;
			BombExplosion x = e.AddComponent<BombExplosion>();
			x.MinSize = 0.5f; x.MaxSize = 1; x.MaxDistance = 0.3f; x.StayTime = 0.3f; x.BombObject = o.transform;
			// Explosion damage is 20 for enemy bombs and 10 for player bombs, larger than the
			// bomb's direct hit in both cases.
			x.EnemyBullet = enemyShot; x.Damage = enemyShot ? 20 : 10;
			b.ExplosionObjects[i] = e;
		}
	}

	/// <summary>Enemy types: 0 bobs and fires bullets, 1 homes and fires homing missiles, 2 bobs and fires a beam, 3 homes and drops bombs.</summary>
	static GameObject BuildEnemy(int type, Transform parent, Transform shots, GameObject[] explosions, GameObject[] coins, GameObject[] drops)
	{
		GameObject o = Obj("Enemy_" + type, parent, 0, 0, 0, false);
		Collider<BoxCollider2D>(o, EnemyLayer, "Enemy").size = new Vector2(0.6f, 0.5f);
		Body(o);
		Enemy e = o.AddComponent<Enemy>();
		e.Spr = Sprite(o);
		// The stat arrays are indexed by type; for example type 2 gets health 4, speed 0.8, touch
		// damage 25 and rewards from 3 to 5. Homing is true for the odd types, 1 and 3.
		e.Health = new[] { 2f, 3, 4, 6 }[type]; e.Speed = new[] { 1f, 0.9f, 0.8f, 0.7f }[type];
		e.VerticalSpeed = new[] { 0.6f, 0.8f, 0.4f, 0.5f }[type]; e.VerticalDistance = 0.6f; e.Homing = type % 2 == 1;
		e.TouchDamage = new[] { 20f, 25, 25, 30 }[type]; e.ShootTime = type == 2 ? 1 : 0.6f; e.WaitTime = new[] { 1.5f, 3, 2, 2.5f }[type];
		e.MinReward = 1 + type; e.MaxReward = 3 + type; e.WeaponDropRate = 5;
		e.minExplosion = 5; e.maxExplosion = 10; e.AnimateTime = 0.2f; e.StartColor = new Color(1, 0, 0); e.EndColor = Color.white;
		e.Coins = coins; e.WeaponDrops = drops; e.Explosions = explosions; e.MaxY = 2; e.Shooting = true;
		// Type 2 is given gun number 4, the beam gun; the other types use their own number as the
		// gun number.
		e.weaponScript = EnemyGun(o, type == 2 ? 4 : type, e, shots);
		return o;
	}

	static Weapon EnemyGun(GameObject owner, int type, Enemy enemy, Transform shots)
	{
		GameObject g = Obj("Gun", owner.transform);
		Weapon w = g.AddComponent<Weapon>();
		// shootingTime, shootingCounter and AudioIndex always have length 1, while Bullets has
		// length 0 for the beam gun and 1 otherwise.
		w.EnemyWeapon = true; w.EnemyScript = enemy; w.WeaponNumber = type; w.Laser = type == 4;
		w.Bullets = new GameObject[type == 4 ? 0 : 1];
		w.shootingTime = new[] { 0.3f }; w.shootingCounter = new float[1]; w.AudioIndex = new[] { 0 };
		if (type == 4)
		{
			Sound(g, 1, true);
			w.Beam = Obj("EnemyBeam", g.transform, 0, 0, 0, false);
			// The ray is centred at x -3.3 with a width of 6, so it covers x -6.3 to -0.3 to the
			// gun's left.
			GameObject ray = Obj("EnemyBeamRay", w.Beam.transform, -3.3f, 0);
			Sprite(ray);
			ray.AddComponent<BoxCollider2D>().size = new Vector2(6, 0.15f);
			Beam b = ray.AddComponent<Beam>();
			b.EnemyBullet = true; b.Damage = 20;
			return w;
		}
		w.Bullets[0] = Obj(owner.name + "Shots", shots);
		// Three projectiles per enemy: homing missiles for type 1, bombs for type 3, and
		// left-moving plain shots for type 0.
		for (int i = 0; i < 3; i++)
		{
			if (type == 1) MissileHolder(w.Bullets[0].transform, true, owner.transform, 1, Booms(shots));
			else if (type == 3) BombGroup(w.Bullets[0].transform, true, owner);
			else Shot(w.Bullets[0].transform, 0, true, owner, new Vector3(-0.4f, 0, 0), 0, false);
		}
		return w;
	}

	static GameObject BuildBoss(Transform parent, Transform shots, GameObject[] explosions, GameObject[] coins, GameObject[] drops)
	{
		GameObject o = Obj("EnemyBoss", parent, 4, 0, 0, false);
		// Unlike the regular enemies, the boss keeps the Untagged tag, though it is on the enemy
		// layer.
		Collider<BoxCollider2D>(o, EnemyLayer).size = new Vector2(1.5f, 1.5f);
		Body(o);
		EnemyBoss b = o.AddComponent<EnemyBoss>();
		b.Spr = Sprite(o);
		b.Health = 60; b.MinReward = 10; b.MaxReward = 20; b.Coins = coins; b.WeaponDropRate = 50; b.WeaponDrops = drops;
		b.TouchDamage = 50; b.Speed = 0.2f; b.VerticalSpeed = 0.5f; b.VerticalDistance = 1; b.Shooting = true;
		b.minExplosion = 10; b.maxExplosion = 15; b.AnimateTime = 0.2f; b.StartColor = new Color(1, 0, 0); b.EndColor = Color.white;
		b.Explosions = explosions; b.MaxY = 1.5f;
		// The boss uses the plain bullet gun, with a null EnemyScript; its shots still point back
		// to the boss object through owner.
		b.weaponScript = EnemyGun(o, 0, null, shots);
		return o;
	}

	/// <summary>One type for each MissionData slot: the index is the slot it counts.</summary>
	static void BuildMissions(MissionManager mm)
	{
		// All 32 slots are filled: 0 to 6 directly, 7 to 15 by the pickup loop, 16 to 22 by the
		// kill loop and 23 to 31 directly.
		mm.MissionTypes = new MissionManager.MissionType[32];
		M(mm, 0, 0, "kill % enemies", 50, 200, 10, 40);
		M(mm, 1, 1, "travel %", 3000, 10000, 500, 1500);
		M(mm, 2, 2, "play % runs", 3, 10, 0, 0);
		M(mm, 3, 3, "pick up % weapons", 5, 20, 2, 5);
		M(mm, 4, 0, "pick up % shields", 3, 10, 1, 3);
		M(mm, 5, 1, "use % atom bombs", 2, 8, 1, 3);
		M(mm, 6, 2, "pick up % health packs", 3, 10, 1, 3);
		// Weapon w fills slot 6 + w, so weapons 1 to 9 cover slots 7 to 15; its group is 3 - w %
		// 4, so weapon 1 is in group 2 and weapon 4 in group 3.
		for (int w = 1; w <= 9; w++) M(mm, 6 + w, 3 - w % 4, "pick up the " + WeaponNames[w] + " % times", 2, 6, 1, 3);
		// Weapon w fills slot 14 + w, so weapons 2 to 8 cover slots 16 to 22, with group w % 4.
		for (int w = 2; w <= 8; w++) M(mm, 14 + w, w % 4, "kill % enemies with the " + WeaponNames[w], 20, 60, 5, 15);
		M(mm, 23, 3, "kill % bosses", 1, 3, 0, 0);
		M(mm, 24, 0, "block % hits with a shield", 5, 15, 2, 5);
		// The "without" missions have a normal range of 0 to 0 and only a one-run range, and
		// onlyOnce marks them for completion in a single run.
		M(mm, 25, 1, "travel % without letting an enemy pass", 0, 0, 200, 600, true);
		M(mm, 26, 2, "get % near misses", 5, 20, 2, 6);
		M(mm, 27, 3, "travel % without a kill", 0, 0, 100, 400, true);
		M(mm, 28, 0, "collect % coins", 200, 1000, 30, 100);
		M(mm, 29, 1, "use % slow motions", 3, 10, 1, 3);
		M(mm, 30, 2, "travel % without a coin", 0, 0, 100, 400, true);
		M(mm, 31, 3, "kill % enemies with atom bombs", 10, 40, 3, 8);
		// Three mission slots in play at once, matching the three text lines on the main, pause
		// and mission menus.
		mm.CurrentMissions = new[] { new MissionManager.CurrentMission(), new MissionManager.CurrentMission(), new MissionManager.CurrentMission() };
		mm.CheckTime = 1;
	}

	/// <summary>A mission type; a one-level range (oneMax above 0) lets it be done in one run, only so when onlyOnce.</summary>
	static void M(MissionManager mm, int slot, int group, string text, int min, int max, int oneMin, int oneMax, bool onlyOnce = false)
	{
		// CanFinishInOneLevel follows from oneMax alone: slot 2, with 0 to 0, cannot be done in
		// one run, while slot 25, with 200 to 600, can. In every description the % marks where the
		// target number goes.
		mm.MissionTypes[slot] = new MissionManager.MissionType
		{
			MissionTypeNr = group, NormalMin = min, NormalMax = max, OneLevelMin = oneMin, OneLevelMax = oneMax,
			CanFinishInOneLevel = oneMax > 0, OnlyOnce = onlyOnce,
			DescriptionNormal = text, DescriptionOnce = text + " in one run", ShowingLeft = true, LeftText = " (% left)",
		};
	}
}
