using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6-13 and 19: what happens during and at the end of a run.</summary>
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
		Gm.EnemySpawnDistance = 1e9f;
	}

	/// <summary>A still, silent enemy from pool 0, offset from the ship.</summary>
	static GameObject Dummy(int index, float dx, float dy, float health = 0.5f)
	{
		GameObject o = Gm.Enemy_0[index];
		Enemy e = o.GetComponent<Enemy>();
		e.Speed = 0; e.VerticalSpeed = 0; e.Shooting = false; e.Health = health; e.MaxY = 0.25f;
		o.transform.position = Ship.transform.position + new Vector3(dx, dy + 0.25f, 0);
		o.SetActive(true);
		return o;
	}

	static bool AnyActive(Transform group) => group.Cast<Transform>().Any(t => t.gameObject.activeSelf);

	[Fact]
	public void DragSteersInsideTheScreenAndEachWeaponFiresItsOwnShotsAtWhatItReaches()
	{
		QuietRun();
		Engine.Drag(0.2f, 0.5f, 0.2f, 0.7f, 0.3f);
		Assert.Equal(1.28f, Ship.transform.position.y, 2);
		Engine.Drag(0.2f, 0.5f, 0.2f, 1, 0.3f);
		Assert.Equal(2.2f, Ship.transform.position.y, 3);
		Engine.Drag(0.2f, 0.5f, 0.2f, 0.3f, 0.3f);
		Assert.Equal(0.92f, Ship.transform.position.y, 2);

		for (int n = 0; n < 10; n++)
		{
			Ship.GetWeapon(n);
			int kills = Data[0];
			GameObject target = Dummy(0, 2, -0.2f);
			Engine.Hold(0.8f, 0.5f, 2);
			Assert.False(target.activeSelf, "weapon " + n);
			Assert.Equal(kills + 1, Data[0]);
		}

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
			Gm.EnemySpawnDistance = 1e9f;
			enemy.GetComponent<Enemy>().VerticalSpeed = 0;
			Ship.transform.position = new Vector3(-3, enemy.transform.position.y, 0);
			Ship.currentHealth = Ship.Health;
			bool fired = false;
			for (int i = 0; i < 250 && Ship.currentHealth == Ship.Health; i++)
			{
				Engine.Frame();
				Weapon w = enemy.GetComponent<Enemy>().weaponScript;
				fired |= w.Laser ? w.Beam.activeSelf : AnyActive(w.Bullets[0].transform);
			}
			Assert.True(fired, "type " + type);
			Assert.True(Ship.currentHealth < Ship.Health, "type " + type);
			Assert.True(Ship.HealthBar.localScale.x < 1);
			foreach (GameObject e in pools[type]) e.SetActive(false);
			Engine.Run(0.5f);
		}
	}
}
