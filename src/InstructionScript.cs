/*
 * Reveals the next instruction and removes this one KillDelay seconds after the named axis moves,
 * or right away when no axis is named.
 */
using UnityEngine;

public class InstructionScript : MonoBehaviour {

    public GameObject InstructionToActivate;
    public string AxisName;
    public float KillDelay;

	void Update () {
        if (string.IsNullOrEmpty(AxisName) || Input.GetAxis(AxisName) > 0 || Input.GetAxis(AxisName) < 0)
        {
            if (InstructionToActivate != null)
                InstructionToActivate.SetActive(true);

            Destroy(gameObject, KillDelay);
        }
    }
}
