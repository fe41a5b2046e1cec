using UnityEngine;

public class BackgroundDisable : MonoBehaviour
{
    public bool isPlanet;

    // Update is called once per frame
	void Update () {
        if (isPlanet)
        {
            // Only planets are hidden, once they pass x of -10.
            if (transform.position.x<-10)
            {
                gameObject.SetActive(false);
            }
        }
	}
}
