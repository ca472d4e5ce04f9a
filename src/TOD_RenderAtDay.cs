/*
 * Shows this object's renderer only while the sky reports day, checked every frame with no fading.
 */
using UnityEngine;

// This component enables or disables the renderer on this object depending on the time of day.
[RequireComponent(typeof(Renderer))]
public class TOD_RenderAtDay : MonoBehaviour
{
    Renderer rendererComponent;

    protected void Start()
    {
        rendererComponent = GetComponent<Renderer>();
        // Applied in Start too, so the first frame is right.
        rendererComponent.enabled = TOD_Sky.Instance.IsDay;
    }

    protected void Update()
    {
        rendererComponent.enabled = TOD_Sky.Instance.IsDay;
    }
}
