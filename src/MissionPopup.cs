/*
 * Queues completed mission slots and shows them one at a time as a sliding popup. MissionManager
 * appends slot indices through CompleteMission. Whenever nothing is animating, Update starts
 * AnimatePopup for the head of the queue, and the coroutine removes that entry once the popup has
 * slid back. The sprite and child objects are hidden again when the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionPopup : MonoBehaviour
{

    public TextMesh Txt;
    public TextMesh MoneyText;
    public Vector3 StartPos, EndPos;
    public float AnimateTime, StayTime;
    public SpriteRenderer Spr;
    public GameObject SubObjects;
    public static MissionPopup Instance;
    public bool isAnimating = false;
    /// <summary>
    /// Slot indices waiting for display, oldest first; a repeated index is shown again.
    /// </summary>
    public List<int> completedMissions = new List<int>();

    void Awake()
    {
        Instance = this;
        Spr.enabled = false;
        SubObjects.SetActive(false);
    }

    void Update()
    {
        if (!isAnimating && completedMissions.Count != 0)
        {
            // StartCoroutine runs AnimatePopup up to its first yield at once, so isAnimating is
            // already true before the next frame's check.
            StartCoroutine(AnimatePopup(completedMissions[0]));
        }
        else if (!isAnimating && completedMissions.Count == 0 && Spr.enabled)
        {
            Spr.enabled = false;
            SubObjects.SetActive(false);
        }
    }

    public void CompleteMission(int index)
    {
        completedMissions.Add(index);
    }

    IEnumerator AnimatePopup(int index)
    {
        Spr.enabled = true;
        SubObjects.SetActive(true);
        float counter = 0;
        isAnimating = true;
        bool goingDown = true;
        bool staying = false;
        // The text comes from the slot's mission as it stands when the popup starts.
        int mIndex = MissionManager.Instance.CurrentMissions[index].MissionTypeIndex;
        int target = MissionManager.Instance.CurrentMissions[index].Target;
        bool once = MissionManager.Instance.CurrentMissions[index].OneLevel;
        // Integer Random.Range excludes the upper bound, so the reward is 1000 to 2000 in steps of
        // 100, paid when the popup starts.
        int randomReward = Random.Range(10, 21) * 100;
        if (once)
        {
            Txt.text = MissionManager.Instance.MissionTypes[mIndex].DescriptionOnce.Replace("%", target.ToString());
        }
        else
        {
            Txt.text = MissionManager.Instance.MissionTypes[mIndex].DescriptionNormal.Replace("%", target.ToString());
        }
        GameManager.Instance.Money += randomReward;
        GameManager.Instance.UpdateMoney();
        MoneyText.text = randomReward.ToString();
        while (true)
        {
            counter += Time.deltaTime;
            // Phases run in this order: slide from StartPos to EndPos, hold for StayTime, slide
            // back; counter resets between phases.
            if (staying)
            {
                if (counter >= StayTime)
                {
                    staying = false;
                    counter = 0;
                }
            }
            else
            {
                if (goingDown)
                {
                    transform.position = Vector3.Lerp(StartPos, EndPos, counter / AnimateTime);
                    if (counter >= AnimateTime)
                    {
                        transform.position = EndPos;
                        goingDown = false;
                        counter = 0;
                        staying = true;
                    }
                }
                else if (!goingDown)
                {
                    transform.position = Vector3.Lerp(EndPos, StartPos, counter / AnimateTime);
                    if (counter >= AnimateTime)
                    {
                        transform.position = StartPos;
                        counter = 0;
                        isAnimating = false;
                        // The entry is dequeued only after the slide back, so the next popup can't
                        // start while this one is visible.
                        completedMissions.RemoveAt(0);
                        break;
                    }
                }
            }

            yield return null;
        }
    }
}
