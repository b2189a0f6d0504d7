/*
 * Builds the game's scenes and prefabs in code and lets a caller load scenes and run frames.
 * Static initializers make the two car prefabs first. The static constructor then stores the Taken
 * Points prefab and registers one builder per scene, and the order of registration gives the build
 * index. MainMenu and Stage create a scene's objects and fill its handlers' public fields.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The game's scenes and prefabs, built in code since Unity's scene files are not written. Build order: 0 Splash, 1 MainMenu, 2 Highway, 3 Arena.
public static class Scenes {
	/// <summary>
	/// These are made before the static constructor body runs. Car keeps each one as a prefab, out
	/// of the scene. This index is the one Showroom and SceneVehicleSpawner read from the saved
	/// CarIndex, so index 1 is the jeep.
	/// </summary>
	public static readonly GameObject[] cars = { Car("Sports Car"), Car("Jeep") };
	static readonly Sprite soundOn = new Sprite { name = "Sound On" }, soundOff = new Sprite { name = "Sound Off" };

	static Scenes() {
		GameObject takenPoints = Node("Taken Points");
		Node("Points", takenPoints).AddComponent<Text>();
		// Put also takes the prefab and its Points child out of the scene list, so Find no longer
		// sees them.
		Resources.Put("Taken Points", takenPoints);

		SceneManager.AddScene("Splash", () => { });
		SceneManager.AddScene("MainMenu", MainMenu);
		SceneManager.AddScene("Highway", () => Stage(SceneVehicleSpawner.GameType.highwayMode));
		SceneManager.AddScene("Arena", () => Stage(SceneVehicleSpawner.GameType.arenaMode));
	}

	public static void Load(string scene) {
		SceneManager.LoadScene(scene);
	}

	// Runs frames of 20 ms for the given time.
	public static void Run(float seconds) {
		// The count is rounded, not truncated: 0.1 s gives 5 frames and 3.6 s gives 180, even if
		// the float division lands just under the whole number.
		for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
			PlayerLoop.Frame(0.02f);
	}

	/// <summary>
	/// A null or destroyed parent fails the Unity-style bool test and leaves the node at the root.
	/// An inactive node and its children are not woken at scene load; their Awake waits for
	/// SetActive(true).
	/// </summary>
	static GameObject Node(string name, GameObject parent = null, bool active = true) {
		GameObject node = new GameObject(name);
		node.transform.SetParent(parent ? parent.transform : null);
		node.SetActive(active);
		return node;
	}

	static GameObject Car(string name) {
		GameObject car = Node(name);
		car.tag = "Player";
		// Layers are numbered from 8 in the order their names are first asked for. When no other
		// name came earlier, Vehicle gets 8 here and TrafficCar gets 9 in Stage.
		car.layer = LayerMask.NameToLayer("Vehicle");
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		car.AddComponent<RCCCarControllerV2>();
		for (int i = 0; i < 4; i++) {
			GameObject wheel = Node("Wheel " + i, car);
			wheel.AddComponent<WheelCollider>();
			wheel.AddComponent<RCCWheelSkidmarks>();
		}
		Node("Headlight", car).AddComponent<Light>().flare = new Flare();
		Node("Projector", car).AddComponent<ProjectorRotation>();
		Resources.Put("Cars/" + name, car);
		return car;
	}

	static AudioClip Clip(string name, float seconds) {
		// The clip is mono at 44100 Hz, so length comes back as the seconds given: 3 s is 132300
		// samples.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static GameObject Contact(string tag) {
		GameObject contact = Node(tag);
		contact.tag = tag;
		contact.AddComponent<Collider>();
		return contact;
	}

	static Image SoundButton(GameObject optionsMenu) {
		return Node("Sound Button", optionsMenu).AddComponent<Image>();
	}

	static void MainMenu() {
		// Fields are set after the component is added, and its Awake still sees them. LoadScene
		// builds with building set and wakes the scene only after this method returns.
		MenuHandlerMainMenu menu = Node("Menu Handler").AddComponent<MenuHandlerMainMenu>();
		GameObject canvas = Node("Menu Canvas");
		menu.coinsLabel = Node("Coins", canvas).AddComponent<Text>();
		menu.backgroundMenu = Node("Background", canvas);
		menu.entranceMenu = Node("Entrance Menu", canvas);
		menu.optionsMenu = Node("Options Menu", canvas, false);
		menu.graphicsMenu = Node("Graphics Menu", canvas, false);
		menu.gameTypeMenu = Node("Game Type Menu", canvas, false);
		menu.selectVehicleMenu = Node("Select Vehicle Menu", canvas, false);
		menu.freeRideStagesMenu = Node("Free Ride Stages Menu", canvas, false);
		menu.parkingStagesMenu = Node("Parking Stages Menu", canvas, false);
		menu.getCoinsMenu = Node("Get Coins Menu", canvas, false);
		menu.loadingMenu = Node("Loading Menu", canvas, false);
		menu.soundSprite = SoundButton(menu.optionsMenu);
		menu.soundsONSprite = soundOn;
		menu.soundsOFFSprite = soundOff;
		menu.musicSource = Node("Music").AddComponent<AudioSource>();
		menu.musicSource.gameObject.AddComponent<Soundtracks>();

		menu.showroom = Node("Showroom", null, false);
		// This is the same prefab array the spawner uses, so for one CarIndex the car shown is the
		// car driven. The showroom starts inactive.
		menu.showroom.AddComponent<Showroom>().cars = cars;
		GameObject camera = Node("Showroom Camera", menu.showroom);
		camera.transform.position = new Vector3(0, 2, -10);
		camera.AddComponent<OrbitCamera>().target = menu.showroom.transform;
	}

	/// <summary>
	/// The spawner is created last, so LoadScene wakes it after the stage's other objects. Its
	/// Awake clones the car, and the clone is woken inside Instantiate because building is already
	/// cleared.
	/// </summary>
	static void Stage(SceneVehicleSpawner.GameType gameType) {
		MenuHandlerGameplay menu = Node("Menu Handler").AddComponent<MenuHandlerGameplay>();
		menu.gameplayCanvas = Node("Gameplay Canvas");
		menu.gameplayCanvas.AddComponent<CanvasElements>();
		menu.totalEnergyBar = Node("Energy Bar", menu.gameplayCanvas).AddComponent<Slider>();
		menu.totalPointsLabel = Node("Points", menu.gameplayCanvas).AddComponent<Text>();
		menu.overSpeedBar = Node("Over Speed Bar", menu.gameplayCanvas).AddComponent<Animator>();
		Node("Over Speed Coins", menu.overSpeedBar.gameObject).AddComponent<Text>();
		menu.optionsMenu = Node("Options Menu", menu.gameplayCanvas, false);
		menu.soundSprite = SoundButton(menu.optionsMenu);
		menu.soundsONSprite = soundOn;
		menu.soundsOFFSprite = soundOff;
		menu.gameoverCanvas = Node("Gameover Canvas", null, false);
		Node("Total", menu.gameoverCanvas).AddComponent<Text>().gameObject.AddComponent<DisplayTotal>();
		menu.batterySFX = Clip("Battery SFX", 1);
		menu.coinsSFX = Clip("Coins SFX", 1);
		menu.lowBatterySFX = Clip("Low Battery SFX", 3);
		Node("Music").AddComponent<AudioSource>().gameObject.AddComponent<Soundtracks>();

		Node("Oil").AddComponent<Oil>().gameObject.AddComponent<Collider>();
		foreach (string collectable in Enum.GetNames(typeof(PlayerHandler.collectableAttributes)))
			Contact(collectable);
		Contact("DeadZone");

		if (gameType == SceneVehicleSpawner.GameType.highwayMode) {
			HighwayHandler highway = Node("Highway Handler").AddComponent<HighwayHandler>();
			highway.nearMissClips = new[] { Clip("Near Miss 1", 1), Clip("Near Miss 2", 1) };
			// This is a bit mask, not a layer number. With TrafficCar as layer 9 it is 1 << 9 =
			// 512, stored through LayerMask's conversion from int.
			highway.trafficCarsLayer = 1 << LayerMask.NameToLayer("TrafficCar");
			GameObject traffic = Node("Traffic Car");
			traffic.layer = LayerMask.NameToLayer("TrafficCar");
			traffic.AddComponent<SphereCollider>();
			traffic.transform.position = new Vector3(0, 0, 60);
		}
		else {
			Node("Intro Camera").AddComponent<Animator>().enabled = false;
			GameObject box = Contact("MagicBox");
			box.AddComponent<Animator>().enabled = false;
			box.AddComponent<MagicBox>().scoreLabel = Node("Box Score").AddComponent<Text>();
		}

		SceneVehicleSpawner spawner = Node("Vehicle Spawner").AddComponent<SceneVehicleSpawner>();
		spawner._gameType = gameType;
		spawner.vehicles = cars;
	}
}
