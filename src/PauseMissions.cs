/*
 * Refreshes the mission text each time this panel is enabled, copying each slot's TheText and
 * coloring completed slots with CompletedColor.
 */
using UnityEngine;

public class PauseMissions : MonoBehaviour
{

    public Color NormalColor, CompletedColor;
    public TextMesh[] MissionTexts;

    void OnEnable()
    {
        // Rebuilding first makes the remaining counts include this run's progress so far.
        MissionManager.Instance.UpdateMissionDescriptions();
        for (int i = 0; i < 3; i++)
        {
            MissionTexts[i].text = MissionManager.Instance.CurrentMissions[i].TheText;
            if(MissionManager.Instance.CurrentMissions[i].Completed)
                MissionTexts[i].color = CompletedColor;
            else
            MissionTexts[i].color = NormalColor;
        }
    }
}
