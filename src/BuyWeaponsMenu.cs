/*
 * Runs a weapon purchase screen driven by touch. On each frame with no message or shop open, it
 * hit-tests touches against 2D colliders named "0" to "9" and "CloseButton". A touch that ends on
 * a weapon collider asks UpgradeManager to buy that index. UpdateMoney then refreshes the money
 * label, and CheckSprites redraws the ten icons from UpgradeManager.Weapons. The tenth weapon
 * stays locked until the first nine are all nonzero. Two coroutines slide panels: one hands over
 * to the shop, and the other returns to the upgrade panel and switches this menu off.
 */
using UnityEngine;
using System.Collections;

public class BuyWeaponsMenu : MonoBehaviour {

    public GameObject UpgradeFirstMessage;

    public GameObject Shop;
    /// <summary>
    /// These are the off-screen and on-screen positions shared by both slide coroutines: panels
    /// leave by moving from endPos to startPos and arrive by moving from startPos to endPos.
    /// </summary>
    public Vector3 startPos;
    public Vector3 endPos;
    public float AnimateTime;
    public Transform UpgradeTransform;

    public TextMesh MoneyText;

    /// <summary>
    /// OffSprites, OnSprites and Sprs are read by index 0 to 9, so each needs at least ten entries
    /// in the same weapon order as UpgradeManager.Weapons.
    /// </summary>
    public Sprite[] OffSprites;
    public Sprite[] OnSprites;
    public SpriteRenderer[] Sprs;
    public Sprite LockedSprite;
    public Transform SelectedWeaponTransform;

    /// <summary>
    /// Touches are ignored while the upgrade-first message or the shop is showing, so taps on those
    /// layers do not also buy weapons here.
    /// </summary>
    void Update () {
        if (!UpgradeFirstMessage.activeInHierarchy && !Shop.activeInHierarchy) {
            DetectTouch ();
        }
    }

    void OnEnable () {
        UpdateMoney ();
    }

    /// <summary>
    /// Called on enable and after each purchase, so the label and icons show the result of
    /// BuyWeapon.
    /// </summary>
    void UpdateMoney () {
        MoneyText.text = GameManager.Instance.Money.ToString ();
        CheckSprites ();
    }

    void CheckSprites () {

        bool allOn = true;
        // A Weapons value of 0 counts as not owned and shows the off sprite; any other value shows
        // the on sprite.
        for (int i = 0; i < 9; i++) {
            if (UpgradeManager.Instance.Weapons [i] == 0) {
                allOn = false;
                Sprs [i].sprite = OffSprites [i];
            } else {
                Sprs [i].sprite = OnSprites [i];
            }
        }

        // Slot 9 shows LockedSprite until all of slots 0 to 8 are nonzero; only then does it show
        // its own off or on sprite.
        if (!allOn) {
            Sprs [9].sprite = LockedSprite;
        } else {
            if (UpgradeManager.Instance.Weapons [9] == 0) {
                Sprs [9].sprite = OffSprites [9];
            } else {
                Sprs [9].sprite = OnSprites [9];
            }
        }

        // Moves the selection marker onto the icon of Player.defaultWeapon, which must be between
        // 0 and 9 to index Sprs.
        SelectedWeaponTransform.position = Sprs [Player.Instance.defaultWeapon].transform.position;
    }

    void DetectTouch () {

        if (Input.touches.Length > 0) {

            // Every touch is checked, and a purchase happens only on the frame a touch ends over a
            // collider, so holding a finger down does not repeat the buy.
            for (int i = 0; i < Input.touches.Length; i++) {

                Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint (Input.GetTouch (i).position);

                Vector2 touchPosition = new Vector2 (touchWorldPos.x, touchWorldPos.y);

                // OverlapPoint yields one collider at the point, and the branch below picks the
                // action by that object's name.
                Collider2D targetObject = Physics2D.OverlapPoint (touchPosition);

                if (targetObject != null) {

                    if (targetObject.gameObject.name == "0") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayPickUp ();
                            UpgradeManager.Instance.BuyWeapon (0);
                            UpdateMoney ();
                        }
                    } else if (targetObject.gameObject.name == "1") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayPickUp ();
                            UpgradeManager.Instance.BuyWeapon (1);
                            UpdateMoney ();
                        }
                    } else if (targetObject.gameObject.name == "2") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayPickUp ();
                            UpgradeManager.Instance.BuyWeapon (2);
                            UpdateMoney ();
                        }
                    } else if (targetObject.gameObject.name == "3") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayPickUp ();
                            UpgradeManager.Instance.BuyWeapon (3);
                            UpdateMoney ();
                        }
                    } else if (targetObject.gameObject.name == "4") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayPickUp ();
                            UpgradeManager.Instance.BuyWeapon (4);
                            UpdateMoney ();
                        }
                    } else if (targetObject.gameObject.name == "5") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayPickUp ();
                            UpgradeManager.Instance.BuyWeapon (5);
                            UpdateMoney ();
                        }
                    } else if (targetObject.gameObject.name == "6") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayPickUp ();
                            UpgradeManager.Instance.BuyWeapon (6);
                            UpdateMoney ();
                        }
                    } else if (targetObject.gameObject.name == "7") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayPickUp ();
                            UpgradeManager.Instance.BuyWeapon (7);
                            UpdateMoney ();
                        }
                    } else if (targetObject.gameObject.name == "8") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayPickUp ();
                            UpgradeManager.Instance.BuyWeapon (8);
                            UpdateMoney ();
                        }
                    } else if (targetObject.gameObject.name == "9") {
                        
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayPickUp ();
                            // This repeats the rule in CheckSprites: weapon 9 is bought only when
                            // weapons 0 to 8 are all nonzero. Otherwise the message is shown, and
                            // through Update it blocks further touches on this menu.
                            bool isAll = true;
                            for (int x = 0; x < 9; x++) {
                                if (UpgradeManager.Instance.Weapons [x] == 0) {
                                    isAll = false;
                                }
                            }

                            if (isAll) {
                                UpgradeManager.Instance.BuyWeapon (9);
                                UpdateMoney ();
                            } else {
                                UpgradeFirstMessage.SetActive (true);
                            }
                        }
                    } else if (targetObject.gameObject.name == "CloseButton") {
                        if (Input.touches [i].phase == TouchPhase.Ended) {
                            SoundManager.Instance.PlayButton ();
                            CloseMenu ();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Activates the shop, stores this menu's transform in the shop's LastObject, then slides this
    /// menu out and the shop in. This menu stays active afterwards, with touches skipped while the
    /// shop is active.
    /// </summary>
    public void OpenShop () {
        Shop.SetActive (true);
        Shop.GetComponent<ShopMenu> ().LastObject = transform;
        StartCoroutine (AnimateIn (transform, Shop.transform));
    }

    /// <summary>
    /// Slides this menu out and UpgradeTransform in; AnimateOut deactivates this menu when it is
    /// done.
    /// </summary>
    void CloseMenu () {
        StartCoroutine (AnimateOut (transform, UpgradeTransform));
    }

    /// <summary>
    /// Two-phase slide: trOut moves from endPos to startPos over AnimateTime, then the counter
    /// restarts and trIn moves from startPos to endPos over the same time, about twice AnimateTime
    /// in all. With AnimateTime 0.5 and 0.1 s frames, phase one ends on the fifth frame and phase
    /// two on the tenth.
    /// </summary>
    IEnumerator AnimateOut (Transform trOut, Transform trIn) {
        float counter = 0f;
        bool goingOut = true;

        // Both transforms snap to their starting points first, so the slide begins the same way
        // whatever their earlier positions were.
        trOut.position = endPos;
        trIn.position = startPos;

        while (true) {

            counter += Time.deltaTime;

            if (goingOut) {
                // Vector3.Lerp clamps its fraction to 0..1, so a counter past AnimateTime on the
                // last frame does not overshoot.
                trOut.position = Vector3.Lerp (endPos, startPos, counter / AnimateTime);
                if (counter >= AnimateTime) {
                    trOut.position = startPos;

                    counter = 0f;
                    goingOut = false;
                }
            } else {
                trIn.position = Vector3.Lerp (startPos, endPos, counter / AnimateTime);
                if (counter >= AnimateTime) {
                    trIn.position = endPos;

                    // This is the one step AnimateIn lacks: the menu switches itself off once the
                    // upgrade panel is in place, and its next OnEnable refreshes the money
                    // display.
                    gameObject.SetActive (false);

                    yield break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Same two-phase slide as AnimateOut, but nothing is deactivated at the end.
    /// </summary>
    IEnumerator AnimateIn (Transform trOut, Transform trIn) {
        float counter = 0f;
        bool goingOut = true;

        trOut.position = endPos;
        trIn.position = startPos;

        while (true) {

            counter += Time.deltaTime;

            if (goingOut) {
                trOut.position = Vector3.Lerp (endPos, startPos, counter / AnimateTime);
                if (counter >= AnimateTime) {
                    trOut.position = startPos;

                    counter = 0f;
                    goingOut = false;
                }
            } else {
                trIn.position = Vector3.Lerp (startPos, endPos, counter / AnimateTime);
                if (counter >= AnimateTime) {
                    trIn.position = endPos;

                    yield break;
                }
            }

            yield return null;
        }
    }

}
