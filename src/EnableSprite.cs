/*
 * Turns Spr back on each time this object is enabled.
 */
using UnityEngine;

public class EnableSprite : MonoBehaviour {

    public SpriteRenderer Spr;

    void OnEnable () {
        Spr.enabled = true;
    }

}
