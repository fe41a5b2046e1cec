/*
 * Blinks Spr by toggling it every flashTime seconds. While GameStart is set, the first touch to
 * end while the rate dialog is inactive plays a button sound, calls GameManager.DelayInitiate and
 * hides this object.
 */
using UnityEngine;

public class Flashing : MonoBehaviour {

    public float flashTime;

    public SpriteRenderer Spr;

    private float counter = 0f;

    public bool isVisible = true;

    public bool GameStart = true;

    void Update () {

        counter += Time.deltaTime;

        if (counter >= flashTime) {
            if (isVisible) {
                Spr.enabled = false;
            } else {
                Spr.enabled = true;
            }

            isVisible = !isVisible;

            counter = 0f;
        }

        if (GameStart) {
            DetectTouch ();
        }
    }

    void DetectTouch () {
        // Only the first touch is checked.
        if (!RateManager.Instance.gameObject.activeInHierarchy && Input.touches.Length > 0 && Input.touches [0].phase == TouchPhase.Ended) {
            SoundManager.Instance.PlayButton ();
            GameManager.Instance.DelayInitiate ();
            gameObject.SetActive (false);
        }
    }

}
