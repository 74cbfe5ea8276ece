/*
 * Counts the level time down every frame and shows it to two decimals. At zero or below, it
 * activates the end object and freezes time.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndOfLevelTimer : MonoBehaviour {

    public Text text;
    public GameObject ObjectToActivate;
    public float timeLimit = 160;

    private float timeleft;

	// Use this for initialization
	void Start () {
        timeleft = timeLimit;
	}
	
	// Update is called once per frame
	void Update () {
        timeleft -= Time.deltaTime;
        text.text = timeleft.ToString("n2");

        // Once time is frozen deltaTime is zero, so this branch runs again every frame.
        if (timeleft <= 0)
        {
            ObjectToActivate.SetActive(true);
            Time.timeScale = 0f;
        }
	}
}
