/*
 * Shakes the camera vertically around startPos. Each Shake call starts a coroutine whose amplitude
 * falls linearly from ShakeAmount to zero over ShakeTime. The coroutine pauses while the game is
 * not playing and restores startPos when it finishes.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {

    public float ShakeTime;
    public float ShakeAmount;
    public Vector3 startPos;

    public void Shake () {
        StartCoroutine ("AnimateShake");
    }

    IEnumerator AnimateShake () {

        float counter = 0f;
        float amount = ShakeAmount;

        while (true) {

            if (GameManager.Instance.isPlaying) {

                counter += Time.deltaTime;

                amount = Mathf.Lerp (ShakeAmount, 0f, counter / ShakeTime);

                // The sine of a random angle is between -1 and 1, so each frame's offset lies
                // within plus or minus amount.
                float randomY = Mathf.Sin (Random.Range (0f, 360f) * Mathf.Deg2Rad) * amount;

                transform.position = startPos + Vector3.up * randomY;

                if (counter >= ShakeTime) {
                    transform.position = startPos;
                    yield break;
                }

            }
            yield return null;
        }
    }

}
