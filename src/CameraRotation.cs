/*
 * Orbits the camera around a target using left-mouse drags and the scroll wheel, with a spin
 * velocity that eases out after release.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour
{
	public Transform target;

	public float distance = 5f;
	public float xSpeed = 5f;
	public float ySpeed = 5f;

	public float yMinLimit = 10f;
	public float yMaxLimit = 80f;

	public float distanceMin = 0.5f;
	public float distanceMax = 15f;

	public float smoothTime = 2f;

	float rotationXAxis = 28f;
	float rotationYAxis = 0f;

	float velocityX = 0f;
	float velocityY = 0f;

	Quaternion rotation;
	Vector3 position;

	void Start()
	{

	}

	void Update()
	{
		if (target)
		{
			// Drags are ignored while the pointer is over UI, so panels can be used without
			// spinning the view.
			if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButton(0))
			{
				velocityX += xSpeed * Input.GetAxis("Mouse X") * smoothTime;
				velocityY += ySpeed * Input.GetAxis("Mouse Y") * smoothTime;
			}
			rotationYAxis += velocityX;
			rotationXAxis -= velocityY;
			rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);
			// Pitch has been clamped to yMinLimit..yMaxLimit. The +270 yaw offset sets the
			// starting heading.
			rotation = Quaternion.Euler(rotationXAxis, rotationYAxis + 270, 0);
			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);
			// The camera sits 3 units up and distance units back in the orbit frame. For example,
			// distance 5 gives the offset (0,3,-5), which is then rotated.
			Vector3 position_c = new Vector3(0, 3, -distance);
			position = rotation * position_c + target.position;

			transform.rotation = rotation;
			transform.position = position;

			// Each step moves the velocity toward zero by Time.deltaTime*smoothTime, which
			// produces the glide after the mouse is released.
			velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
			velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);
		}
	}

	public static float ClampAngle(float angle, float min, float max)
	{
		// The angle is wrapped into -360..360 before clamping. For example, 370 becomes 10.
		while (angle < -360)
			angle += 360;
		while (angle > 360)
			angle -= 360;
		return Mathf.Clamp(angle, min, max);
	}

}
