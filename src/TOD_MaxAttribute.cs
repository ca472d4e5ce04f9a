/*
 * Stores an upper bound for marking an inspector field; the attribute only holds the number and
 * clamps nothing itself.
 */
using UnityEngine;

/// <summary>
/// Maximum inspector property attribute.
/// </summary>
public class TOD_MaxAttribute : PropertyAttribute
{
    /// <summary>
    /// Maximum value for the annotated property.
    /// </summary>
    public float max;

    /// <summary>
    /// Create a new instance of TOD_MaxAttribute.
    /// </summary>
    public TOD_MaxAttribute(float max)
    {
        this.max = max;
    }
}
