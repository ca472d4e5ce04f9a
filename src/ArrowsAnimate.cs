/*
 * Scrolls a material's main texture sideways in steps: every Interval seconds the x offset grows
 * by Offset and wraps back to 0 once it reaches 1.
 */
using UnityEngine;

public class ArrowsAnimate : MonoBehaviour 
{
    public float Interval = 0.5f;
    public float Offset = 0.2f;
    private float IntervalEnd = 0.0f;
    private float OffsetX = 0.0f;
    public Material ResMaterial;
    private Material AnimatedMaterial;


	void Start () {
	
	}
	
	void Update () 
    {
        // IntervalEnd starts at 0, so the first frame already shifts the texture.
        IntervalEnd -= Time.deltaTime;
        if (IntervalEnd <= 0.0f)
        {
            OffsetX += Offset;
            if (OffsetX >= 1.0f)
                OffsetX = 0.0f;
            ResMaterial.SetTextureOffset("_MainTex", new Vector2(OffsetX, 0.0f));
            IntervalEnd = Interval;
        }
    }
}
