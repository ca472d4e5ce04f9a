/*
 * Cycles a glow across the first three materials of the mesh renderer, moving it on every 0.15
 * seconds.
 */
using UnityEngine;

public class UserPoliceFlashLights : MonoBehaviour
{
	private float TurnTime;
	private int TurnCount;
	private Renderer _renderer;
		// Use this for initialization
	void Start ()
	{
		TurnTime = 0.15f;
		TurnCount = 0;

		_renderer = GetComponent<MeshRenderer>();
	}

	// Update is called once per frame
	void Update ()
	{
		TurnTime -= Time.deltaTime;

		if(TurnTime <= 0.0f)
		{
			// Switches off the lit material, moves the index on and wraps it from 3 back to 0,
			// then lights the next material at strength 2, so materials 0, 1 and 2 take turns.
			_renderer.materials[TurnCount++].SetFloat("_GlowStrength", 0.0f);
			if(TurnCount > 2) { TurnCount = 0; }
			_renderer.materials[TurnCount].SetFloat("_GlowStrength", 2.0f);				
			TurnTime = 0.15f;	
		}
	}
}
