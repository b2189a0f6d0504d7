/*
 * When a collider on the "Vehicle" layer enters the trigger, the Player's wheels lose sideways
 * grip for 2 seconds. Slip spins the car with a yaw torque, sets each wheel's sideways stiffness
 * to targetSlip and turns on oil skidmarks. The slips counter tracks overlapping runs, so the
 * first run saves the original stiffness and the last run restores it.
 */
using UnityEngine;
using System.Collections;

public class Oil : MonoBehaviour {

	public float targetSlip = 0.25f;
	public WheelCollider[] wheelColliders;
	float[] defaultSlips;
	WheelFrictionCurve[] frictionCurves;
	RCCSkidmarks skidmarks;
	int slips;

	void Start () {
	}
	
	void OnTriggerEnter (Collider col) {

		if (col.gameObject.layer != LayerMask.NameToLayer ("Vehicle"))
			return;
		
		StartCoroutine ("Slip");
	}

	IEnumerator Slip () {

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		wheelColliders = player.GetComponentsInChildren<WheelCollider>();
		// Example: two entries within 2 s take slips to 1, then 2. The second entry does not
		// overwrite the saved defaults with 0.25. The first run to finish drops slips to 1 and
		// exits, and the second restores the defaults.
		if (slips++ == 0)
			defaultSlips = new float[wheelColliders.Length];
		frictionCurves = new WheelFrictionCurve[wheelColliders.Length];
		
		// ForceMode.Acceleration ignores mass, so the same spin is applied whatever the car
		// weighs.
		player.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * 100000f,ForceMode.Acceleration);

		for (int i = 0; i < wheelColliders.Length; i++) {
			if (slips == 1)
				defaultSlips [i] = wheelColliders [i].sidewaysFriction.stiffness;
			frictionCurves[i] = wheelColliders[i].sidewaysFriction;
			frictionCurves[i].stiffness = targetSlip;
			wheelColliders [i].sidewaysFriction = frictionCurves [i];
			wheelColliders[i].GetComponent<RCCWheelSkidmarks>().oilMarks = true;
		}

		yield return new WaitForSeconds (2f);
		// The grip and skidmarks are restored only when no other Slip run is still active.
		if (--slips > 0)
			yield break;

		for (int i = 0; i < wheelColliders.Length; i++) {	
			frictionCurves[i].stiffness = defaultSlips [i];
			wheelColliders [i].sidewaysFriction = frictionCurves [i];
			wheelColliders[i].GetComponent<RCCWheelSkidmarks>().oilMarks = false;
		}
	}
}
