using UnityEngine;

public class OrbitCamera : MonoBehaviour {

	/// <summary>
	/// /To make your object orbiting we creating a 2 axis of rotation
	/// </summary>
	public Transform target;					// the target object which will become distance between camera and target
	public float distance = 10.0f;				// distance between camera and target

	public float xSpeed = 5.0f;					// increament of y axis
	public float ySpeed = 120.0f;				// increament of x axis

	public float yMinLimit = -20f;				// clamp down an angle of y axis
	public float yMaxLimit = 80f;				// clamp up an angle of x axis

	public float x = 0;							// to move the composition of x
	public float y = 0;							// to move the composition of y

	public float smoothX =  0;
	public float smoothY =  0;

	// Use this for initialization
	void	Start () {
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}

	void    LateUpdate () {
		if (target) {

			x += xSpeed * 0.02f + 20f * Time.deltaTime;

			smoothX = Mathf.Lerp(smoothX, x, Time.deltaTime * 5f);
			smoothY = Mathf.Lerp(smoothY, y, Time.deltaTime * 5f);

			y = ClampAngle(y, yMinLimit, yMaxLimit);	// this is the method to clamp the angle only for y axis

			Quaternion rotation = Quaternion.Euler(smoothY, smoothX, 0);

			Vector3 position = rotation * new Vector3 (0.0f, 0.0f, -distance) + target.position;

			transform.rotation = rotation;

			transform.position = position;
		}
	}

	static float    ClampAngle (float angle, float min, float max) {
		// to make the camera object move in circle motion
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);	// we need to use mathf class to clamp angle
	}
}
