/*
 * Handles the pause screen by touch. Each touch is mapped to world space, the collider under it is
 * found, and that GameObject's name picks the action when the touch ends. Pause freezes time and
 * saves the previous time scale, and Resume restores it. Retry and ExitGame end the run through
 * MissionManager.EndGame and clear the scene, then either start a new run or show the main menu.
 * The sound toggles flip SoundManager state and swap the button sprites to match.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{

    public GameObject PauseMenuObject, MainMenuObject, PauseButton;
    public SpriteRenderer MusicSpr, FxSpr;
    public Sprite MusicOn, MusicOff, FxOn, FxOff;
    /// <summary>
    /// Time scale saved at pause; it starts at 1, so a Resume before any pause gives normal speed.
    /// </summary>
    float oldTime = 1;

    void Update()
    {
        DetectTouch();
    }

    void DetectTouch()
    {
        if (Input.touches.Length > 0)
        {
            for (int k = 0; k < Input.touches.Length; k++)
            {
                // Its x and y also become the player's start point after Retry or Resume.
                Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(k).position);
                Vector2 touchPos = new Vector2(wp.x, wp.y);
                Collider2D hit = Physics2D.OverlapPoint(touchPos);

                if (hit != null)
                {
                    //Pause Button
                    if (hit.gameObject.name == "PauseButton")
                    {
                        if (Input.touches[k].phase == TouchPhase.Ended)
                        {
                            SoundManager.Instance.PlayButton();
                            PauseMenuObject.SetActive(true);
                            PauseButton.SetActive(false);
                            // With isPlaying false, MissionManager stops tracking, so mission
                            // counters hold still while paused.
                            GameManager.Instance.isPlaying = false;
                            Player.Instance.shooting = false;
                            oldTime = Time.timeScale;
                            Camera.main.transform.position = new Vector3(0, 0, -10);
                            // A time scale of 0 stops scaled deltaTime, which freezes time-driven
                            // movement until Resume or Retry sets the scale again.
                            Time.timeScale = 0;
                            Resources.UnloadUnusedAssets();

                            if (SoundManager.Instance.MusicOn) MusicSpr.sprite = MusicOn;
                            else MusicSpr.sprite = MusicOff;
                            if (SoundManager.Instance.FxOn) FxSpr.sprite = FxOn;
                            else FxSpr.sprite = FxOff;
                        }
                    }
                    else if (hit.gameObject.name == "ExitGame")
                    {
                        if (Input.touches[k].phase == TouchPhase.Ended)
                        {
                            SoundManager.Instance.PlayButton();
                            PauseMenuObject.SetActive(false);
                            // Setting Dead keeps MissionManager.Update from tracking, even though
                            // isPlaying is true.
                            GameManager.Instance.Dead = true;
                            GameManager.Instance.isPlaying = true;
                            GameManager.Instance.ClearScene();
                            MissionManager.Instance.EndGame();
                            MainMenuObject.SetActive(true);
                            Time.timeScale = 1f;
                        }
                    }
                    else if (hit.gameObject.name == "Retry")
                    {
                        if (Input.touches[k].phase == TouchPhase.Ended)
                        {
                            SoundManager.Instance.PlayButton();
                            // EndGame runs before ClearScene and InitiateGame, so this run's
                            // mission counts are banked before the new run starts.
                            MissionManager.Instance.EndGame();
                            PauseMenuObject.SetActive(false);
                            GameManager.Instance.ClearScene();
                            GameManager.Instance.InitiateGame();
                            // Retry always resumes at scale 1, not at the saved oldTime.
                            Time.timeScale = 1;
                            Player.Instance.StartPos = new Vector3(wp.x, wp.y, 0);
                            Player.Instance.PlayerStart = Player.Instance.transform.position;
                            Player.Instance.EndPos = Player.Instance.StartPos;
                        }
                    }
                    else if (hit.gameObject.name == "Resume")
                    {
                        if (Input.touches[k].phase == TouchPhase.Ended)
                        {
                            SoundManager.Instance.PlayButton();
                            PauseMenuObject.SetActive(false);
                            PauseButton.SetActive(true);
                            GameManager.Instance.isPlaying = true;
                            // Restores whatever scale was in effect at pause, e.g. a slowed scale.
                            Time.timeScale = oldTime;
                            Player.Instance.StartPos = new Vector3(wp.x, wp.y, 0);
                            Player.Instance.PlayerStart = Player.Instance.transform.position;
                            Player.Instance.EndPos = Player.Instance.StartPos;
                        }
                    }
                    else if (hit.gameObject.name == "FxButton") //Fx button
                    {
                        if (Input.touches[k].phase == TouchPhase.Ended)
                        {
                            FxButton();
                        }
                    }
                    else if (hit.gameObject.name == "MusicButton")
                    {
                        if (Input.touches[k].phase == TouchPhase.Ended)
                        {
                            MusicButton();
                        }
                    }
                }
            }
        }
    }

    void MusicButton()
    {
        SoundManager.Instance.MuteMusic();
        // The sprite follows MusicOn as read after MuteMusic returns.
        if (SoundManager.Instance.MusicOn) MusicSpr.sprite = MusicOn;
        else MusicSpr.sprite = MusicOff;
    }

    void FxButton()
    {
        SoundManager.Instance.MuteFx();
        if (SoundManager.Instance.FxOn) FxSpr.sprite = FxOn;
        else FxSpr.sprite = FxOff;
    }
}
