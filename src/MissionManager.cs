/*
 * Tracks per-run mission counters and three active missions, and turns those counters into
 * completions, saved progress and display text. Other scripts add to the MissionData slots through
 * RegisterMissionData, RobotKilled and CoinCollected. During live play, Update samples distance
 * each frame and then checks each unfinished mission against the slot whose index equals its
 * MissionTypeIndex. A completed mission is flagged and queued on MissionPopup, and EndGame folds
 * the run's counts into stored progress, zeroes the slots and writes all three missions to
 * PlayerPrefs. GetNewMission replaces one slot with a random type whose group is 6 minus the
 * groups of the three current slots.
 */
using System;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; MissionMenu, MissionPopup, PauseMenu, PauseMissions, PickUp and NearMiss reach
    /// this component through it.
    /// </summary>
    public static MissionManager Instance;
    /// <summary>
    /// Catalogue of mission kinds; an entry's position in this array is both the MissionTypeIndex
    /// stored in a CurrentMission and the MissionData slot its progress is read from.
    /// </summary>
    public MissionType[] MissionTypes;
    [Serializable]
    public class MissionType
    {
        /// <summary>
        /// Integer Random.Range excludes its upper bound, so a drawn Target never equals NormalMax;
        /// the same holds for OneLevelMin and OneLevelMax.
        /// </summary>
        public int NormalMin, NormalMax;
        public bool CanFinishInOneLevel;
        public bool OnlyOnce;
        public int OneLevelMin, OneLevelMax;
        /// <summary>
        /// Every "%" in either text is replaced by the mission's Target.
        /// </summary>
        public string DescriptionNormal, DescriptionOnce;
        public bool ShowingLeft;
        public string LeftText;
        /// <summary>
        /// Group number; GetNewMission only accepts a type whose group equals 6 minus the groups of
        /// the three current slots.
        /// </summary>
        public int MissionTypeNr;
    }
    /// <summary>
    /// Every loop here indexes slots 0 to 2, so this array needs at least three entries.
    /// </summary>
    public CurrentMission[] CurrentMissions;
    [Serializable]
    public class CurrentMission
    {
        public int MissionTypeIndex;
        /// <summary>
        /// True when the target must be reached within one run; EndGame then resets Progress
        /// instead of adding to it.
        /// </summary>
        public bool OneLevel;
        /// <summary>
        /// Progress holds the total banked from earlier runs; the current run's amount lives in
        /// tempProgress until EndGame.
        /// </summary>
        public int Progress, Target;
        public string TheText;
        public bool Completed;
    }
    /// <summary>
    /// Per-run counters indexed by data slot; EndGame zeroes every slot. Slots 0 to 31 are
    /// written (TrackData 30, CoinCollected 28, PickUp 29 and 31).
    /// </summary>
    public int[] MissionData = new int[32];
    /// <summary>
    /// This run's amount for each mission slot, copied from MissionData while the mission is
    /// unfinished; once a mission completes, its entry stops updating.
    /// </summary>
    public int[] tempProgress = new int[3];
    /// <summary>
    /// Each of these flags stays true from the first robot passed, robot killed or coin taken until
    /// Initiate clears it, and TrackData freezes the matching distance slot while it is set.
    /// </summary>
    bool anyRobotsPassed = false;
    bool anyRobotsKilled = false;
    bool anyCoinsCollected = false;
    public float CheckTime;
    public bool AnyCompleted = false;

    void Awake()
    {
        Instance = this;
    }

    public void CustomStart()
    {
        UpdateMissionDescriptions();
    }

    /// <summary>
    /// A mission completes when banked plus this run's amount reaches Target, e.g. Progress 40 and
    /// slot value 60 against Target 100. Completed missions are skipped, so each one completes only
    /// once.
    /// </summary>
    public void UpdateCurrentMissions()
    {
        for (int i = 0; i < 3; i++)
        {
            if (!CurrentMissions[i].Completed)
            {
                tempProgress[i] = MissionData[CurrentMissions[i].MissionTypeIndex];
                if (tempProgress[i] + CurrentMissions[i].Progress >= CurrentMissions[i].Target)
                {
                    CompleteMission(i);
                }
            }
        }
    }

    /// <summary>
    /// Queues the slot on MissionPopup, which later shows the popup and pays the reward.
    /// </summary>
    void CompleteMission(int index)
    {
        CurrentMissions[index].Completed = true;
        AnyCompleted = true;
        MissionPopup.Instance.CompleteMission(index);
    }

    void Update()
    {
        // Counters stop while paused or dead, so nothing accrues between a death and EndGame.
        if (GameManager.Instance.isPlaying && !GameManager.Instance.Dead)
        {
            TrackData();
            UpdateCurrentMissions();
        }
    }

    /// <summary>
    /// Clears only the flags; MissionData itself is zeroed by EndGame.
    /// </summary>
    public void Initiate()
    {
        AnyCompleted = false;
        anyRobotsKilled = false;
        anyRobotsPassed = false;
        anyCoinsCollected = false;
    }

    public void GetNewMission(int index)
    {
        tempProgress[index] = 0;
        CurrentMissions[index].Progress = 0;
        CurrentMissions[index].Completed = false;
        // The sum uses all three slots, including the one being replaced, which still holds its
        // old type at this point; e.g. groups 1, 2 and 2 give a missingGroup of 1.
        int first = MissionTypes[CurrentMissions[0].MissionTypeIndex].MissionTypeNr;
        int second = MissionTypes[CurrentMissions[1].MissionTypeIndex].MissionTypeNr;
        int third = MissionTypes[CurrentMissions[2].MissionTypeIndex].MissionTypeNr;
        int missingGroup = 6 - first - second - third;
        int typeIndex = UnityEngine.Random.Range(0, MissionTypes.Length);
        // Retries random picks until the group matches. This never ends if no type has
        // MissionTypeNr equal to missingGroup.
        while (MissionTypes[typeIndex].MissionTypeNr != missingGroup)
        {
            typeIndex = UnityEngine.Random.Range(0, MissionTypes.Length);
        }
        CurrentMissions[index].MissionTypeIndex = typeIndex;
        // OnlyOnce types always get a one-run target; other one-run-capable types get one with
        // even odds, since Range(0, 2) yields 0 or 1.
        if (MissionTypes[typeIndex].CanFinishInOneLevel)
        {
            if (MissionTypes[typeIndex].OnlyOnce)
            {
                CurrentMissions[index].OneLevel = true;
                CurrentMissions[index].Target = UnityEngine.Random.Range(MissionTypes[typeIndex].OneLevelMin, MissionTypes[typeIndex].OneLevelMax);
            }
            else if (UnityEngine.Random.Range(0, 2) == 0)
            {
                CurrentMissions[index].OneLevel = true;
                CurrentMissions[index].Target = UnityEngine.Random.Range(MissionTypes[typeIndex].OneLevelMin, MissionTypes[typeIndex].OneLevelMax);
            }
            else
            {
                CurrentMissions[index].OneLevel = false;
                CurrentMissions[index].Target = UnityEngine.Random.Range(MissionTypes[typeIndex].NormalMin, MissionTypes[typeIndex].NormalMax);
            }
        }
        else
        {
            CurrentMissions[index].OneLevel = false;
            CurrentMissions[index].Target = UnityEngine.Random.Range(MissionTypes[typeIndex].NormalMin, MissionTypes[typeIndex].NormalMax);
        }
        // Rounds large targets to tidy numbers, e.g. 347 becomes 300 and 47 becomes 50; targets up
        // to 30 stay exact.
        if (CurrentMissions[index].Target > 300)
            CurrentMissions[index].Target = UnityEngine.Mathf.RoundToInt(CurrentMissions[index].Target / 100f) * 100;
        else if (CurrentMissions[index].Target > 30)
            CurrentMissions[index].Target = UnityEngine.Mathf.RoundToInt(CurrentMissions[index].Target / 10f) * 10;
        // Progress and tempProgress were cleared above, so the remaining-count text shows the full
        // Target.
        UpdateMissionDescription(index);
        Instance.SaveData();
    }

    public void SaveData()
    {
        for (int i = 0; i < 3; i++)
        {
            // Keys are a prefix plus the slot number, e.g. "M20" holds slot 0's Progress.
            PlayerPrefs.SetInt("M0" + i, CurrentMissions[i].MissionTypeIndex);
            if (CurrentMissions[i].OneLevel) PlayerPrefs.SetInt("M1" + i, 1);
            else PlayerPrefs.SetInt("M1" + i, 0);
            PlayerPrefs.SetInt("M2" + i, CurrentMissions[i].Progress);
            PlayerPrefs.SetInt("M3" + i, CurrentMissions[i].Target);
        }
    }

    public void EndGame()
    {
        // A final check lets anything reached in the last frame complete before the run's amounts
        // are banked.
        UpdateCurrentMissions();
        for (int i = 0; i < 3; i++)
        {
            // e.g. a persistent mission with Progress 40 and tempProgress 25 banks 65, while a
            // one-run mission starts over at 0.
            if (!CurrentMissions[i].OneLevel)
                CurrentMissions[i].Progress += tempProgress[i];
            else CurrentMissions[i].Progress = 0;
            tempProgress[i] = 0;
        }
        // The kill count in slot 0 is handed to GameManager before every slot is zeroed.
        GameManager.Instance.Kills = MissionData[0];
        for (int i = 0; i < MissionData.Length; i++)
        {
            MissionData[i] = 0;
        }

        SaveData();
    }

    public void CheckCompletion()
    {
        // Recomputes AnyCompleted from the slots' Completed flags, not from completions during
        // this run.
        AnyCompleted = false;
        for (int i = 0; i < 3; i++)
        {
            if (CurrentMissions[i].Completed) AnyCompleted = true;
        }
    }

    public void RegisterMissionData(int dataIndex, int amount)
    {
        MissionData[dataIndex] += amount;
    }

    public void UpdateMissionDescriptions()
    {
        for (int i = 0; i < 3; i++)
        {
            string start;
            if (CurrentMissions[i].OneLevel)
                start = MissionTypes[CurrentMissions[i].MissionTypeIndex].DescriptionOnce;
            else start = MissionTypes[CurrentMissions[i].MissionTypeIndex].DescriptionNormal;
            string middle = start.Replace("%", CurrentMissions[i].Target.ToString());
            string end = string.Empty;
            if (MissionTypes[CurrentMissions[i].MissionTypeIndex].ShowingLeft)
            {
                end = MissionTypes[CurrentMissions[i].MissionTypeIndex].LeftText;
                // The remaining count is clamped at 0, e.g. Target 100, Progress 30 and
                // tempProgress 50 give 20, and a negative result shows as 0.
                end = end.Replace("%", Mathf.Clamp(CurrentMissions[i].Target - CurrentMissions[i].Progress - tempProgress[i], 0, 100000).ToString());
            }
            // While dead, or once a mission is completed, the remaining-count part is left off.
            if (GameManager.Instance.Dead) CurrentMissions[i].TheText = middle;
            else
            {
                if (CurrentMissions[i].Completed) CurrentMissions[i].TheText = middle;
                else CurrentMissions[i].TheText = middle + end;
            }
        }
    }

    /// <summary>
    /// Single-slot variant used by GetNewMission; it always appends the remaining-count part,
    /// ignoring Dead and Completed.
    /// </summary>
    void UpdateMissionDescription(int i)
    {
        string start;
        if (CurrentMissions[i].OneLevel)
            start = MissionTypes[CurrentMissions[i].MissionTypeIndex].DescriptionOnce;
        else start = MissionTypes[CurrentMissions[i].MissionTypeIndex].DescriptionNormal;
        string middle = start.Replace("%", CurrentMissions[i].Target.ToString());
        string end = string.Empty;
        if (MissionTypes[CurrentMissions[i].MissionTypeIndex].ShowingLeft)
        {
            end = MissionTypes[CurrentMissions[i].MissionTypeIndex].LeftText;
            end = end.Replace("%", Mathf.Clamp(CurrentMissions[i].Target - CurrentMissions[i].Progress - tempProgress[i], 0, 100000).ToString());
        }
        CurrentMissions[i].TheText = middle + end;
    }

    void TrackData()
    {
        // Distance is scaled by 20 and floored, e.g. 12.34 gives 246.
        MissionData[1] = Mathf.FloorToInt(GameManager.Instance.Distance * 20);
        // Slot 23 mirrors the kill count kept in slot 0.
        MissionData[23] = MissionData[0];
        // Slots 25, 27 and 30 follow distance only until the first robot passes, the first robot
        // dies or the first coin is taken, so each keeps the distance covered before that event.
        if (!anyRobotsPassed) MissionData[25] = MissionData[1];
        if (!anyRobotsKilled) MissionData[27] = MissionData[1];
        if (!anyCoinsCollected) MissionData[30] = MissionData[1];
    }

    public void RobotPassed()
    {
        anyRobotsPassed = true;
    }

    public void RobotKilled()
    {
        anyRobotsKilled = true;
        MissionData[0]++;
    }

    public void CoinCollected()
    {
        anyCoinsCollected = true;
        MissionData[28]++;
    }
}
