/*
 * Scrolls a background layer left each frame at a speed chosen by BackgroundIndex: indexes 0 and 3
 * use their own factor times GameSpeed, and 5 uses GameSpeed alone.
 */
using UnityEngine;

public class MoveBackground : MonoBehaviour
{
    float moveAmount;
    public int BackgroundIndex;
    void Update()
    {
        // Any other index leaves moveAmount unchanged, which is 0 unless a branch has matched
        // before.
        if (BackgroundIndex == 0) moveAmount = GameManager.Instance.BackgroundSpeed_0 * GameManager.Instance.GameSpeed;
        else if (BackgroundIndex == 3) moveAmount = GameManager.Instance.BackgroundSpeed_3 * GameManager.Instance.GameSpeed;
        else if (BackgroundIndex == 5) moveAmount = GameManager.Instance.GameSpeed;
        gameObject.transform.position -= Vector3.right * moveAmount * Time.deltaTime;
    }
}
