/*
 * Checks two groups of rules on a launched program. The spawn rates, enemy health and game speed
 * are derived from distance, and the damage paths move health, bars, tints and mission counters.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules a run rests on: spawn bands and speed ramps, and the damage paths.</summary>
public class RulesTests
{
	[Theory]
	[InlineData(2f, 70, 30, 0, 1, 2.04f)]           // shown 40: the lowest band, the first ramp
	[InlineData(52.5f, 47.5f, 27.5f, 12.5f, 1.5f, 3.025f)] // shown 1050: halfway through the bands, the second ramp
	[InlineData(250f, 25, 25, 25, 2, 4)]             // shown 5000: the highest band, the top speed
	public void SpawnBandsEnemyHealthAndSpeedFollowTheShownDistance(float distance, float rate0, float rate1, float rate2, float healthMod, float speed)
	{
		Play.Launch();
		GameManager gm = GameManager.Instance;
		// Calculate is private, so reflection calls it once after Distance is set. The shown
		// distance is 20 times Distance: 2, 52.5 and 250 give 40, 1050 and 5000.
		gm.Distance = distance;
		typeof(GameManager).GetMethod("Calculate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gm, null);
		Assert.Equal(rate0, gm.Enemy0Rate, 0.01f);
		Assert.Equal(rate1, gm.Enemy1Rate, 0.01f);
		Assert.Equal(rate2, gm.Enemy2Rate, 0.01f);
		Assert.Equal(healthMod, gm.EnemyHealthMod, 0.01f);
		Assert.Equal(speed, gm.GameSpeed, 0.001f);
	}

	[Fact]
	public void DamageHurtsTheUnshieldedShipOnlyAndScalesWithTheUpgrade()
	{
		Play.Launch();
		Play.StartRun();
		Play.NoSpawns();
		Player ship = Player.Instance;
		int[] data = MissionManager.Instance.MissionData;

		// A health-2 dummy placed on the ship crashes into it. The crash costs 20 of 100, the bar
		// drops to 0.8, the sprite is tinted and the kill counts in slot 0.
		Play.Dummy(0, 0, 0, 2);
		Engine.Frame();
		Assert.Equal(80, ship.currentHealth);
		Assert.Equal(0.8f, ship.HealthBar.localScale.x, 0.001f);
		Assert.True(ship.Spr.color.g < 0.5f);
		Assert.Equal(1, data[0]);

		ship.GetShield();
		Engine.Frame();
		Play.Dummy(1, 0, 0, 2);
		Engine.Frame();
		Assert.Equal(80, ship.currentHealth);
		Assert.Equal(1, data[24]);

		// With DamageMod 1.2 each 0.9 hit does 1.08, so 0.92 is left after the first hit and the
		// second kills. Without the mod, 1.8 would not. The second argument is the weapon, counted
		// in slot 14 + 2.
		UpgradeManager.Instance.DamageMod = 1.2f;
		Enemy target = Play.Dummy(2, 3, 0, 2).GetComponent<Enemy>();
		target.GetDamage(0.9f, 2);
		Assert.True(target.gameObject.activeSelf);
		Assert.True(target.Spr.color.g < 0.5f);
		target.GetDamage(0.9f, 2);
		Assert.False(target.gameObject.activeSelf);
		Assert.Equal(1, data[16]);

		ship.shielded = false;
		ship.GetDamage(80);
		Assert.True(GameManager.Instance.Dead);
		Assert.Equal(0, ship.HealthBar.localScale.x);
	}
}
