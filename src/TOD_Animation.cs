/*
 * Drifts the cloud UV coordinates each frame from the wind settings and turns the sky billboard
 * transform to follow the vertical coordinate. It needs a TOD_Sky on the same GameObject, which is
 * fetched once in Start and used in every Update.
 */
using UnityEngine;

public class TOD_Animation : MonoBehaviour
{
    /// <summary>
    /// Wind direction in degrees.
    /// </summary>
    [Tooltip("Wind direction in degrees.")]
    public float WindDegrees = 0.0f;

    /// <summary>
    /// Speed of the wind that is acting on the clouds.
    /// </summary>
    [Tooltip("Speed of the wind that is acting on the clouds.")]
    public float WindSpeed = 1.0f;

    /// <summary>
    /// UV animation coordinates for clouds.
    /// </summary>
    public Vector3 CloudUV { get; set; }

    /// <summary>
    /// UV offset derived from the current position and rotation.
    /// </summary>
    public Vector3 OffsetUV
    {
        get
        {
            // Example: position (10000, 0, 0) gives (1, 0, 0) before it is turned by the negative
            // yaw.
            Vector3 offset = transform.position * 0.0001f;
            Quaternion rotation = Quaternion.Euler(0.0f, -transform.rotation.eulerAngles.y, 0.0f);
            return rotation * offset;
        }
    }

    private TOD_Sky sky;

    protected void Start()
    {
        sky = GetComponent<TOD_Sky>();

        CloudUV = new Vector3(Random.value, Random.value, Random.value);
    }

    protected void Update()
    {
        float x = Mathf.Sin(Mathf.Deg2Rad * WindDegrees);
        float z = Mathf.Cos(Mathf.Deg2Rad * WindDegrees);

        float delta = 0.001f * Time.deltaTime;
        float amount = WindSpeed * delta;

        float u = CloudUV.x;
        float v = CloudUV.y;
        float w = CloudUV.z;

        v += delta * 0.1f;
        u -= amount * x;
        w -= amount * z;

        // Subtracting the floor keeps each value in [0, 1), so -0.2 becomes 0.8.
        u -= Mathf.Floor(u);
        v -= Mathf.Floor(v);
        w -= Mathf.Floor(w);

        CloudUV = new Vector3(u, v, w);

        // v grows by 0.0001 per second, so this turns about 0.036 degrees per second and completes
        // one full turn each time v wraps.
        sky.Components.BillboardTransform.localRotation = Quaternion.Euler(0.0f, v * 360.0f, 0.0f);
    }
}
