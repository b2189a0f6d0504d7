// Stand-in for Realistic Car Controller, a third-party vehicle asset: the controller reads its speed from the car's Rigidbody and stops control when told; no driving model, no sound.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool canControl = true;
	public float speed;

	void Update()
	{
		speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
	}

	public void StartEngineSound() { }

	void DisableController()
	{
		canControl = false;
	}

	void Crashed()
	{
		canControl = false;
	}
}

public class RCCWheelSkidmarks : MonoBehaviour
{
	public bool oilMarks;
}

public class RCCSkidmarks : MonoBehaviour { }
