/*
 * Each push turns the diverter hinge's motor on or off.
 */
using UnityEngine;

public class DiverterButton : MonoBehaviour
{

    public HingeJoint diverterJoint;

    public void OnPushButton()
    {
        diverterJoint.useMotor = !diverterJoint.useMotor;
    }
}
