/*
 * Runs a pickup item. Each frame it deactivates itself when outside the play area, then checks for
 * the player within 0.15 units. On contact it applies its effect by Type, adds to the matching
 * MissionManager data slots, shows its name on a pooled text and deactivates. Inside a magnet area
 * it instead drifts toward the player, and after death it deactivates half a second later.
 */
using UnityEngine;

public class PickUp : MonoBehaviour
{
    public LayerMask PlayerLayer, MagnetLayer;
    public int weaponNr;

    public Transform TextGroup;

    public enum PickUpType
    {
        AtomBomb, Weapon, Health, Shield, SlowMotion
    }
    public PickUpType Type;

    bool beganDestroying = false;


    void OnEnable()
    {
        // Reset here because pooled objects are reused; without it, a reactivated pickup would
        // never schedule its removal after the next death.
        beganDestroying = false;
    }

    void Update()
    {
        CheckOutOfBounds();
        CheckTriggers();
        // beganDestroying keeps Invoke from being scheduled again on every frame while Dead is
        // set.
        if(GameManager.Instance.Dead && !beganDestroying)
        {
            Invoke("DestroyObject", 0.5f);
            beganDestroying = true;
        }
    }

    void DestroyObject()
    {
        gameObject.SetActive(false);
    }

    void CheckOutOfBounds()
    {
        // The play area is x within ±10 and y within ±8; the local position is reset to zero
        // before deactivating.
        if (transform.position.x < -10 || transform.position.x > 10)
        {
            transform.localPosition = Vector3.zero;
            gameObject.SetActive(false);
        }
        else if (transform.position.y < -8 || transform.position.y > 8)
        {
            transform.localPosition = Vector3.zero;
            gameObject.SetActive(false);
        }
    }

    void CheckTriggers()
    {
        if (Physics2D.OverlapCircle(transform.position, 0.15f, PlayerLayer))
        {
            // The first inactive child of TextGroup shows the pickup's GameObject name; nothing
            // shows if every child is active.
            foreach (Transform t in TextGroup)
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    t.gameObject.SetActive(true);
                    t.GetComponent<TextMesh>().text = gameObject.name;
                    break;
                }
            }

            if (Type == PickUpType.AtomBomb)
            {
                // Every object tagged Enemy dies, adding one to slot 31 per enemy, while slot 5
                // counts the bomb itself.
                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                for (int i = 0; i < enemies.Length; i++)
                {
                    enemies[i].GetComponent<Enemy>().Die();
                    MissionManager.Instance.RegisterMissionData(31, 1);
                }
                Camera.main.GetComponent<CameraShake>().Shake();
                SoundManager.Instance.PlayASound(11);
                MissionManager.Instance.RegisterMissionData(5, 1);
                gameObject.SetActive(false);
            }
            else if (Type == PickUpType.Health)
            {
                Player.Instance.GetHealth();
                MissionManager.Instance.RegisterMissionData(6, 1);
                gameObject.SetActive(false);
            }
            else if (Type == PickUpType.Shield)
            {
                Player.Instance.GetShield();
                MissionManager.Instance.RegisterMissionData(4, 1);
                gameObject.SetActive(false);
            }
            else if (Type == PickUpType.SlowMotion)
            {
                GameManager.Instance.GetSlowMotion();
                MissionManager.Instance.RegisterMissionData(29, 1);
                gameObject.SetActive(false);
            }
            else if (Type == PickUpType.Weapon)
            {
                Player.Instance.GetWeapon(weaponNr);
                SoundManager.Instance.PlayASound(12);
                MissionManager.Instance.RegisterMissionData(3, 1);
                // Slot 3 counts any weapon pickup, and slot 6 + weaponNr counts this weapon, e.g.
                // weaponNr 2 uses slot 8.
                MissionManager.Instance.RegisterMissionData(6 + weaponNr, 1);
                gameObject.SetActive(false);
            }
        }
        else if (Physics2D.OverlapCircle(transform.position, 0.15f, MagnetLayer))
        {
            // The magnet pull only applies when the player check fails; the step is MagnetSpeed
            // per second along the direction to the player.
            transform.position += (Player.Instance.transform.position - transform.position).normalized * Player.Instance.MagnetSpeed * Time.deltaTime;
        }
    }


}
