/*
 * Each frame tints the material's glow between colorA and colorB, with the blend going from 0 to 1
 * and back every 2/speed seconds.
 */
using UnityEngine;

public class GlowColorAnimation : MonoBehaviour {
    public Color colorA;
    public Color colorB;
    public float speed;
    public Material glowMaterial;
	
	void Update () {
		Color glowColor = Color.Lerp(colorA, colorB, Mathf.PingPong(Time.time * speed, 1.0f));
		glowMaterial.SetColor("_GlowColorMult", glowColor);
	}
}
