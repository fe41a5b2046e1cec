/*
 * Checks that a bought health level still gives 120 health after a relaunch, and that weapon 9
 * stays locked, whatever the money, until weapon 8 is bought.
 */
using UnityEngine;
using Xunit;

/// <summary>The health upgrade after a launch, weapon 9's lock.</summary>
public class UpgradeTests
{
	[Fact]
	public void BoughtHealthLevelKeepsTheLargerMaximumAfterANewLaunch()
	{
		Play.OpenUpgrades(1000);
		Assert.True(Engine.Tap("Health"));

		Play.Relaunch();
		Play.StartRun();
		Assert.Equal(120f, Player.Instance.Health, 3);
		Assert.Equal(120f, Player.Instance.currentHealth, 3);
	}

	[Fact]
	public void WeaponNineStaysLockedUntilZeroToEightAreOwnedWhateverTheMoney()
	{
		Play.OpenUpgrades(1000000, () =>
		{
			// Marks weapons 1 to 7 owned and leaves 8 unbought, so the lock on 9 is tested first.
			for (int i = 1; i < 8; i++) PlayerPrefs.SetInt("Weapon" + i, 1);
		});
		Engine.Tap("BuyWeaponsButton");
		Engine.Run(1.1f);
		// Recorded so the refused purchase can be shown to cost nothing.
		int money = GameManager.Instance.Money;
		Assert.True(Engine.Tap("9"));
		Assert.True(Play.Find("UpgradeFirst").activeSelf);
		Assert.Equal(0, UpgradeManager.Instance.Weapons[9]);
		Assert.Equal(money, GameManager.Instance.Money);

		Engine.Run(1.1f);
		Assert.True(Engine.Tap("8"));
		Assert.True(Engine.Tap("9"));
		Assert.Equal(1, UpgradeManager.Instance.Weapons[9]);
		// Buying weapon 9 also stores 9 under "Default".
		Assert.Equal(9, PlayerPrefs.GetInt("Default"));
	}
}
