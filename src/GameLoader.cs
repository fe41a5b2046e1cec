/*
 * Loads saved progress from PlayerPrefs into the game's singletons over several frames. It then
 * calls CustomStart on GameManager, Player, MissionManager, UpgradeManager and RateManager in that
 * order, one per frame, and switches itself off. Each CustomStart therefore runs after all saved
 * values are in place.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameLoader : MonoBehaviour {

    // Use this for initialization
    void Start () {
        StartCoroutine ("CustomStart");
    }

    IEnumerator CustomStart () {

		// The loop body runs only once, because it ends in yield break.
		while (true) {

	        // GetInt returns 0 for a missing key, so a first run loads 0 money, zero levels, no
	        // weapons and default weapon 0.
	        GameManager.Instance.Money = PlayerPrefs.GetInt ("Money");
	        GameManager.Instance.BestDistance = PlayerPrefs.GetInt ("Best");

	        UpgradeManager.Instance.HealthLevel = PlayerPrefs.GetInt ("Health");
	        UpgradeManager.Instance.DamageLevel = PlayerPrefs.GetInt ("Damage");

	        for (int i = 0; i < 10; i++) {
	            UpgradeManager.Instance.Weapons [i] = PlayerPrefs.GetInt ("Weapon" + i.ToString ());
	        }

	        Player.Instance.defaultWeapon = PlayerPrefs.GetInt ("Default");

	        yield return null;

	        // Only a stored 1 turns music, effects or the rated flag on; a missing key leaves them
	        // off.
	        if (PlayerPrefs.GetInt ("Music") == 1) {
	            SoundManager.Instance.MusicOn = true;
	        } else {
	            SoundManager.Instance.MusicOn = false;
	        }

	        if (PlayerPrefs.GetInt ("Fx") == 1) {
	            SoundManager.Instance.FxOn = true;
	        } else {
	            SoundManager.Instance.FxOn = false;
	        }

	        if (PlayerPrefs.GetInt ("Rated") == 1) {
	            RateManager.Instance.Rated = true;
	        } else {
	            RateManager.Instance.Rated = false;
	        }

	        // A date written under another locale may not parse; it then reads as DateTime.MinValue
	        // instead of stopping the rest of this loading.
	        DateTime.TryParse (PlayerPrefs.GetString ("Date"), out RateManager.Instance.theFirstDate);
	        RateManager.Instance.rateCount = PlayerPrefs.GetInt ("Rate");

	        yield return null;

	        // There are three mission slots, each stored under M0 to M3 followed by the slot
	        // index; slot 2 reads M02, M12, M22 and M32.
	        for (int i = 0; i < 3; i++) {
	            MissionManager.Instance.CurrentMissions [i].MissionTypeIndex = PlayerPrefs.GetInt ("M0" + i.ToString ());
	            if (PlayerPrefs.GetInt ("M1" + i.ToString ()) == 1) {
	                MissionManager.Instance.CurrentMissions [i].OneLevel = true;
	            } else {
	                MissionManager.Instance.CurrentMissions [i].OneLevel = false;
	            }
	            MissionManager.Instance.CurrentMissions [i].Progress = PlayerPrefs.GetInt ("M2" + i.ToString ());
	            MissionManager.Instance.CurrentMissions [i].Target = PlayerPrefs.GetInt ("M3" + i.ToString ());
	        }

	        yield return null;
	        GameManager.Instance.CustomStart ();
	        yield return null;
	        Player.Instance.CustomStart ();
	        yield return null;
	        MissionManager.Instance.CustomStart ();
	        yield return null;
	        UpgradeManager.Instance.CustomStart ();
	        yield return null;
	        RateManager.Instance.CustomStart ();
	        // Start runs once per component, so reactivating this object later would not load
	        // again.
	        gameObject.SetActive (false);

	        yield break;
	    }
	}
}
