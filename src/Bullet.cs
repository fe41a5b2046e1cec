/*
 * Moves a simple projectile that disappears on its first hit with its target side. Each enable
 * places it at the player or at Enemy plus PlayerPos, with an optional random heading and random x
 * or y offsets. It deactivates once its x passes just beyond the player's MaxX on either side.
 */
using UnityEngine;

public class Bullet : MonoBehaviour 
{
    public float Speed;
    public float Rotation;
    public Vector3 speedVector;
    public int WeaponId;
    public bool EnemyBullet;
    public GameObject Enemy;
    public int Damage;
    public Vector3 PlayerPos;

    public bool RandomRotation;
    public float minRotation;
    public float maxRotation;

    public bool RandomY;
    public float minY;
    public float maxY;

    public bool RandomX;
    public float minX;
    public float maxX;

    private bool beganDestroying = false;

    private float theEdge;
	void Awake () 
    {
        speedVector = Quaternion.AngleAxis(Rotation, Vector3.forward) * new Vector3(Speed, 0, 0);
        // Needs Player.Instance assigned before this Awake; with MaxX 8, bullets vanish past x 8.5
        // or below -8.5.
        theEdge = Player.Instance.MaxX + 0.5f;
	}

    void OnEnable()
    {
        beganDestroying = false;
        if (!EnemyBullet)
        {
            transform.position = Player.Instance.transform.position + PlayerPos;
        }
        else
        {
            transform.position = Enemy.transform.position + PlayerPos;
        }
        if (RandomRotation == true)
        {
            speedVector = Quaternion.AngleAxis(UnityEngine.Random.Range(minRotation, maxRotation), Vector3.forward) * new Vector3(Speed, 0, 0);
        }
        if (RandomY == true)
        {
            // Random offsets add to the spawn point after PlayerPos: for example, minY -1 and maxY
            // 1 spread shots within one unit vertically.
            transform.position += Vector3.up * UnityEngine.Random.Range(minY, maxY);
        }
        if (RandomX == true)
        {
            transform.position += Vector3.right * UnityEngine.Random.Range(minX, maxX);
        }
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
        // The flag keeps a single deferred deactivation per life, and OnEnable clears it for
        // reuse.
        if (GameManager.Instance.Dead == true && !beganDestroying)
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
                // Player hits scale by the upgrade damage modifier and credit WeaponId, while
                // enemy hits deal raw Damage.
                col.gameObject.GetComponent<Enemy>().GetDamage(Damage*UpgradeManager.Instance.DamageMod, WeaponId);
                gameObject.SetActive(false);
            }
        }
        else if (col.gameObject.tag == "Player")
        {
            Player.Instance.GetDamage(Damage);
            gameObject.SetActive(false);
        }
    }

    private void CheckOutOfBounds()
    {
        if (transform.position.x < -theEdge || transform.position.x > theEdge)
        {
            // Resetting localPosition first leaves the pooled bullet at its parent's origin.
            transform.localPosition = Vector3.zero;
            gameObject.SetActive(false);
        }
    }
}
