/*
 * Moves a projectile along a fixed or random heading, and on hitting its target side hides the
 * sprite and plays a chain of explosion objects. Each enable places it at the player plus
 * PlayerPos, or at Enemy for enemy bombs. Movement pauses while the game is not playing, and after
 * death the bomb deactivates half a second later.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour 
{
    public float Speed;
    public float Rotation;
    private Vector3 speedVector;
    public int WeaponId;
    public bool EnemyBullet;
    public GameObject Enemy;
    public int Damage;
    public Vector3 PlayerPos;

    public bool RandomRotation;
    public float minRotation;
    public float maxRotation;

    public float ExplosionTime;
    public GameObject[] ExplosionObjects;
    public SpriteRenderer Spr;

    private bool beganDestroying = false;

	void Awake () 
    {
        // Rotates the rightward speed around the z axis: Speed 5 with Rotation 90 gives (0, 5, 0).
        speedVector = Quaternion.AngleAxis(Rotation, Vector3.forward) * new Vector3(Speed, 0, 0);
	}

    void OnEnable()
    {
        // Reset so a reused bomb can schedule its death cleanup again.
        beganDestroying = false;
        if (!EnemyBullet)
        {
            transform.position = Player.Instance.transform.position + PlayerPos;
        }
        else
        {
            transform.position = Enemy.transform.position;
        }
        if (RandomRotation == true)
        {
            speedVector = Quaternion.AngleAxis(UnityEngine.Random.Range(minRotation,maxRotation), Vector3.forward) * new Vector3(Speed, 0, 0);
        }
        Spr.enabled = true;
    }
    private void MoveBullet()
    {
        transform.position += speedVector * Time.deltaTime * GameManager.Instance.GameSpeed;
    }

    // Update is called once per frame
    void Update () 
    {
        if (GameManager.Instance.isPlaying == true)
        {
            MoveBullet();
            CheckOutOfBounds();
        }
        // The flag keeps this from queueing a new Invoke every frame while Dead stays true.
        if (GameManager.Instance.Dead==true && !beganDestroying)
        {
            Invoke("DestroyObject", 0.5f);
            beganDestroying = true;
        }
	}

    private void DestroyObject()
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!EnemyBullet)
        {
            if (col.gameObject.tag == "Enemy")
            {
                // Player bombs are scaled by the upgrade damage modifier and reported under weapon
                // id 5.
                col.gameObject.GetComponent<Enemy>().GetDamage(Damage*UpgradeManager.Instance.DamageMod, 5);
                Spr.enabled = false;
                // Zeroing the velocity holds the bomb in place while the explosion plays.
                speedVector = Vector3.zero;
                StartCoroutine("AnimateExplosion");
            }
        }
        else if (col.gameObject.tag == "Player")
        {
            Player.Instance.GetDamage(Damage);
            Spr.enabled = false;
            speedVector = Vector3.zero;
            StartCoroutine("AnimateExplosion");
        }
    }

    /// <summary>
    /// Every ExplosionTime seconds enables the next explosion object, and one interval after the
    /// last one deactivates the parent, which ends this loop. With three objects and 0.1 s, the
    /// parent goes inactive after about 0.4 s.
    /// </summary>
    IEnumerator AnimateExplosion()
    {
        float counter = 0;
        int explosionCounter = 0;
        while (true)
        {
            
            counter += Time.deltaTime;
            if (counter >= ExplosionTime)
            {
                if (explosionCounter >= ExplosionObjects.Length)
                {
                    transform.parent.gameObject.SetActive(false);
                    break;
                }
                counter = 0;
                ExplosionObjects[explosionCounter].SetActive(true);
                explosionCounter++;
            }
            yield return null;
        }
    }

    private void CheckOutOfBounds()
    {
        // Leaving x beyond ±20 or y beyond ±16 resets the local position and deactivates the
        // parent.
        if (transform.position.x < -20 || transform.position.x > 20)
        {
            transform.localPosition = Vector3.zero;
            transform.parent.gameObject.SetActive(false);
        }
        else if (transform.position.y < -16 || transform.position.y > 16)
        {
            transform.localPosition = Vector3.zero;
            transform.parent.gameObject.SetActive(false);
        }
    }
}
