/*
 * Starts one spawning coroutine on the sibling BoxMaker for each configured command, so separate
 * flows run at the same time and can overlap.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxScheduler : MonoBehaviour {
		public List<BoxCommand> Commands;

		private BoxCommand command; 
		private BoxMaker boxMaker; 

    void Start () {
        boxMaker = GetComponent<BoxMaker>();
        
        foreach (var c in Commands) {
          StartCoroutine(boxMaker.ScheduleFlow(c.Duration, c.Frequency, c.StartTime, c.BoxColor, c.BoxSize));
        }
    }
}

/// <summary>
/// Inspector-editable settings for one flow. BoxColor defaults to Blue.
/// </summary>
[System.Serializable]
public class BoxCommand {
    public float StartTime;
    
    public float Duration;
    public float Frequency;
    public Package.BoxSizes BoxSize; 
    public Package.BoxColors BoxColor = Package.BoxColors.Blue;
}
