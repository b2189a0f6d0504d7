/*
 * Exercises the main menu and gameplay menu handlers through their singletons: panel switching,
 * sound and graphics settings, car choice, stage loading, rewards, pausing and scene changes.
 * Settings are checked where they land, in PlayerPrefs, AudioListener.volume, QualitySettings and
 * Time.timeScale, and scene loads by Application.loadedLevel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	static MenuHandlerMainMenu Menu => MenuHandlerMainMenu.Instance;
	static MenuHandlerGameplay Gameplay => MenuHandlerGameplay.Instance;

	/// <summary>
	/// On a fresh store the menu writes PlayerCoins and a volume of 1, and the coins label picks up
	/// a changed store within a frame; a stored volume of 0 mutes the listener and shows the off
	/// sprite on reload.
	/// </summary>
	[Fact]
	public void FirstRunStoresCoinsAndVolumeAndTheLabelFollowsCoins() {
		Game.Load("MainMenu");
		Assert.True(PlayerPrefs.HasKey("PlayerCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerVolume"));
		Assert.Equal("0", Menu.coinsLabel.text);

		PlayerPrefs.SetInt("PlayerCoins", 300);
		Scenes.Run(0.02f);
		Assert.Equal("300", Menu.coinsLabel.text);

		PlayerPrefs.SetInt("PlayerVolume", 0);
		Game.Reload("MainMenu");
		Assert.Equal(0, AudioListener.volume);
		Assert.Same(Menu.soundsOFFSprite, Menu.soundSprite.sprite);
	}

	/// <summary>
	/// Among the nine panels EnableMenu leaves only its argument active. OptionsMenu toggles its
	/// own panel, and opening options or graphics closes the other.
	/// </summary>
	[Fact]
	public void PanelsShowOneAtATimeAndOptionsAndGraphicsCloseEachOther() {
		Game.Load("MainMenu");
		GameObject[] panels = { Menu.entranceMenu, Menu.optionsMenu, Menu.graphicsMenu, Menu.gameTypeMenu, Menu.selectVehicleMenu,
			Menu.freeRideStagesMenu, Menu.parkingStagesMenu, Menu.getCoinsMenu, Menu.loadingMenu };
		Menu.EnableMenu(Menu.gameTypeMenu);
		Assert.Equal(new[] { Menu.gameTypeMenu }, panels.Where(p => p.activeSelf));

		Menu.OptionsMenu();
		Assert.True(Menu.optionsMenu.activeSelf);
		Menu.GraphicsMenu();
		Assert.True(Menu.graphicsMenu.activeSelf);
		Assert.False(Menu.optionsMenu.activeSelf);
		Menu.OptionsMenu();
		Assert.False(Menu.graphicsMenu.activeSelf);
		Menu.OptionsMenu();
		Assert.False(Menu.optionsMenu.activeSelf);

		Menu.DisableBackground();
		Assert.False(Menu.backgroundMenu.activeSelf);
		Menu.EnableBackground();
		Assert.True(Menu.backgroundMenu.activeSelf);
	}

	/// <summary>
	/// Stored volume, listener volume and button sprite must all agree.
	/// </summary>
	static void AssertSound(bool on, Image button, Sprite shown) {
		Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt("PlayerVolume"));
		Assert.Equal(on ? 1 : 0, AudioListener.volume);
		Assert.Same(shown, button.sprite);
	}

	/// <summary>
	/// Each EnableSound call flips the sound, starting from on, in both menus.
	/// </summary>
	[Fact]
	public void SoundButtonTurnsSoundOffAndOnInBothMenus() {
		Game.Load("MainMenu");
		Menu.EnableSound();
		AssertSound(false, Menu.soundSprite, Menu.soundsOFFSprite);
		Menu.EnableSound();
		AssertSound(true, Menu.soundSprite, Menu.soundsONSprite);

		Game.Reload("Highway");
		Gameplay.EnableSound();
		AssertSound(false, Gameplay.soundSprite, Gameplay.soundsOFFSprite);
		Gameplay.EnableSound();
		AssertSound(true, Gameplay.soundSprite, Gameplay.soundsONSprite);
	}

	/// <summary>
	/// SelectCar stores the index and ShowroomMenu toggles the showroom; reopening after a change
	/// holds one car, the newly chosen one.
	/// </summary>
	[Fact]
	public void ShowroomShowsTheChosenCarAndCloses() {
		Game.Load("MainMenu");
		Menu.SelectCar(1);
		Assert.Equal(1, PlayerPrefs.GetInt("CarIndex"));
		Menu.ShowroomMenu();
		Assert.True(Menu.showroom.activeSelf);
		Assert.Equal("Jeep(Clone)", Menu.showroom.GetComponentInChildren<RCCCarControllerV2>().name);

		Menu.ShowroomMenu();
		Assert.False(Menu.showroom.activeSelf);
		Menu.SelectCar(0);
		Menu.ShowroomMenu();
		Assert.Equal(new[] { "Sports Car(Clone)" }, Menu.showroom.GetComponentsInChildren<RCCCarControllerV2>().Select(c => c.name));
	}

	/// <summary>
	/// The load waits 3.5 s: level 1 is still loaded at 3.4 s, and the Arena's level 3 by 3.6 s.
	/// </summary>
	[Fact]
	public void ChosenStageLoadsThreeAndAHalfSecondsAfterStart() {
		Game.Load("MainMenu");
		Menu.SelectScene("Arena");
		Menu.StartScene();
		Scenes.Run(3.4f);
		Assert.Equal(1, Application.loadedLevel);
		Scenes.Run(0.2f);
		Assert.Equal(3, Application.loadedLevel);
	}

	/// <summary>
	/// Medium, high and low map to quality levels 3, 5 and 0.
	/// </summary>
	[Fact]
	public void GraphicsButtonsSetQuality() {
		Game.Load("MainMenu");
		Menu.MedGraphics();
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Menu.HighGraphics();
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Menu.LowGraphics();
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	/// <summary>
	/// Only the watched reward adds coins: 1500 on a store that starts at zero.
	/// </summary>
	[Fact]
	public void RewardedVideoAddsCoinsOnlyWhenWatched() {
		Game.Load("MainMenu");
		Menu.EarnVirtualItem(true);
		Menu.EarnVirtualItem(false);
		Scenes.Run(0.02f);
		Assert.Equal("1500", Menu.coinsLabel.text);
	}

	/// <summary>
	/// Exit raises Application.quitting.
	/// </summary>
	[Fact]
	public void ExitQuits() {
		Game.Load("MainMenu");
		bool quit = false;
		Application.quitting += () => quit = true;
		Menu.Exit();
		Assert.True(quit);
	}

	/// <summary>
	/// Pausing sets timeScale to 0 and disables the near-miss source but not the music; resuming
	/// sets timeScale to 1.2, not 1.
	/// </summary>
	[Fact]
	public void GameplayOptionsPauseAndResumeAllButTheMusic() {
		Game.Load("Highway");
		AudioSource music = Object.FindObjectOfType<Soundtracks>().GetComponent<AudioSource>();
		AudioSource nearMiss = GameObject.Find("NearMissSound").GetComponent<AudioSource>();

		Gameplay.OptionsMenu();
		Assert.Equal(0, Time.timeScale);
		Assert.True(Gameplay.optionsMenu.activeSelf);
		Assert.True(music.enabled);
		Assert.False(nearMiss.enabled);

		Gameplay.OptionsMenu();
		Assert.Equal(1.2f, Time.timeScale);
		Assert.False(Gameplay.optionsMenu.activeSelf);
		Assert.True(nearMiss.enabled);
	}

	/// <summary>
	/// ResetCar copies the spawner's position and rotation onto the car.
	/// </summary>
	[Fact]
	public void ResetCarPutsItBackOnTheSpawnPoint() {
		Game.Load("Highway");
		Transform spawner = Object.FindObjectOfType<SceneVehicleSpawner>().transform;
		spawner.position = new Vector3(2, 0, 10);
		Game.Car.transform.position = new Vector3(5, 0, 40);
		Game.Car.transform.rotation = Quaternion.Euler(0, 90, 0);

		Gameplay.ResetCar();
		Assert.Equal(spawner.position, Game.Car.transform.position);
		Assert.Equal(spawner.rotation, Game.Car.transform.rotation);
	}

	/// <summary>
	/// Restart reloads the same level, so the old car reads as null and a new Player-tagged car
	/// exists.
	/// </summary>
	[Fact]
	public void RestartReloadsTheStageAndMainMenuLoadsTheMenu() {
		Game.Load("Arena");
		GameObject car = Game.Car;
		Gameplay.RestartScene();
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(car == null);
		Assert.NotNull(Game.Car);

		Gameplay.MainMenu();
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Menu);
	}
}
