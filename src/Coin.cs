/*
 * Drives one coin. On enable it glides from its spawn point to a random nearby spot. While the
 * game plays, each frame disables it if it leaves the play area, collects it on player contact, or
 * pulls it toward the player inside a magnet's reach. It also switches itself off once when the
 * player dies.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {

    public LayerMask PlayerLayer;
    public LayerMask MagnetLayer;
    public float MaxCoinDistance;
    public float CoinAnimateTime;

    private bool beganDestroying;

    void OnEnable () {
        beganDestroying = false;
        StartCoroutine ("AnimateCoin");
    }

    IEnumerator AnimateCoin () {

        float counter = 0f;

        // The start point is read at enable time, so a spawner must set the position before
        // activating the coin.
        Vector3 startPos = transform.position;

        // The target is a random point in a square around the start; with MaxCoinDistance 1, the x
        // and y offsets each fall between -1 and 1.
        Vector3 randomPos = startPos + new Vector3 (Random.Range (-MaxCoinDistance, MaxCoinDistance), Random.Range (-MaxCoinDistance, MaxCoinDistance), 0f);

        while (true) {
            counter += Time.deltaTime;

            transform.position = Vector3.Lerp (startPos, randomPos, counter / CoinAnimateTime);

            if (counter >= CoinAnimateTime) {
                transform.position = randomPos;

                yield break;
            }

            yield return null;
        }
    }

    void Update () {
        if (GameManager.Instance.isPlaying) {
            CheckOutOfBounds ();
            CheckTriggers ();
        }

        if (GameManager.Instance.Dead && !beganDestroying) {
            DestroyObject ();
            beganDestroying = true;
        }
    }


    void DestroyObject () {
        gameObject.SetActive (false);
    }


    void CheckOutOfBounds () {

        // Outside x -10..10 or y -8..8, the coin is disabled and its local position is reset to
        // its parent's origin.
        if (transform.position.x < -10f || transform.position.x > 10f) {
            transform.localPosition = Vector3.zero;
            gameObject.SetActive (false);
        } else if (transform.position.y < -8f || transform.position.y > 8f) {
            transform.localPosition = Vector3.zero;
            gameObject.SetActive (false);
        }

    }

    void CheckTriggers () {
        // Both tests use a 0.15 radius, and player contact takes priority over the magnet. The
        // magnet pull moves the coin MagnetSpeed units per second straight toward the player.
        if (Physics2D.OverlapCircle (transform.position, 0.15f, PlayerLayer)) {
            GameManager.Instance.Coins++;
            MissionManager.Instance.CoinCollected ();
            gameObject.SetActive (false);
        } else if (Physics2D.OverlapCircle (transform.position, 0.15f, MagnetLayer)) {
            transform.position += (Player.Instance.transform.position - transform.position).normalized * Player.Instance.MagnetSpeed * Time.deltaTime;
        }
    }

}
