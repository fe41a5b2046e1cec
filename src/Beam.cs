/*
 * Deals continuous damage to the targeted side while a collider stays inside the beam.
 */
using UnityEngine;

public class Beam : MonoBehaviour
{
    public bool EnemyBullet;
    public float Damage;
    public int WeaponId;

    void OnTriggerStay2D(Collider2D col)
    {
        if (!EnemyBullet)
        {
            if (col.gameObject.tag == "Enemy")
            {
                // Damage is a per-second rate: Damage 30 with a 0.02 s step removes 0.6 per call.
                col.gameObject.GetComponent<Enemy>().GetDamage(Damage * Time.deltaTime, WeaponId);
            }
        }
        else if (col.gameObject.tag == "Player")
        {
            Player.Instance.GetDamage(Damage * Time.deltaTime);
        }
    }
}
