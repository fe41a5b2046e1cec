/*
 * Re-activates every child bullet when the group is enabled, then watches the children and
 * switches the group itself off once none of them is active.
 */
using UnityEngine;
using System.Collections;

public class BulletGroup : MonoBehaviour {

    void OnEnable () {
        //Activate bullets
        foreach (Transform child in transform) {
            child.gameObject.SetActive (true);
        }

        //Start checking if all bullets are disabled
        StartCoroutine ("TimedCheckBullets");
    }

    IEnumerator TimedCheckBullets () {

        float counter = 0f;

        while (true) {

            counter += Time.deltaTime;

            // The counter is never reset, so after the first three seconds the check runs on every
            // frame until the group is disabled, which also stops this coroutine.
            if (counter >= 3f) {
                CheckBullets ();
            }

            yield return null;
        }
    }

    void CheckBullets () {
        foreach (Transform child in transform) {
            if (child.gameObject.activeInHierarchy) {
                return;
            }
        }

        gameObject.SetActive (false);
    }

}
