/*
 * Controls a boss enemy built like Enemy, with a few different rules. Health is not scaled by
 * EnemyHealthMod, and damage is not scaled by DamageMod. Its weapon fires on every playing frame
 * when Shooting is set. The zig-zag has no screen-edge turns, homing has no dead zone, and the
 * leftward drift ignores GameSpeed. On death it drops rewards, explodes, plays sound 13 and
 * registers mission data index 23.
 */
using UnityEngine;
using System.Collections;

public class EnemyBoss : MonoBehaviour {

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

    private bool goingUp = true;

    void OnEnable () {
        Spr.color = EndColor;
        animateRunning = false;
        animateCounter = 0f;
        currentHealth = Health;

        // The shift is between -MaxY and MaxY and is added to the current position.
        float randomY = Random.Range (-MaxY, MaxY);

        transform.position += Vector3.up * randomY;
    }

    void Update () {
        if (GameManager.Instance.isPlaying) {
            MoveRobot ();
            // There is no on/off cycle here; with Shooting set, Weapon.Shoot is called on each
            // playing frame.
            Shoot ();
            Deactivate ();
        }
    }

    void Deactivate () {
        // Leaving at x -5 disables the boss without any mission call.
        if (transform.position.x < -5f) {
            gameObject.SetActive (false);
        }
    }

    void MoveRobot () {
        if (!Homing) {

            if (goingUp) {
                // verticalDelta swings between plus and minus VerticalDistance at VerticalSpeed
                // per second with no y limits, so the height range depends only on the start
                // height and VerticalDistance.
                if (verticalDelta < VerticalDistance) {
                    verticalDelta += VerticalSpeed * Time.deltaTime;
                    transform.position += Vector3.up * VerticalSpeed * Time.deltaTime;
                } else {
                    goingUp = false;
                }

            } else {
                if (verticalDelta > -VerticalDistance) {
                    verticalDelta -= VerticalSpeed * Time.deltaTime;
                    transform.position -= Vector3.up * VerticalSpeed * Time.deltaTime;
                } else {
                    goingUp = true;
                }
            }
        } else {

            // With no dead zone, the boss steps up or down on every frame, so it swings by up to
            // one step around the player's height.
            if (Player.Instance.transform.position.y >= transform.position.y) {
                transform.position += Vector3.up * VerticalSpeed * Time.deltaTime;
            } else {
                transform.position -= Vector3.up * VerticalSpeed * Time.deltaTime;
            }
        }

        // This moves localPosition rather than position, so the drift happens in the parent's
        // space at Speed units per second, whatever the GameSpeed.
        transform.localPosition -= Vector3.right * Speed * Time.deltaTime;
    }

    void Shoot () {
        if (Shooting) {
            weaponScript.Shoot ();
        }
    }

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
        currentHealth -= damageAmount;

        if (currentHealth <= 0f) {
            Die ();
        } else {
            // A hit during a running flash restarts the fade instead of starting a second
            // AnimateDamage.
            if (animateRunning) {
                animateCounter = 0f;
            } else {
                StartCoroutine ("AnimateDamage");
            }
        }
    }

    void Explode () {
        for (int i = 0; i < Explosions.Length; i++) {
            // Takes the first inactive explosion, or none if all are busy.
            if (!Explosions [i].activeInHierarchy) {
                Explosions [i].transform.position = transform.position;
                Explosions [i].transform.localScale = Vector3.one * 0.1f * Random.Range (minExplosion, maxExplosion);
                Explosions [i].SetActive (true);
                return;
            }
        }
    }

    public void Die () {
        DropRewards ();
        Explode ();
        SoundManager.Instance.PlayASound (13);
        MissionManager.Instance.RegisterMissionData (23, 1);
        gameObject.SetActive (false);
    }

    void DropRewards () {

        //drop weapon
        int chance = Random.Range (0, 100);

        // Same drop rule as Enemy: WeaponDropRate percent, and no drop while every drop is active.
        if (chance < WeaponDropRate && System.Array.Exists (WeaponDrops, d => !d.activeInHierarchy)) {
            int index = Random.Range (0, WeaponDrops.Length);
            while (WeaponDrops [index].activeInHierarchy) {
                index = Random.Range (0, WeaponDrops.Length);
            }
            WeaponDrops [index].SetActive (true);
            WeaponDrops [index].transform.position = transform.position;
        }

        // The integer Random.Range excludes MaxReward, so the count runs from MinReward to
        // MaxReward - 1.
        DropCoins (Random.Range (MinReward, MaxReward));
    }


    /// <summary>
    /// Works like Enemy.DropCoins: free coins are placed before being activated, up to coinAmount,
    /// and at least one drops when any is free.
    /// </summary>
    void DropCoins (int coinAmount) {
        int coinCounter = 0;

        for (int i = 0; i < Coins.Length; i++) {
            if (!Coins [i].activeInHierarchy) {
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
