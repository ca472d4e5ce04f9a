/*
 * Waits one second after the level loads, then adds a Rigidbody once and spins the object about
 * its X axis.
 */
using UnityEngine;

public class TestRigidbodyScript : MonoBehaviour {

    public bool HasDone;
    
	void Start () {
	
	}
	
	void Update () {
        // HasDone stops this block from running again on later frames.
        if (Time.timeSinceLevelLoad > 1.0f && HasDone == false)
        {
            Rigidbody ThisRigidbody = gameObject.AddComponent<Rigidbody>();
            ThisRigidbody.useGravity = true;
            ThisRigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            ThisRigidbody.AddTorque(new Vector3(11, 0, 0), ForceMode.VelocityChange);

            HasDone = true;
        }
	}
}
