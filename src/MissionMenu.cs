/*
 * Runs the end-of-run mission screen. EndGame refreshes the three mission lines, then a coroutine
 * walks slots 0 to 2. For each completed slot it waits, slides the line off to the right, draws a
 * replacement mission and slides it back in from the left. When all three slots are handled the OK
 * button appears, and a touch ending on it shows EndGameObject and hides this menu. MenuPosition
 * and GamePosition move the whole panel between its two placements.
 */
using System.Collections;
using UnityEngine;

public class MissionMenu : MonoBehaviour
{

    public TextMesh[] MissionTexts;
    public Transform[] MissionItems;
    public Color NormalColor, CompletedColor;
    public float StayTime;
    public float AnimateTime, MenuAnimateTime;
    Vector3 NormalPos, RightPos, LeftPos;
    public float RightAmount, LeftAmount;
    public GameObject OkButton, EndGameObject;
    public Vector3 GamePos, MenuPos;
    public static MissionMenu Instance;
    
    void Awake()
    {
        Instance = this;
        // Starts hidden, so Update and its touch checks only run once something activates this
        // object.
        gameObject.SetActive(false);
    }


    void Update()
    {
        DetectTouch();
    }

    public void MenuPosition()
    {
        StartCoroutine("AnimateMenuPosition");
    }

    /// <summary>
    /// Vector3.Lerp clamps its factor, and the last frame snaps exactly to MenuPos before the loop
    /// ends.
    /// </summary>
    IEnumerator AnimateMenuPosition()
    {
        float counter = 0;
        while (true)
        {
            counter += Time.deltaTime;
            transform.position = Vector3.Lerp(GamePos, MenuPos, counter / MenuAnimateTime);

            if (counter >= MenuAnimateTime)
            {
                transform.position = MenuPos;
                break;
            }
            yield return null;
        }
    }

    public void GamePosition()
    {
        transform.position = GamePos;
    }

    /// <summary>
    /// A completed slot shows the bare description in CompletedColor; otherwise it shows the
    /// prepared TheText, which can include the remaining count.
    /// </summary>
    void UpdateCurrentMission(int i)
    {
        int typeIndex = MissionManager.Instance.CurrentMissions[i].MissionTypeIndex;
        int target = MissionManager.Instance.CurrentMissions[i].Target;
        bool once = MissionManager.Instance.CurrentMissions[i].OneLevel;
        if (MissionManager.Instance.CurrentMissions[i].Completed)
        {
            if (once)
                MissionTexts[i].text = MissionManager.Instance.MissionTypes[typeIndex].DescriptionOnce.Replace("%", target.ToString());
            else MissionTexts[i].text = MissionManager.Instance.MissionTypes[typeIndex].DescriptionNormal.Replace("%", target.ToString());
            MissionTexts[i].color = CompletedColor;
        }
        else
        {
            MissionTexts[i].color = NormalColor;
            MissionTexts[i].text =  MissionManager.Instance.CurrentMissions[i].TheText;
        }
    }

    public void EndGame()
    {
        // Rebuilds TheText first so the lines reflect this run's progress.
        MissionManager.Instance.UpdateMissionDescriptions();
        for (int i = 0; i < 3; i++)
        {
            MissionTexts[i].text = MissionManager.Instance.CurrentMissions[i].TheText;
            if (MissionManager.Instance.CurrentMissions[i].Completed)
                MissionTexts[i].color = CompletedColor;
            else MissionTexts[i].color = NormalColor;
        }
        StartCoroutine("AnimateEndGame");
    }

    IEnumerator AnimateEndGame()
    {
        float counter = 0;
        int step = 0;
        bool isAnimating = false;
        bool firstPhase = true;
        bool staying = true;
        // Positions are captured for each slot, so each line returns to where it started.
        NormalPos = MissionItems[step].position;
        RightPos = NormalPos + Vector3.right * RightAmount;
        LeftPos = NormalPos - Vector3.right * LeftAmount;
        while (true)
        {
            if (isAnimating) //Animating yes
            {
                if (staying)
                {
                    counter += Time.deltaTime;
                    // Each phase resets counter so the next phase times from zero.
                    if (counter >= StayTime)
                    {
                        staying = false;
                        counter = 0;
                    }
                }
                else if (firstPhase)
                {
                    counter += Time.deltaTime;
                    MissionItems[step].position = Vector3.Lerp(NormalPos, RightPos, counter / AnimateTime);
                    if (counter >= AnimateTime)
                    {
                        counter = 0;
                        firstPhase = false;
                        // The swap happens while the line sits at RightPos; the new mission then
                        // enters from LeftPos.
                        MissionManager.Instance.GetNewMission(step);
                        UpdateCurrentMission(step);
                    }
                }
                else
                {
                    counter += Time.deltaTime;
                    MissionItems[step].position = Vector3.Lerp(LeftPos, NormalPos, counter / AnimateTime);
                    if (counter >= AnimateTime)
                    {
                        MissionItems[step].position = NormalPos;
                        counter = 0;
                        isAnimating = false;
                        firstPhase = true;
                        // GetNewMission cleared Completed, so on the next frame the branch below
                        // moves on to the next slot.
                        staying = true;
                    }
                }
            }
            else if (!MissionManager.Instance.CurrentMissions[step].Completed) //Animating no, reset
            {
                step++;
                // After slot 2 the OK button is shown and the coroutine ends.
                if (step >= 3)
                {
                    OkButton.SetActive(true);
                    break;
                }
                else
                {
                    NormalPos = MissionItems[step].position;
                    RightPos = NormalPos + Vector3.right * RightAmount;
                    LeftPos = NormalPos - Vector3.right * LeftAmount;
                }
            }
            else isAnimating = true; //Animating no, no reset
            yield return null;
        }

    }


    void DetectTouch()
    {
        // Touches are tested only while the OK button is showing, and a touch over its collider
        // counts only when it ends.
        if (OkButton.activeInHierarchy && Input.touches.Length > 0)
        {
            for (int k = 0; k < Input.touches.Length; k++)
            {
                Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(k).position);
                Vector2 touchPos = new Vector2(wp.x, wp.y);
                Collider2D hit = Physics2D.OverlapPoint(touchPos);
                if (hit != null && hit.gameObject.name == "OkButton" && Input.touches[k].phase == TouchPhase.Ended)
                {
                    SoundManager.Instance.PlayButton();
                    OkButton.SetActive(false);
                    EndGameObject.SetActive(true);
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
