/*
 * Lets each player grab, throw and press things with their own buttons, whose names end in the
 * PlayerIndex of the ThirdPersonUserControl on this object. Red and Blue grab a nearby package of
 * that colour when the hands are empty and throw the held one otherwise. Yellow toggles every
 * diverter button in reach.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class CharacterInteract : MonoBehaviour
{

    Ray ray;
    RaycastHit hit;

    private Transform heldObject;
    private ThirdPersonUserControl thirdPersonControl;
    public float throwPower = 1000f;

    int packagelayerMask = 1 << 8; //The package layer
    int buttonlayerMask = 1 << 9; //The button layer

    void Start()
    {
        thirdPersonControl = GetComponent<ThirdPersonUserControl>();
    }

    // Update is called once per frame
    void Update()
    {
        // When something is held, either colour button throws it whatever its colour. Only
        // grabbing checks colour.
        if (Input.GetButtonDown("Red" + thirdPersonControl.PlayerIndex))
        {
            if (heldObject == null)
            {
                GrabPackage(Package.BoxColors.Red);
            }
            else
            {
                ReleasePackage();
            }

        }

        if (Input.GetButtonDown("Blue" + thirdPersonControl.PlayerIndex))
        {
            if (heldObject == null)
            {
                GrabPackage(Package.BoxColors.Blue);
            }
            else
            {
                ReleasePackage();
            }

        }

        if (Input.GetButtonDown("Yellow" + thirdPersonControl.PlayerIndex))
        {
            PushButton();
        }

        if (Input.GetButtonDown("Start"))
        {
            Time.timeScale = 1;
        }

    }

    private void GrabPackage(Package.BoxColors boxColor)
    {

        //If the ray collides with a package, pick it up

        var hits = Physics.BoxCastAll(transform.position + transform.forward, Vector3.one, transform.forward, transform.rotation, 0.1f, packagelayerMask);

        // The cast sweeps a 2x2x2 box (half-extents of one) from one unit ahead, 0.1 units
        // forward. The first hit of the requested colour is taken.
        foreach (var hit in hits)
        {
            var package = hit.transform.gameObject.GetComponent<Package>();

            if (package.BoxColor == boxColor)
            {
                grabObject(hit.transform);
                break;
            }
        }
    }

    private void PushButton()
    {
        //If the ray collides with a button, push it

        var hits = Physics.BoxCastAll(transform.position + transform.forward, Vector3.one, transform.forward, transform.rotation, 0.1f, buttonlayerMask);
        // Each button in reach is toggled, not just the nearest.
        foreach (var hit in hits)
        {
            var button = hit.transform.gameObject.GetComponentInChildren<DiverterButton>();
            button.OnPushButton();
        }
    }

    void grabObject(Transform t)
    {
        t.SetParent(this.transform); //Set the new parent
        // With the collider off and the body kinematic, the carried box follows its parent without
        // falling or colliding with its carrier.
        t.gameObject.GetComponent<BoxCollider>().enabled = false; //Disable colider

        t.gameObject.GetComponent<Rigidbody>().isKinematic = true;

        t.position = this.transform.position + new Vector3(0, 0.7f, 0) + (this.transform.forward * 0.4f);

        heldObject = t;
    }

    void ReleasePackage()
    {
        var t = heldObject;
        heldObject = null;

        t.SetParent(null);
        t.gameObject.GetComponent<BoxCollider>().enabled = true;

        t.gameObject.GetComponent<Rigidbody>().isKinematic = false;

        // The direction is forward raised by 0.5. For a level character, a throwPower of 1000
        // gives a 1000 forward and 500 upward impulse.
        t.gameObject.GetComponent<Rigidbody>().AddForce((transform.forward + new Vector3(0, 0.5f, 0)) * throwPower, ForceMode.Impulse);

    }
}
