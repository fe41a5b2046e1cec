/*
 * Shows a pickup label once enabled. It rises MoveAmount units from a point above and to the left
 * of the player while fading from StartColor to EndColor over AnimateTime. It then deactivates
 * itself so the pool can reuse it.
 */
using UnityEngine;
using System.Collections;

public class PickupText : MonoBehaviour {

    public TextMesh TheText;
    public Color StartColor, EndColor;
    public float AnimateTime;
    public Vector3 StartPos, EndPos;
    public float MoveAmount = 1;

    void OnEnable()
    {
        // The coroutine's first pass runs immediately, before the positions below are set, and its
        // position write is replaced by the next line.
        StartCoroutine("AnimateText");
        transform.position = Player.Instance.transform.position + MoveAmount * Vector3.up - 0.5f * Vector3.right;
        StartPos = transform.position;
        EndPos = StartPos + Vector3.up * MoveAmount;
    }

    IEnumerator AnimateText()
    {
        float counter = 0;
        TheText.color = StartColor;
        while (true)
        {
            counter += Time.deltaTime;
            transform.position = Vector3.Lerp(StartPos, EndPos, counter / AnimateTime);
            TheText.color = Color.Lerp(StartColor, EndColor, counter / AnimateTime);

            // Snaps to the final position and color so the end state doesn't depend on frame
            // timing.
            if(counter >= AnimateTime)
            {
                transform.position = EndPos;
                TheText.color = EndColor;
                gameObject.SetActive(false);
                break;
            }

            yield return null;
        }
    }
}
