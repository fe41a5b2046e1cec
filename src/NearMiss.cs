/*
 * Counts near misses for a mission. The object follows the player each frame. When its trigger is
 * entered while the player is unshielded and a slot holds unfinished mission type 26, it adds one
 * to data slot 26, plays a sound and places a pooled indicator where a ray toward the other
 * collider meets an enemy layer.
 */
using UnityEngine;

public class NearMiss : MonoBehaviour
{
    public Transform IndicatorGroup;
    public LayerMask EnemyLayers;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!Player.Instance.shielded)
        {
            for (int i = 0; i < 3; i++)
            {
                if (MissionManager.Instance.CurrentMissions[i].MissionTypeIndex == 26 && !MissionManager.Instance.CurrentMissions[i].Completed)
                {
                    MissionManager.Instance.RegisterMissionData(26, 1);
                    Vector3 point;
                    // The ray is cast up to 10 units toward the entering collider's position.
                    RaycastHit2D hit = Physics2D.Raycast(transform.position, col.transform.position - transform.position, 10, EnemyLayers);
                    point = hit.point;
                    SoundManager.Instance.PlayNearMiss();
                    // Uses the first inactive child; once an indicator is placed, the return ends
                    // the method, so further slots holding type 26 aren't counted for this entry.
                    foreach (Transform t in IndicatorGroup)
                    {
                        if (!t.gameObject.activeInHierarchy)
                        {
                            t.gameObject.SetActive(true);
                            t.position = point;
                            return;
                        }
                    }
                }
            }
        }
    }

    void Update()
    {
        transform.position = Player.Instance.transform.position;
    }
}
