/*
 * Checks three vehicle accessories in loaded scenes: oil on the road, the showroom orbit camera
 * and the car's projector. Each test loads a scene, acts through SendMessage or by setting
 * transforms, advances time with Scenes.Run and reads back component state.
 */
using UnityEngine;
using Xunit;

public class AccessoryTests {
	/// <summary>
	/// Only the player's car reacts to oil, and the effect lasts two seconds from the latest
	/// contact. A second touch 1 s after the first keeps friction at 0.25 at 2.1 s, past the first
	/// window, and it is back to 1 by 3.1 s.
	/// </summary>
	[Fact]
	public void OilSpinsAVehicleAndLoosensItsWheelsForTwoSeconds() {
		Game.Load("Highway");
		GameObject oil = GameObject.Find("Oil");
		WheelCollider[] wheels = Game.Car.GetComponentsInChildren<WheelCollider>();

		oil.SendMessage("OnTriggerEnter", GameObject.Find("Traffic Car").GetComponent<Collider>());
		Assert.Equal(1, wheels[0].sidewaysFriction.stiffness);

		oil.SendMessage("OnTriggerEnter", Game.Car.GetComponent<Collider>());
		Assert.True(Game.Car.GetComponent<Rigidbody>().angularVelocity.y > 0);
		Assert.All(wheels, w => Assert.Equal(0.25f, w.sidewaysFriction.stiffness));
		Assert.All(wheels, w => Assert.True(w.GetComponent<RCCWheelSkidmarks>().oilMarks));

		Scenes.Run(1.5f);
		Assert.Equal(0.25f, wheels[0].sidewaysFriction.stiffness);
		Scenes.Run(0.3f);
		Assert.All(wheels, w => Assert.Equal(1, w.sidewaysFriction.stiffness));
		Assert.All(wheels, w => Assert.False(w.GetComponent<RCCWheelSkidmarks>().oilMarks));

		oil.SendMessage("OnTriggerEnter", Game.Car.GetComponent<Collider>());
		Scenes.Run(1);
		oil.SendMessage("OnTriggerEnter", Game.Car.GetComponent<Collider>());
		Scenes.Run(1.1f);
		Assert.Equal(0.25f, wheels[0].sidewaysFriction.stiffness);
		Scenes.Run(1);
		Assert.All(wheels, w => Assert.Equal(1, w.sidewaysFriction.stiffness));
		Assert.All(wheels, w => Assert.False(w.GetComponent<RCCWheelSkidmarks>().oilMarks));
	}

	/// <summary>
	/// Starting at a pitch of 85, the camera settles at 80 while it keeps 10 units from its target
	/// and moves round it; with no target it stays where it is.
	/// </summary>
	[Fact]
	public void OrbitCameraCirclesTheShowroomAtItsDistanceWithPitchClamped() {
		Game.Load("MainMenu");
		MenuHandlerMainMenu.Instance.ShowroomMenu();
		OrbitCamera camera = Object.FindObjectOfType<OrbitCamera>();
		camera.transform.rotation = Quaternion.Euler(85, 0, 0);

		Scenes.Run(0.5f);
		Vector3 before = camera.transform.position;
		Scenes.Run(3);
		Assert.Equal(10, Vector3.Distance(camera.transform.position, camera.target.position), 3);
		Assert.True(Vector3.Distance(before, camera.transform.position) > 1);
		Assert.Equal(80, camera.transform.eulerAngles.x, 0);

		camera.target = null;
		before = camera.transform.position;
		Scenes.Run(0.5f);
		Assert.Equal(before, camera.transform.position);
	}

	/// <summary>
	/// The projector's forward points straight down while its yaw matches the car's 30 degrees.
	/// </summary>
	[Fact]
	public void ProjectorPointsDownAndTurnsWithTheCar() {
		Game.Load("Highway");
		Game.Car.transform.rotation = Quaternion.Euler(0, 30, 0);
		Scenes.Run(0.02f);

		Transform projector = Game.Car.GetComponentInChildren<ProjectorRotation>().transform;
		Assert.Equal(-1, projector.forward.y, 3);
		Assert.Equal(30, projector.eulerAngles.y, 2);
	}
}
