/*
 * Drives the player ship: a touch on the left half of the screen drags it, and any touch on the
 * right half fires. It also tracks health, a timed shield and the equipped weapon. Instance is set
 * in Awake. CustomStart must run before Update, because it sets weaponScript and the MaxX/MaxY
 * limits. OnEnable resets position and visual state on each activation, and Die reports to
 * GameManager and then deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {

	public float ShieldTime;
	public GameObject ShieldObject;
	public bool shielded;
	public float ShieldCounter;
	public Transform HealthBar;
	public Transform WeaponBar;
	public float MagnetSpeed;
	public float MaxX,MaxY;
	public float BaseHealth,Health;
	public float currentHealth;
	public float HealthPickupIncrease;
	public float MaxSpeed;
	private float currentVer,currentHor;
	public GameObject[] Weapons;
	public int currentWeapon;
	public int defaultWeapon;
	private Weapon weaponScript;
	public GameObject[] Explosions;
	public Vector3 startPos;
	public static Player Instance;
	private float animateCounter;
	public float AnimateTime = .3f;
	public SpriteRenderer Spr;
	public Color StartColor,EndColor;
	private bool animateRunning;
	public bool shooting=true;
	public SpriteRenderer WeaponSpr;
	public Sprite[] WeaponSprites;
	public Vector3 StartPos,EndPos;
	public float MoveCoef;
	public Vector3 PlayerStart;
	public float maxDist;
	private bool anyMoveTouch=false;
	public float MaxVerSpeed;
	public float VertAcc;
	public float VertSpeed;
	/// <summary>
	/// Converts finger drag distance into ship movement; FindScreenHeight sets it once, and it
	/// stays 1 when the device reports no DPI.
	/// </summary>
	private float ScreenCoef;
	public float OptimumHeight;
	
	private void Awake(){
		Instance = this;
		// The ship starts inactive; OnEnable does the per-run reset whenever it is activated.
		gameObject.SetActive(false);
		FindScreenHeight();
	}
	
	private void FindScreenHeight(){
		// Diagonal over dpi gives inches, and scaling by height/diag reduces to Screen.height/dpi,
		// the physical height. Example: a height of 1080 pixels at 400 dpi gives 2.7 inches, so
		// with OptimumHeight 3 ScreenCoef is 0.9.
		float diag = Mathf.Sqrt(Mathf.Pow(Screen.height,2)+Mathf.Pow(Screen.width,2));
		var dpi = Screen.dpi;
		// Screen.dpi is 0 when Unity cannot determine it; returning here avoids a division by zero
		// and leaves the drag unscaled.
		if(dpi == 0){
			ScreenCoef = 1;
			return;
		}
		var inch =  diag/dpi;
		var desiredScreenHeight = inch * Screen.height/diag;
		ScreenCoef = desiredScreenHeight/OptimumHeight;
	}

	public void CustomStart(){
		weaponScript = Weapons[defaultWeapon].GetComponent<Weapon>();
		currentWeapon = defaultWeapon;
		WeaponSpr.sprite = WeaponSprites[currentWeapon];
		weaponScript.disabled = false;
		// World position of the top-right viewport corner; LateUpdate uses its negation as the
		// lower-left limit.
		var xy = Camera.main.ViewportToWorldPoint(Vector2.one);
		MaxX = xy.x;
		MaxY = xy.y;
		gameObject.SetActive(false);
	}
	
	private void OnEnable () {
		transform.position = startPos;
		Spr.color = EndColor;
		animateRunning = false;
		animateCounter = 0;
		shielded = false;
		ShieldObject.SetActive(false);
		// Setting the anchor and both drag points to the spawn point means DetectTouch holds the
		// ship at startPos until a new touch begins.
		PlayerStart = startPos;
		EndPos = startPos;
		StartPos = startPos;
	}
	
	private void ChangeWeapon(GameObject theWeapon){
		weaponScript = theWeapon.GetComponent<Weapon>();
		currentWeapon = weaponScript.WeaponNumber;
		WeaponSpr.sprite = WeaponSprites[currentWeapon];
	}
	
	private void Shoot(){
		weaponScript.Shoot();
	}
	
	public void UpdateHealthBar(){
		// The bar is scaled on x by the remaining fraction of the upgraded maximum, so 30 of 120
		// gives 0.25.
		HealthBar.localScale = new Vector3(currentHealth/Health,1,1);
	}
	
	public void UpdateWeaponBar(){
		if(currentWeapon != defaultWeapon){
			// Shows the remaining ammo: MaxBulletCount 50 with bulletCount 20 gives (50-20)/50 =
			// 0.6. The default weapon shows a full bar.
			float maxCount = weaponScript.MaxBulletCount;
			float current = maxCount-weaponScript.bulletCount;
			WeaponBar.localScale = new Vector3(current/maxCount,1,1);
		}else{
			WeaponBar.localScale = Vector3.one;
		}
	}
	
	private void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.tag == "Enemy"){
			// The enemy dies on contact whether or not the shield is up; shielded hits are also
			// reported to MissionManager, and GetDamage then ignores their damage.
			col.gameObject.GetComponent<Enemy>().Die();
			float damageAmount = col.gameObject.GetComponent<Enemy>().TouchDamage;
			if(shielded){
				MissionManager.Instance.RegisterMissionData(24,1);
			}
			GetDamage(damageAmount);
		}
	}
	
	public void GetDamage(float damageAmount){
		if(!shielded){
			currentHealth -= damageAmount;
			// Health is floored at 0 before Die, so the bar shows empty.
			if(currentHealth <= 0){
				currentHealth = 0;
				Die();
			}else{
				// A hit during a running flash restarts its timer instead of starting a second
				// coroutine.
				if(animateRunning){
					animateCounter = 0;
				}else{
					StartCoroutine("AnimateDamage");
				}
			}
			UpdateHealthBar();
		}
	}
	
	private IEnumerator AnimateDamage(){
		animateCounter = 0;
		Spr.color = StartColor;
		animateRunning = true;
		while(true){
			animateCounter += Time.deltaTime;
			Spr.color = Color.Lerp(StartColor,EndColor,animateCounter/AnimateTime);
			if(animateCounter>=AnimateTime){
				// Snapping to EndColor and clearing the flag lets the next hit start a fresh
				// coroutine.
				Spr.color = EndColor;
				animateRunning  = false;
				yield break;
			}
			yield return null;
		}
	}

	private void Die(){
		// Takes the first inactive explosion from the pool; if all are active, none is shown.
		for(var i=0;i<Explosions.Length;i++){
			if(!Explosions[i].activeInHierarchy){
				Explosions[i].transform.position = transform.position;
				Explosions[i].SetActive(true);
				break;
			}
		}
		shooting = false;
		GameManager.Instance.PlayerDead();
		Camera.main.GetComponent<CameraShake>().Shake();
		// Deactivating stops Update and any running shield or flash coroutine; OnEnable resets
		// their state.
		gameObject.SetActive(false);
	}
	
	private void Update () {
		if(GameManager.Instance.isPlaying){
			DetectTouch();
			if(shooting){
				Shoot();
			}
			UpdateWeaponBar();
		}
	}
	
	private void DetectTouch(){
		// Firing is recomputed each frame and stays true only while some touch lies on the right
		// half of the viewport.
		shooting = false;
		anyMoveTouch=false;
		if(Input.touches.Length > 0){
			for(var i=0;i<Input.touches.Length;i++){
				var TouchPos = Camera.main.ScreenToViewportPoint(Input.GetTouch(i).position);
				var TouchWorldPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
				if(TouchPos.x < .5f){
					anyMoveTouch=true;
					// A new left-side touch rebases the drag: the ship's current position becomes
					// the anchor, so the ship moves relative to where it is instead of jumping to
					// the finger.
					if(Input.touches[i].phase == TouchPhase.Began){
						StartPos = new Vector3(TouchWorldPos.x,TouchWorldPos.y,0);
						PlayerStart = transform.position;
						EndPos = StartPos;
					}else{
						EndPos = new Vector3(TouchWorldPos.x,TouchWorldPos.y,0);
					}
				}else{
					shooting = true;
				}
			}
			if(anyMoveTouch){
			}
			// Example: anchor (0,0), touch from (1,1) to (2,1.5), ScreenCoef 0.9 puts the ship at
			// (0.9,0.45). With only right-side touches, the last offset is reapplied and the ship
			// holds its place.
			transform.position = PlayerStart+(EndPos-StartPos)*ScreenCoef;
		}
	}
	
	private void LateUpdate(){
		// Keeps the ship 0.4 units inside the left, right and bottom edges and 1 unit below the
		// top edge.
		transform.position = new Vector3(Mathf.Clamp(transform.position.x,-MaxX+.4f,MaxX-.4f),Mathf.Clamp(transform.position.y,-MaxY+.4f,MaxY-1),0);
	}
	
	public void BulletFinished(){
		// Called when a special weapon runs out; it reverts to the default weapon.
		weaponScript.DisableWeapon();
		currentWeapon = defaultWeapon;
		weaponScript = Weapons[currentWeapon].GetComponent<Weapon>();
		weaponScript.EnableWeapon();
		WeaponSpr.sprite = WeaponSprites[currentWeapon];
	}
	
	public void GetWeapon(int weaponNumber){
		// The old weapon is disabled before weaponScript is replaced, so it stops before the new
		// one is enabled.
		weaponScript.DisableWeapon();
		currentWeapon = weaponNumber;
		weaponScript = Weapons[currentWeapon].GetComponent<Weapon>();
		weaponScript.EnableWeapon();
		WeaponSpr.sprite = WeaponSprites[currentWeapon];
	}
	
	public void GetHealth(){
		currentHealth += HealthPickupIncrease;
		// Caps at Health: 90 + 20 with Health 100 gives 100.
		if(currentHealth >= Health){
			currentHealth = Health;
		}
		UpdateHealthBar();
	}
	
	public void GetShield(){
		// A pickup while shielded resets the counter the running coroutine reads and stops the
		// warning flash, which extends the shield to a full ShieldTime.
		if(!shielded){
			StartCoroutine("AnimateShield");
		}else{
			ShieldCounter = 0;
			ShieldObject.GetComponent<Flashing>().enabled = false;
		}
	}

	private IEnumerator AnimateShield(){
		ShieldCounter = 0;
		shielded = true;
		ShieldObject.SetActive(true);
		ShieldObject.GetComponent<Flashing>().enabled = false;
		while(true){
			ShieldCounter += Time.deltaTime;
			if(ShieldCounter >= ShieldTime){
				shielded = false;
				ShieldObject.SetActive(false);
				yield break;
			}
			// Flashing marks the last fifth of the shield; with ShieldTime 10 it starts at 8
			// seconds.
			if(ShieldCounter >= ShieldTime*4/5f){
				ShieldObject.GetComponent<Flashing>().enabled = true;
			}
			yield return null;
		}
	}
}
