/*
 * Drives the gameplay stages through the player's car: energy, pickups, over-speed coins, dead
 * zones, the magic box, near misses, crashes and the win sequence. Contacts reach the car as
 * trigger or collision messages and speed is set straight on its Rigidbody. Scenes.Run then
 * advances time before PlayerHandler fields, gameplay widgets and PlayerPrefs are read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests {
	static MenuHandlerGameplay Gameplay => MenuHandlerGameplay.Instance;

	/// <summary>
	/// Collects the texts of labels whose parent is a spawned Taken Points clone, in hierarchy
	/// order, so a test can see which rewards popped up.
	/// </summary>
	static string[] TakenPoints() {
		return Gameplay.gameplayCanvas.GetComponentsInChildren<Text>().Where(t => t.transform.parent.name == "Taken Points(Clone)").Select(t => t.text).ToArray();
	}

	/// <summary>
	/// Sends a collision whose relative speed lies along z; the tests tell a soft bump from a crash
	/// by this value alone.
	/// </summary>
	static void Hit(GameObject by, float speed) {
		Game.Car.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, speed), transform = by.transform });
	}

	[Fact]
	public void StageSpawnsTheChosenCarWithPlayerHandler() {
		// Car index 1, stored before the load, picks the Jeep prefab.
		Game.Load("Highway", carIndex: 1);
		Assert.Equal("Jeep(Clone)", Game.Car.name);
		Assert.NotNull(Game.Player);
	}

	/// <summary>
	/// At 10 m/s one second takes 0.5 to 1.5 off a full 100, and the bar shows energy as a 0-to-1
	/// fraction. At 120 m/s the low-battery sound starts while the car is still controllable, and
	/// only 11 seconds later does the game end.
	/// </summary>
	[Fact]
	public void EnergyDrainsWithSpeedThenTheBatteryRunsLowThenEmpty() {
		Game.Load("Highway");
		Game.Drive(10);
		Scenes.Run(1);
		Assert.InRange(Game.Player.totalEnergy, 98.5f, 99.5f);
		Assert.Equal(Game.Player.totalEnergy / 100, Gameplay.totalEnergyBar.value, 2);

		Game.Drive(120);
		Scenes.Run(8);
		Assert.True(Game.Player.totalEnergy < 5);
		Assert.True(GameObject.Find("Low Battery SFX").GetComponent<AudioSource>().isPlaying);
		Assert.True(Game.Car.GetComponent<RCCCarControllerV2>().canControl);

		Scenes.Run(11);
		Assert.True(Game.Player.gameover);
		Assert.False(Game.Car.GetComponent<RCCCarControllerV2>().canControl);
	}

	/// <summary>
	/// The low-battery sound object exists at 4 energy and is gone once a battery is taken. The
	/// coin labels appear at once in touch order, while the total, 25 + 50 + 100 + 500 = 675, shows
	/// only after a frame.
	/// </summary>
	[Fact]
	public void BatteryRechargesAndCoinsAddWithTheirLabels() {
		Game.Load("Highway");
		Game.Player.totalEnergy = 4;
		Scenes.Run(0.02f);
		Assert.NotNull(GameObject.Find("Low Battery SFX"));
		Game.Touch("Battery");
		Assert.InRange(Game.Player.totalEnergy, 38.5f, 39);
		Assert.Null(GameObject.Find("Low Battery SFX"));
		Assert.Null(GameObject.Find("Battery"));

		foreach (string coins in new[] { "TwentyFiveCoins", "FiftyCoins", "HundredCoins", "FiveHundredCoins" })
			Game.Touch(coins);
		Assert.Null(GameObject.Find("FiftyCoins"));
		Assert.NotNull(GameObject.Find("Coins SFX"));
		Assert.Equal(new[] { "25", "50", "100", "500" }, TakenPoints());
		Scenes.Run(0.02f);
		Assert.Equal("675", Gameplay.totalPointsLabel.text);
	}

	/// <summary>
	/// Two seconds at 20 m/s builds more than 15 over-speed coins and shows the bar. Stopping moves
	/// them into the total, truncated and within 3, and clears the bar; the Arena builds none.
	/// </summary>
	[Fact]
	public void OverSpeedCoinsGrowAboveFiftyAndAreBankedWhenSlowingButNotInTheArena() {
		Game.Load("Highway");
		Game.Drive(20);
		Scenes.Run(2);
		float overSpeed = Game.Player.overSpeedCoins;
		Assert.True(overSpeed > 15);
		Assert.True(Gameplay.overSpeedBar.GetBool("BarEnabled"));
		Assert.NotNull(Gameplay.overSpeedBar.GetComponentInChildren<Text>().text);

		Game.Drive(0);
		Scenes.Run(0.3f);
		Assert.InRange(Game.Player.totalCoins, (int)overSpeed, overSpeed + 3);
		Assert.Equal(0, Game.Player.overSpeedCoins);
		Assert.False(Gameplay.overSpeedBar.GetBool("BarEnabled"));

		Game.Load("Arena");
		Game.Drive(20);
		Scenes.Run(1);
		Assert.Equal(0, Game.Player.overSpeedCoins);
	}

	/// <summary>
	/// The first dead-zone contact hides the gameplay canvas and stores 1000 + 100 = 1100 coins,
	/// and a second contact stores nothing more. The gameover canvas shows the run's 100 later,
	/// with time stopped, music on and the near-miss sound off.
	/// </summary>
	[Fact]
	public void DeadZoneEndsTheGameOnceAndSavesTheCoins() {
		Game.Load("Highway");
		PlayerPrefs.SetInt("PlayerCoins", 1000);
		Game.Touch("HundredCoins");
		Game.Touch("DeadZone");
		Scenes.Run(0.5f);
		Assert.False(Gameplay.gameplayCanvas.activeSelf);
		Assert.Equal(1100, PlayerPrefs.GetInt("PlayerCoins"));
		Assert.False(Gameplay.gameoverCanvas.activeSelf);

		Game.Touch("DeadZone");
		Scenes.Run(2.5f);
		Assert.True(Gameplay.gameoverCanvas.activeSelf);
		Assert.Equal("100", Gameplay.gameoverCanvas.GetComponentInChildren<Text>().text);
		Assert.Equal(1100, PlayerPrefs.GetInt("PlayerCoins"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Object.FindObjectOfType<Soundtracks>().GetComponent<AudioSource>().enabled);
		Assert.False(GameObject.Find("NearMissSound").GetComponent<AudioSource>().enabled);
	}

	/// <summary>
	/// Load cleared the stored coins, so three seconds later the store holds exactly the reward,
	/// one of six fixed amounts.
	/// </summary>
	[Fact]
	public void MagicBoxRewardsAndWinsWithoutTheGameoverMenu() {
		Game.Load("Arena");
		Text score = Object.FindObjectOfType<MagicBox>().scoreLabel;
		Game.Touch("MagicBox");
		int reward = Game.Player.totalCoins;
		Assert.Contains(reward, new[] { 1000, 2500, 5000, 7500, 10000, 20000 });
		Assert.Equal(reward.ToString(), score.text);
		Assert.Null(GameObject.Find("MagicBox"));

		Scenes.Run(3);
		Assert.Equal(reward, PlayerPrefs.GetInt("PlayerCoins"));
		Assert.False(Gameplay.gameoverCanvas.activeSelf);
		Assert.True(GameObject.Find("Intro Camera").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Anim_Camera_Arena_Coins"));
		Assert.Equal(0, Time.timeScale);
	}

	/// <summary>
	/// A traffic car 0.8 m to the side for 0.1 s at 20 m/s, then disabled, counts as one near miss
	/// worth 100. A hit at relative speed 4 leaves the game running and one at 6 ends it; in the
	/// Arena a traffic-layer hit at 6 does not.
	/// </summary>
	[Fact]
	public void NearMissPaysAndAHardHitByTrafficEndsTheGameButNotInTheArena() {
		Game.Load("Highway");
		GameObject traffic = GameObject.Find("Traffic Car");
		Game.Drive(20);
		traffic.transform.position = Game.Car.transform.position - Game.Car.transform.right * 0.8f;
		Scenes.Run(0.1f);
		traffic.SetActive(false);
		Scenes.Run(0.02f);
		Assert.Equal(1, Game.Player.nearMisses);
		Assert.Equal(1, Game.Player.combo);
		Assert.Equal(100, Game.Player.totalCoins);
		Assert.Equal(new[] { "100" }, TakenPoints());
		Assert.True(GameObject.Find("NearMissSound").GetComponent<AudioSource>().isPlaying);

		traffic.SetActive(true);
		Hit(traffic, 4);
		Assert.False(Game.Player.gameover);
		Hit(traffic, 6);
		Assert.True(Game.Player.gameover);
		Assert.False(Game.Car.GetComponent<RCCCarControllerV2>().canControl);

		Game.Load("Arena");
		Hit(new GameObject("Traffic Car") { layer = LayerMask.NameToLayer("TrafficCar") }, 6);
		Assert.False(Game.Player.gameover);
	}

	/// <summary>
	/// The win coroutine holds the car kinematic for about three seconds: it is still kinematic at
	/// 2.8 s and released by 3.0 s, when the intro camera is switched off.
	/// </summary>
	[Fact]
	public void GameWinAnimatesThenReleasesAndResetsTheCar() {
		Game.Load("Arena");
		GameObject introCamera = GameObject.Find("Intro Camera");
		Rigidbody body = Game.Car.GetComponent<Rigidbody>();
		Game.Player.StartCoroutine(Game.Player.GameWin());
		Assert.True(body.isKinematic);
		Assert.True(introCamera.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Anim_Camera_Arena_Win"));
		Assert.True(Object.FindObjectOfType<MagicBox>().GetComponent<Animator>().enabled);

		Scenes.Run(2.8f);
		Assert.True(body.isKinematic);
		Scenes.Run(0.2f);
		Assert.False(body.isKinematic);
		Assert.False(introCamera.activeSelf);
		Assert.True(Game.Car.activeSelf);
	}
}
