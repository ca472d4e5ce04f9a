/*
 * Orbits this object around a target in each LateUpdate. While the left button is held, input adds
 * to two angular velocities, which build up yaw and pitch. The velocities then decay toward zero,
 * so the view coasts after release. The scroll wheel moves the orbit distance within
 * distanceMin..distanceMax. Start takes the first angles from the current rotation, so the view
 * does not jump on the first frame.
 */
using UnityEngine;

public class OrbitalMouseCamera : MonoBehaviour
{
	public Transform target;
	public float xSpeed;
	public float ySpeed;
	public float distance = 5.0f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	public float distanceMin = .5f;
	public float distanceMax = 15f;
	public float smoothTime;
	private float rotationYAxis = 0.0f;
	private float rotationXAxis = 0.0f;
	private float velocityX = 0.0f;
	private float velocityY = 0.0f;
	
	void Start () 
	{
		var angles = transform.eulerAngles;
		rotationYAxis = angles.y;
		rotationXAxis = angles.x;
	}
	
	void LateUpdate() 
	{
		if (target)
		{
			//For Mouse control
			if(Input.GetAxis("Mouse ScrollWheel") != 0)
			{
				// Adds the scroll value and clamps it: 5 + 0.1 gives 5.1, but 15 + 0.1 stays 15.
				distance = Mathf.Clamp(distance + Input.GetAxis("Mouse ScrollWheel"), distanceMin, distanceMax);
			}
			if(Input.GetMouseButton(0))
			{	
				float _x_ax = Input.GetAxis("Mouse X");
				float _y_ax = Input.GetAxis("Mouse Y");

				//Touch control
				if (Application.platform == RuntimePlatform.Android)
				{
					// On Android the mouse axes are replaced by the first touch's delta, scaled by
					// screen size and dpi, then divided by 20; at 445 dpi and 1920 px width, a 40
					// px x delta gives 40 * 1 * 1 / 20 = 2.
					float _cam_sens = 445.0f / Screen.dpi;
					float _x_val = Input.GetTouch(0).deltaPosition.x * (1920.0f / Screen.width);
					_x_ax = _x_val * _cam_sens;
					float _y_val = Input.GetTouch(0).deltaPosition.y * (1080.0f / Screen.height);
					_y_ax = _y_val * _cam_sens;
					_x_ax /= 20f;
					_y_ax /= 20f;
				}

				velocityX += xSpeed * _x_ax * Time.deltaTime;
				velocityY += ySpeed * _y_ax * Time.deltaTime;

				// Only horizontal velocity is capped, at ±2 degrees per frame; pitch is limited by
				// ClampAngle instead.
				if (Mathf.Abs(velocityX) > 2f)
				{
					velocityX = 2f * Mathf.Sign(velocityX);
				}
			}	
			
			rotationYAxis += velocityX;
			rotationXAxis -= velocityY;
			rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);
				
			Quaternion _fromRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);
			Quaternion _toRotation = Quaternion.Euler(rotationXAxis, rotationYAxis,0);
			Quaternion _rot = _toRotation;
			
			Vector3 _neg_distance = new Vector3(0.0f, 0.0f, -distance);
			// Places the camera distance units behind the target along the rotated forward axis.
			Vector3 _position = _rot * _neg_distance + target.position;
			
			transform.rotation = _rot;
			transform.position = _position;
		
			// Decays both velocities by a Lerp factor of deltaTime * smoothTime; once that factor
			// reaches 1, motion stops at once.
			velocityX = Mathf.Lerp (velocityX, 0f, Time.deltaTime * smoothTime);
			velocityY = Mathf.Lerp (velocityY, 0f, Time.deltaTime * smoothTime);
		}
	}

	/// <summary>
	/// Wraps by one 360 step at most, then clamps into [min, max]; 370 becomes 10, and -380 becomes
	/// -20.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max) 
	{
		if (angle < -360) 
		{
			angle += 360;
		}
		if (angle > 360)
		{
			angle -= 360;
		}
		return Mathf.Clamp (angle, min, max);
	}
}
