/*
 * Controls one regular enemy. While the game plays, it drifts left and moves vertically, either in
 * a bounded zig-zag or by following the player's height. It fires its Weapon in on/off bursts and
 * leaves at x -5. Damage is scaled by UpgradeManager.DamageMod and flashes the sprite. At zero
 * health the enemy drops items from its coin and weapon-drop arrays, spawns an explosion, plays a
 * sound, reports to MissionManager and deactivates.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

    public float Health;

    public int MinReward;
    public int MaxReward;
    public GameObject[] Coins;

    private float currentHealth;

    public int WeaponDropRate;
    public GameObject[] WeaponDrops;

    public float TouchDamage;
    public float Speed;
    public float VerticalSpeed;
    public bool Homing;
    public bool Shooting;
    public float VerticalDistance;
    public Weapon weaponScript;
    private float shootingCounter;
    private float verticalDelta;

    /// <summary>
    /// This is the firing cycle state: the enemy fires while onShoot is true for ShootTime seconds,
    /// then rests for WaitTime. The counter times both phases and is reset on enable; onShoot is
    /// not.
    /// </summary>
    public bool onShoot = true;
    public float ShootTime;
    public float WaitTime;
    private float counter;


    public float minExplosion;
    public float maxExplosion;

    public float AnimateTime;
    private float animateCounter;

    public Color StartColor;
    public Color EndColor;
    public SpriteRenderer Spr;
    private bool animateRunning;

    public GameObject[] Explosions;

    public float MaxY;

    /// <summary>
    /// goingUp and verticalDelta hold the zig-zag direction and the current vertical offset within
    /// plus or minus VerticalDistance; neither is reset on enable.
    /// </summary>
    private bool goingUp = true;

    void OnEnable () {
        Spr.color = EndColor;
        animateRunning = false;
        animateCounter = 0f;
        // Health is multiplied by GameManager.EnemyHealthMod on each enable; Health 10 with a mod
        // of 1.5 starts at 15.
        currentHealth = Health * GameManager.Instance.EnemyHealthMod;

        // The float range includes both ends, so the shift is between -MaxY and MaxY - 0.5. It is
        // added to the current position rather than replacing it.
        float randomY = Random.Range (-MaxY, MaxY - 0.5f);

        transform.position += Vector3.up * randomY;

        counter = 0f;
    }
		
    void Update () {
        if (GameManager.Instance.isPlaying) {
            MoveRobot ();
            Deactivate ();

            counter += Time.deltaTime;

            // With ShootTime 1 and WaitTime 2, the enemy fires on every playing frame for one
            // second, then stays quiet for two, and repeats.
            if (onShoot && counter >= ShootTime) {
                onShoot = false;
                counter = 0f;
            } else if (!onShoot && counter >= WaitTime) {
                onShoot = true;
                counter = 0f;
            }

            if (onShoot) {
                Shoot ();
            }
        }
    }

    void Deactivate () {
        // Passing x -5 reports RobotPassed for missions, while a kill reports RobotKilled from
        // Die.
        if (transform.position.x < -5f) {
            MissionManager.Instance.RobotPassed ();
            gameObject.SetActive (false);
        }
    }

    void MoveRobot () {
        // In zig-zag mode, verticalDelta climbs to VerticalDistance and then falls to
        // -VerticalDistance, moving VerticalSpeed units per second.
        if (!Homing) {

            if (goingUp) {
                if (verticalDelta < VerticalDistance) {

                    //Turn back if too high
                    if (transform.position.y > 1.9f) {
                        goingUp = false;
                        // Above y 1.9 the enemy turns at once. Setting verticalDelta to the upper
                        // limit makes the downward leg cover the full two times VerticalDistance
                        // from here.
                        verticalDelta = VerticalDistance;
                    } else {
                        verticalDelta += VerticalSpeed * Time.deltaTime;
                        transform.position += Vector3.up * VerticalSpeed * Time.deltaTime;
                    }
                } else {
                    goingUp = false;
                }

            } else {
                if (verticalDelta > -VerticalDistance) {

                    //Turn back if too low
                    if (transform.position.y < -2.4f) {
                        goingUp = true;
                        // Mirror of the upper turn: below y -2.4 the enemy heads up and starts the
                        // next leg from -VerticalDistance.
                        verticalDelta = -VerticalDistance;
                    } else {
                        verticalDelta -= VerticalSpeed * Time.deltaTime;
                        transform.position -= Vector3.up * VerticalSpeed * Time.deltaTime;
                    }

                } else {
                    goingUp = true;
                }
            }

        } else {

            // Homing mode holds still within 0.2 of the player's height and otherwise steps toward
            // it at VerticalSpeed.
            if (Mathf.Abs (Player.Instance.transform.position.y - transform.position.y) >= 0.2f) {

                if (Player.Instance.transform.position.y >= transform.position.y) {
                    transform.position += Vector3.up * VerticalSpeed * Time.deltaTime;
                } else {
                    transform.position -= Vector3.up * VerticalSpeed * Time.deltaTime;
                }
            }
        }

        // Horizontal drift is multiplied by GameManager.GameSpeed, so changes to game speed also
        // change how fast enemies cross the screen.
        transform.position -= Vector3.right * Speed * Time.deltaTime * GameManager.Instance.GameSpeed;
    }

    void Shoot () {
        if (Shooting) {
            weaponScript.Shoot ();
        }
    }

    /// <summary>
    /// Sets StartColor and fades back to EndColor over AnimateTime. GetDamage restarts a running
    /// fade by zeroing animateCounter instead of starting a second coroutine.
    /// </summary>
    IEnumerator AnimateDamage () {
        animateCounter = 0f;
        Spr.color = StartColor;
        animateRunning = true;

        while (true) {

            animateCounter += Time.deltaTime;

            Spr.color = Color.Lerp (StartColor, EndColor, animateCounter / AnimateTime);

            if (animateCounter >= AnimateTime) {
                Spr.color = EndColor;
                animateRunning = false;
                yield break;
            }

            yield return null;
        }
    }

    public void GetDamage (float damageAmount, int weaponId) {
        currentHealth -= (damageAmount * UpgradeManager.Instance.DamageMod);

        if (currentHealth <= 0f) {

            // A kill by any weapon other than 0 registers mission data under index 14 + weaponId;
            // weapon 3 uses 17.
            if (weaponId != 0) {
                MissionManager.Instance.RegisterMissionData (14 + weaponId, 1);
            }

            Die ();
        } else {
            if (animateRunning) {
                animateCounter = 0f;
            } else {
                StartCoroutine ("AnimateDamage");
            }
        }
    }

    void Explode () {
        // Uses the first inactive explosion in the array, placed here and scaled to 0.1 times a
        // random value between minExplosion and maxExplosion. If all are active, no explosion is
        // shown.
        for (int i = 0; i < Explosions.Length; i++) {
            if (!Explosions [i].activeInHierarchy) {
                Explosions [i].transform.position = transform.position;
                Explosions [i].transform.localScale = Vector3.one * 0.1f * Random.Range (minExplosion, maxExplosion);
                Explosions [i].SetActive (true);
                return;
            }
        }
    }

    /// <summary>
    /// Rewards and the explosion are placed from this transform before the enemy deactivates.
    /// </summary>
    public void Die () {
        DropRewards ();
        Explode ();
        SoundManager.Instance.PlayASound (10);
        MissionManager.Instance.RobotKilled ();
        gameObject.SetActive (false);
    }

    void DropRewards () {

        //drop weapon
        int chance = Random.Range (0, 100);

        // The chance is 0-99, so WeaponDropRate is the drop chance in percent. No drop while every
        // drop is already active.
        if (chance < WeaponDropRate && System.Array.Exists (WeaponDrops, d => !d.activeInHierarchy)) {
            int index = Random.Range (0, WeaponDrops.Length);
            // Picks again until it finds an inactive drop.
            while (WeaponDrops [index].activeInHierarchy) {
                index = Random.Range (0, WeaponDrops.Length);
            }
            WeaponDrops [index].SetActive (true);
            WeaponDrops [index].transform.position = transform.position;
        }
            
        // The integer Random.Range excludes its maximum, so MinReward 2 and MaxReward 5 drop 2 to
        // 4 coins.
        DropCoins (Random.Range (MinReward, MaxReward));
    }


    /// <summary>
    /// Activates free coins in array order until coinAmount have been placed; if the array runs
    /// out, fewer drop. Because the check follows the increment, an amount of 0 or less still drops
    /// one coin when one is free.
    /// </summary>
    void DropCoins (int coinAmount) {
        int coinCounter = 0;

        for (int i = 0; i < Coins.Length; i++) {
            if (!Coins [i].activeInHierarchy) {
                // The position is set before SetActive because Coin reads its start point in
                // OnEnable; the reverse order would scatter the coin from its old spot.
                Coins [i].transform.position = transform.position;
                Coins [i].SetActive (true);
                coinCounter++;

                if (coinCounter >= coinAmount) {
                    return;
                }
            }
        }
    }
}
