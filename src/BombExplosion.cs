/*
 * Handles one explosion piece: on enable it jumps to a random offset within ±MaxDistance of
 * BombObject with a random scale. It damages targets touching it on each physics step and
 * deactivates after StayTime seconds.
 */
using UnityEngine;
using System.Collections;

public class BombExplosion : MonoBehaviour 
{
    public float MinSize;
    public float MaxSize;
    public float MaxDistance;
    public float StayTime;
    public Transform BombObject;

    public bool EnemyBullet;

    public float Damage;

    void OnEnable()
    {
        transform.position = BombObject.position + new Vector3(UnityEngine.Random.Range(-MaxDistance,MaxDistance), UnityEngine.Random.Range(-MaxDistance,MaxDistance), 0);
        transform.localScale = Vector3.one * UnityEngine.Random.Range(MinSize, MaxSize);

        StartCoroutine("AnimateExplosion");
    }

    IEnumerator AnimateExplosion()
    {
        float counter = 0;
        while (true)
        {

            counter += Time.deltaTime;
            if (counter >= StayTime)
            {
                // Deactivating the object also stops this coroutine, so the loop ends here.
                gameObject.SetActive(false);
            }
            yield return null;
        }
    }
    void OnTriggerStay2D(Collider2D col)
    {
        if (!EnemyBullet)
        {
            if (col.gameObject.tag == "Enemy")
            {
                // Per-second damage scaled by the step time and the upgrade modifier, reported as
                // weapon id 5.
                col.gameObject.GetComponent<Enemy>().GetDamage(Damage * Time.deltaTime * UpgradeManager.Instance.DamageMod ,5);
            }
        }
        else if (col.gameObject.tag == "Player")
        {
            Player.Instance.GetDamage(Damage * Time.deltaTime);
        }
    }
}
