/*
 * Shows this object's renderer only while the sky reports night, rechecked every frame with no
 * fading; Start applies the state before the first frame.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class TOD_RenderAtNight : MonoBehaviour
{
    Renderer rendererComponent;

    protected void Start()
    {
        rendererComponent = GetComponent<Renderer>();
        rendererComponent.enabled = TOD_Sky.Instance.IsNight;
    }

    protected void Update()
    {
        rendererComponent.enabled = TOD_Sky.Instance.IsNight;
    }
}
