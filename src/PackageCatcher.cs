/*
 * Scores each package entering this trigger. It adds the package's value when the colour matches
 * this catcher's and subtracts it otherwise, then destroys the package.
 */
using UnityEngine;

public class PackageCatcher : MonoBehaviour {

    Score score;
    public Package.BoxColors boxColor;

    void Start()
    {
        var scoreObj = GameObject.Find("Score");
        score = scoreObj.GetComponent<Score>();
    }

    void OnTriggerEnter(Collider other)
    {
        var package = other.transform.gameObject.GetComponent<Package>();

        // Colliders without a Package are ignored and left in place.
        if (package != null)
        {
            if (package.BoxColor == boxColor)
            {
                score.IncrementTally(package);
            }
            else if (package.BoxColor != boxColor)
            {
                score.DecrementTally(package);
            }

            Destroy(other.gameObject);
        }
    }


}
