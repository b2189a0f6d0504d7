using UnityEngine;
using Xunit;

// The engine state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads a scene of the example afresh, as a player's device would on a first run, and delivers a player's contacts.
static class Game {
	public static void Load(string scene, int carIndex = 0) {
		// Clearing every pref makes each test a first run; the car choice is stored after.
		PlayerPrefs.DeleteAll();
		if (carIndex > 0)
			PlayerPrefs.SetInt("CarIndex", carIndex);
		// An earlier test may have paused time or muted sound; these undo that.
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Reload(scene);
	}

	// Loads a scene keeping what is stored, as the game does between scenes.
	public static void Reload(string scene) {
		Scenes.Load(scene);
		// One 0.02 s frame lets the scene's scripts set up before the test reads them.
		PlayerLoop.Frame(0.02f);
	}

	/// <summary>
	/// The player's car is found by the "Player" tag.
	/// </summary>
	public static GameObject Car => GameObject.FindGameObjectWithTag("Player");
	public static PlayerHandler Player => Car.GetComponent<PlayerHandler>();

	public static void Touch(string contact) {
		Car.SendMessage("OnTriggerEnter", GameObject.Find(contact).GetComponent<Collider>());
	}

	public static void Drive(float metresPerSecond) {
		Car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, metresPerSecond);
	}
}
