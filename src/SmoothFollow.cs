using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollow : MonoBehaviour
{

	// The target we are following
	public GameObject Target;
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;

	/// <summary>
	/// Higher damping values make the camera reach the target height and angle faster; the value is
	/// scaled by Time.deltaTime, so it behaves the same at any frame rate.
	/// </summary>
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	void  LateUpdate ()
	{

		// Logs and does nothing on every frame while no target is assigned, leaving the camera
		// where it is.
		if (Target == null) {
			Debug.LogError("SmoothFollow: LateUpdate: Has No Target");
			return;
		}

		// We store the target's current rotation into a temporary variable.
		Transform TargetTransform = Target.transform;
		// Only the yaw is followed; pitch and roll of the target never tilt the camera.
		float targetRotationAngle = TargetTransform.eulerAngles.y;
        float targetHeight = TargetTransform.position.y + height;

		// Get the  current rotation angle of the Y axis and the height of the camera
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// We damp the current rotation around the y-axis towards the target's
		// rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, targetRotationAngle, rotationDamping * Time.deltaTime);

		// Damp down or up to the target height.
		currentHeight = Mathf.Lerp(currentHeight, targetHeight, heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance away from target
		transform.position = TargetTransform.position;
		// Puts the camera distance units behind the target along the damped heading, for example
		// 10 units behind when distance is 10.
		transform.position -= currentRotation * Vector3.forward * distance;

		// Set the height of the camera 
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

		// Always look at the target
		transform.LookAt (TargetTransform);
	}
}
