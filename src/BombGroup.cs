/*
 * Scrolls this group left by GameSpeed units each second.
 */
using UnityEngine;

public class BombGroup : MonoBehaviour {

	void Update () {
        transform.position -= Vector3.right * GameManager.Instance.GameSpeed * Time.deltaTime;
	}
}
