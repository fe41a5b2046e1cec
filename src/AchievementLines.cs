/*
 * Collects every direct child of this object into a list on Awake and hides them, then shows or
 * hides them all at once through the static Instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementLines : MonoBehaviour
{
    public static AchievementLines Instance;
    private List<GameObject> Lines = new List<GameObject>();

	// Use this for initialization
	void Awake () 
    {
        Instance = this;

        foreach (Transform go in transform)
            Lines.Add(go.gameObject);

        DisableLines();
	}

    public void ActivateLines()
    {
        for (int i = 0; i < Lines.Count; i++)
            Lines[i].SetActive(true);
    }

    public void DisableLines()
    {
        for (int i = 0; i < Lines.Count; i++)
            Lines[i].SetActive(false);
    }
}
