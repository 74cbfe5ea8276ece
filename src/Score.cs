using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

    public int levelScore;
    public Text levelScoreText;

    public int totalScore;
    public Text totalScoreText;

    void Awake()
    {
        // Kept across scene loads, so totalScore carries from level to level.
        DontDestroyOnLoad(this);

        // When a Score from an earlier scene is still active, that one is kept with levelScore
        // reset and this new one is destroyed, hidden first so lookups by name find the kept one.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Score");

        foreach (var obj in objs)
        {
            if (obj.activeSelf && obj != this.gameObject)
            {
                var score = obj.GetComponent<Score>();
                score.levelScore = 0;
                score.UpdateText();
                this.gameObject.SetActive(false);
                Destroy(this.gameObject);
                
            }
        }
    }

    public void UpdateText()
    {
        levelScoreText.text = string.Format("Today's Performance Rating: {0}", levelScore);
        totalScoreText.text = string.Format("Overall Performance Rating: {0}", totalScore);
    }
    public void DecrementTally(Package package)
    {
        // Both tallies move together and can go below zero.
        levelScore -= package.GetBoxValue();
        totalScore -= package.GetBoxValue();
        UpdateText();
    }

    public void IncrementTally(Package package)
    {
        levelScore += package.GetBoxValue();
        totalScore += package.GetBoxValue();
        UpdateText();
    }
}
