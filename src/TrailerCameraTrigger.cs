/*
 * Releasing R moves this object backward along its facing direction at three units per second for
 * about one second.
 */
using UnityEngine;

public class TrailerCameraTrigger : MonoBehaviour
{
	public AnimationCurve _curve;
	float AnimTimer;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.R))
		AnimTimer = 1f;            
		
		if (AnimTimer > 0f)
		{
		transform.position += -transform.forward * Time.deltaTime * 3f;
		AnimTimer -= Time.deltaTime;
		}
		
	}
		
		
}
