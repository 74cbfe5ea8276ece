/*
 * Shows the level and total scores from the persisting Score object found by name, then loads the
 * named level when Start is released.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndOfLevelScreen : MonoBehaviour {

    public string LevelName;
    public Text text;
    public Text SafetyText;

    private Score score;

    void Start()
    {
        var scoreObj = GameObject.Find("Score");
        score = scoreObj.GetComponent<Score>();

        // The scores are read once at Start, so later changes to them are not shown.
        text.text = "Your performance was completely adequate. \nToday's Performance Rating: " 
           + score.levelScore + "\n This Weeks Performance rating: " + score.totalScore + 
           "\nPress START to continue...";

    }

    // Update is called once per frame
    void Update () {
        if (Input.GetButtonUp("Start"))
        {
                Application.LoadLevel(LevelName);
        }
	}
}
