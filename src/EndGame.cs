/*
 * Shows the end-of-run summary. On enable it clears the labels, and a coroutine reveals distance,
 * kills, coins and the total, one step per AnimateTime. It then adds the total to Money, saves
 * PlayerPrefs and shows the OK button. A touch ending on the object named "EndGameOk" plays a
 * sound, requests an ad and returns to the main menu.
 */
using UnityEngine;
using System.Collections;

public class EndGame : MonoBehaviour {

    public TextMesh DistanceText;
    public TextMesh KillsText;
    public TextMesh TotalText;
    public TextMesh CoinsText;

    public GameObject OkButton;
    public GameObject MenuMain;

    public float AnimateTime;
    public float NumbersPerSecond;

    void OnEnable () {
        DistanceText.text = string.Empty;
        KillsText.text = string.Empty;
        TotalText.text = string.Empty;
        CoinsText.text = string.Empty;
        StartCoroutine ("AnimateEndText");
    }

    void Update () {
        DetectTouch ();
    }

    void DetectTouch () {

        if (Input.touches.Length > 0) {

            for (int i = 0; i < Input.touches.Length; i++) {

                Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint (Input.GetTouch (i).position);

                Vector2 touchPosition = new Vector2 (touchWorldPos.x, touchWorldPos.y);

                Collider2D targetObject = Physics2D.OverlapPoint (touchPosition);

                if (targetObject != null) {

                    if (targetObject.gameObject.name == "EndGameOk") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayButton ();
                            Debug.Log("DemandingAd");
                            AdManager.Instance.ShowAd();
                            Closing ();
                        }
                    }
                }

            }
        }
    }

    IEnumerator AnimateEndText () {

        float counter = 0f;

        int step = 0;
        // Distance is scaled by 20 and floored, so a Distance of 12.34 shows 246.
        int theDist = Mathf.FloorToInt (GameManager.Instance.Distance * 20f);
        int theKills = GameManager.Instance.Kills;
        int totalAmount = 0;

        while (true) {
            counter += Time.deltaTime;
            if (counter >= AnimateTime) {

                if (step == 0) {
                    DistanceText.text = theDist.ToString ();
                    step++;
                    counter = 0f;
                } else if (step == 1) {
                    KillsText.text = theKills.ToString ();
                    step++;
                    counter = 0f;
                } else if (step == 2) {
                    // Coins is read live here and in the next step, while distance and kills were
                    // captured when the coroutine began.
                    CoinsText.text = GameManager.Instance.Coins.ToString ();
                    step++;
                    counter = 0f;
                } else if (step == 3) {
                    // Integer division drops the remainder of theDist / 8; with 30 coins, 5 kills
                    // and distance 246, the total is 30 + 10 + 30 = 70.
                    totalAmount = GameManager.Instance.Coins + theKills * 2 + theDist / 8;
                    TotalText.text = totalAmount.ToString ();
                    step++;
                    counter = 0f;
                } else if (step == 4) {
                    // Coins is cleared right after being added to Money, so it is not counted a
                    // second time.
                    GameManager.Instance.Money += totalAmount;
                    GameManager.Instance.Coins = 0;
                    GameManager.Instance.UpdateMoney ();
                    step++;
                    counter = 0f;
                } else if (step == 5) {
                    // This step is reached about six AnimateTime periods after enabling;
                    // PlayerPrefs.Save writes any preferences set so far to disk.
                    OkButton.SetActive (true);
                    PlayerPrefs.Save ();
                    yield break;
                }

            }

            yield return null;
        }
    }

    /// <summary>
    /// Only the distance and kills labels are cleared here; the other two are cleared by the next
    /// OnEnable. Deactivating this object also stops AnimateEndText if it is still running.
    /// </summary>
    void Closing () {
        DistanceText.text = string.Empty;
        KillsText.text = string.Empty;
        OkButton.SetActive (false);
        MenuMain.SetActive (true);
        gameObject.SetActive (false);
    }
}
