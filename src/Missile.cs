/*
 * Pooled missile that on enable sits at an offset from the player, pointing right, or from
 * TheEnemy, turned 180 degrees to point left. It falls under physics for DropTime, then turns
 * kinematic, shows its Rocket and flies along its local right axis at Speed scaled by GameSpeed.
 * After firing it picks a target every CheckTargetTime while it has none or its target is
 * inactive: a random tagged Enemy for player missiles, the player for enemy ones; homing missiles
 * turn toward it. A hit damages the target and hides the parent object; after TimeLimit seconds of
 * play it explodes and hides itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Missile : MonoBehaviour 
{
	
	public bool EnemyBullet;
	
	public Transform TheEnemy;
	GameObject Target;

	public float DropTime;
	public float CheckTargetTime;
	
	public GameObject Rocket;
	
	bool onFire = false;
	
	public float Damage;
	
	public float Speed;
	public Vector3 PlayerPos;
	public float rotationAmount;
	
	public bool Homing = true;
	
	float counter = 0;
	
	public float TimeLimit = 5;
	public Transform ExplosionGroup;
	
	public int WeaponId;
	
	bool beganDestroying = false;
	void OnEnable()
	{
		beganDestroying = false;
		counter = 0;
		// A reused missile must fall under physics again until InitiateTargeting makes it
		// kinematic.
		rigidbody2D.isKinematic = false;
		Rocket.SetActive(false);
		onFire = false;
		if (!EnemyBullet)
		{
			transform.position = Player.Instance.transform.position + PlayerPos;
			transform.rotation = Quaternion.Euler(Vector3.zero);
		}
		else
		{
			transform.position = TheEnemy.position + PlayerPos;
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
		}
		// Homing or not, the missile drops and then fires; Move steers only a homing one.
		StartCoroutine("InitiateTargeting");
		Target = null;
		
	}
	
	void Update() 
	{	
		if (GameManager.Instance.isPlaying)
		{
			Move();
			// Lifetime only counts while a game is running.
			counter += Time.deltaTime;
		}
		else
		{
			gameObject.SetActive(false);
		}
		if (counter>=TimeLimit)
		{
			Explode();
			gameObject.SetActive(false);
		}
		
		// Once the player dies, hides itself after 0.5 seconds; the flag stops a new Invoke from
		// being queued every frame.
		if (GameManager.Instance.Dead && !beganDestroying)
		{
			Invoke("DestroyObject", 0.5f);
			beganDestroying = true;
		}
	}
	
	void DestroyObject()
	{
		gameObject.SetActive(false);
	}
	
	
	void Explode()
	{
		foreach(Transform child in ExplosionGroup)
		{
			if (!child.gameObject.activeInHierarchy)
			{
				child.transform.position = transform.position;
				child.localScale = Vector3.one*0.1f;
				SoundManager.Instance.PlayASound(14);
				child.gameObject.SetActive(true);
			}
		}
	}
	
	
	
	
	void OnTriggerStay2D(Collider2D col) 
	{
		if (!EnemyBullet)
		{
			if (col.gameObject.tag == "Enemy")
			{
				col.gameObject.GetComponent<Enemy>().GetDamage(Damage*UpgradeManager.Instance.DamageMod, WeaponId);
				// A hit hides the parent object rather than this one, so the missile is expected
				// to sit under a parent that carries it.
				transform.parent.gameObject.SetActive(false);
				
			}
		}
		else
		{
			if (col.gameObject.tag == "Player")
			{
				Player.Instance.GetDamage(Damage);
				transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	Vector3 direction;
	
	private void Move() 
	{
		if (onFire)
		{
			if (Homing)
			{
				if (Target!=null && Target.activeInHierarchy)
				{
					direction = Target.transform.position - transform.position;
					// The direction's angle in degrees becomes a z rotation that points local
					// right at the target; RotateTowards limits the turn to rotationAmount degrees
					// per second.
					float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
					var targetRotation = Quaternion.AngleAxis(angle, Vector3.forward);
					transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotationAmount * Time.deltaTime);
				}
			}
			
			// Moves along the current facing whether or not it homes, so a missile without a
			// target flies straight.
			transform.position += transform.right*Speed*Time.deltaTime*GameManager.Instance.GameSpeed;
		}
	}
	
	IEnumerator InitiateTargeting()
	{
		float counter = 0;
		while (true)
		{
			counter += Time.deltaTime;
			if (counter>=DropTime)
			{
				rigidbody2D.isKinematic = true;
				Rocket.SetActive(true);
				onFire = true;
				StartCoroutine("FindTarget");
				break;
			}
			yield return null;
		}
	}
	
	IEnumerator FindTarget()
	{
		// Starts at 100 so the first check runs on the first frame, as long as CheckTargetTime is
		// below 100.
		float counter = 100;
		while (true)
		{
			counter += Time.deltaTime;
			if (counter>=CheckTargetTime)
			{
				if (Target==null) 
				{
					FindNearestTarget();
					counter = 0;
				}
				else
				{
					if (!Target.activeInHierarchy) 
					{
						FindNearestTarget();
						counter = 0;
					}
				}
			}
			yield return null;
		}
	}
	
	void FindNearestTarget()
	{
		if (!EnemyBullet)
		{
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			if (enemies.Length>0)
			{
				// Picks any tagged enemy at random; with none found, Target is left as it was.
				int val = Random.Range(0, enemies.Length);
				Target = enemies[val];
			}
		}
		else
		{
			Target = Player.Instance.gameObject;
		}
	}
}
