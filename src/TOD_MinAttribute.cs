/*
 * Stores a lower bound for marking an inspector field; the attribute only holds the number and
 * does no clamping itself.
 */
using UnityEngine;

/// <summary>
/// Minimum inspector property attribute.
/// </summary>
public class TOD_MinAttribute : PropertyAttribute
{
    /// <summary>
    /// Minimum value for the annotated property.
    /// </summary>
    public float min;

    /// <summary>
    /// Create a new instance of TOD_MinAttribute.
    /// </summary>
    public TOD_MinAttribute(float min)
    {
        this.min = min;
    }
}
