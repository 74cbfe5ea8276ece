/*
 * Spawns packages of one colour and size at this object's position, with a random rotation, on a
 * timed schedule. Each new package's value is charged against the Score object found by name at
 * Start.
 */
using UnityEngine;
using System.Collections;

public class BoxMaker : MonoBehaviour {
    public GameObject prefab;
    private Score score;

    private void Start() {
      var scoreObj = GameObject.Find("Score");
      score = scoreObj.GetComponent<Score>();
    }

    public IEnumerator ScheduleFlow(
      float duration, 
      float frequency, 
      float start, 
      Package.BoxColors boxColor, 
      Package.BoxSizes boxSize
    ) {
      yield return new WaitForSeconds(start);
      // The window opens after the start delay. For example, start 2 and duration 5 spawn from 2 s
      // to 7 s, one package every frequency seconds.
      var endTime = duration + Time.time;
      while (Time.time < endTime) {
        var go = Instantiate(prefab, transform.position, Random.rotation) as GameObject;
        var package = go.GetComponent<Package>();
        package.SetBoxColor(boxColor);
        package.SetBoxSize(boxSize);
        package.SetBoxWeight(boxSize);
        
        // Every spawn is charged up front. A matching catch adds the value back to zero, and a
        // wrong catch takes it off a second time.
        score.DecrementTally(package);
        yield return new WaitForSeconds(frequency);
      }
    }

}
