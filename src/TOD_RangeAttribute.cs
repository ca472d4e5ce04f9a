/*
 * Stores a lower and an upper bound for marking an inspector field; the constructor copies both as
 * given without checking that min is at most max.
 */
using UnityEngine;

/// <summary>
/// Range inspector property attribute.
/// </summary>
public class TOD_RangeAttribute : PropertyAttribute
{
    /// <summary>
    /// Minimum value for the annotated property.
    /// </summary>
    public float min;

    /// <summary>
    /// Maximum value for the annotated property.
    /// </summary>
    public float max;

    /// <summary>
    /// Create a new instance of TOD_RangeAttribute.
    /// </summary>
    public TOD_RangeAttribute(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
