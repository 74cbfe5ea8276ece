using UnityEngine;

public class mover : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
      // Moves 0.01 along world z each rendered frame, so speed depends on frame rate.
      GetComponent<Rigidbody> ( ).MovePosition (transform.position+0.01f*Vector3.forward);
	}
}
