/*
 * Keeps the altitude, azimuth, distance and size that place a sky billboard, plus a helper that
 * looks for a component on this object and then on each of its ancestors.
 */
using UnityEngine;

public class TOD_Billboard : MonoBehaviour
{
    /// <summary>
    /// Local altitude in degrees.
    /// </summary>
    public float Altitude = 0.0f;

    /// <summary>
    /// Local azimuth in degrees.
    /// </summary>
    public float Azimuth = 0.0f;

    /// <summary>
    /// Distance from the scene pivot to the billboard.
    /// </summary>
    public float Distance = 1.0f;

    /// <summary>
    /// Size of the billboard.
    /// </summary>
    public float Size = 1.0f;

    /// <summary>
    /// Returns the nearest match on the way up to the root, or null when no ancestor has one.
    /// </summary>
    private T GetComponentInParents<T>() where T : Component
    {
        Transform t = transform;
        T component = t.GetComponent<T>();

        while (component == null && t.parent != null)
        {
            t = t.parent;
            component = t.GetComponent<T>();
        }

        return component;
    }
}
