/*
 * Runs the in-game menu during a drive. Start sets up the ad SDKs, runs the game at 1.2x time
 * scale and restores the saved sound setting from the PlayerPrefs key "PlayerVolume". OptionsMenu
 * opens and closes the options panel as a pause. It sets timeScale to 0 and disables every
 * non-music AudioSource, then restores both. EnableSound flips and saves the volume. ResetCar
 * moves the Player-tagged object back to the spawner. RestartScene and MainMenu call
 * showInterstitialAd on the Android activity before loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MenuHandlerGameplay : MonoBehaviour {
	private static MenuHandlerGameplay _Instance;
	public Slider totalEnergyBar;
    public Text totalPointsLabel;
	public Animator overSpeedBar;
	public GameObject gameplayCanvas;
	public GameObject gameoverCanvas;
    public AudioClip batterySFX;
    public AudioClip coinsSFX;
    public AudioClip lowBatterySFX;
	public GameObject optionsMenu;
	public bool optionsMenuOn = false;
	public bool soundsOn = false;
	public Image soundSprite;
	public Sprite soundsONSprite;
	public Sprite soundsOFFSprite;

	public static MenuHandlerGameplay Instance
	{
		get
		{
			// Unity's overloaded null check is also true for a destroyed object, so the lookup
			// runs again after a scene reload.
			if(_Instance == null)
			{ _Instance = GameObject.FindObjectOfType<MenuHandlerGameplay>(); }
			
			return _Instance;
		}
	}
    void Start()
    {
		AdmobAd.Instance().LoadInterstitialAd(true);

        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
        else
        {
            Debug.Log("Platform not supported");
        }

        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();
		// OptionsMenu sets this same 1.2 back when it unpauses, so the two values must match.
		Time.timeScale = 1.2f;
        //OPTIONS MENU SOUND SETTINGS
		
		// Check if it's first run
		if (!PlayerPrefs.HasKey ("PlayerVolume")) 
		{
            soundsOn = true;
		}
		
		// Set the volume back
		else if (PlayerPrefs.GetInt ("PlayerVolume") == 0) {
			AudioListener.volume = 0f;
			soundSprite.sprite = soundsOFFSprite;
			soundsOn = false;
			}
		else{
			AudioListener.volume = 1f;
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;
		}

	}
	
	// MAIN MENU METHODS


	public void EnableMenu(GameObject activeMenu) {

		// OptionsMenu passes null to close the menu. Both branches hide optionsMenu first, so
		// EnableMenu(optionsMenu) hides it and then shows it again.
		if (activeMenu == null) {
			optionsMenu.SetActive(false);
			}
		else{
			optionsMenu.SetActive(false);
			activeMenu.SetActive(true);
		}
	}
	
	public void OptionsMenu() {
        // The sources are gathered before the branch, so pausing and resuming act on the same set.
        AudioSource[] sources = GameObject.FindObjectsOfType<AudioSource>();
		if(!optionsMenuOn){
            Debug.LogError("进入设置菜单，展示插屏");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivityObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivityObject.Call("showInterstitialAd");
			EnableMenu(optionsMenu);
			// A timeScale of 0 freezes physics and scaled time until the else branch sets it back
			// to 1.2.
			Time.timeScale = 0f;
			optionsMenuOn = true;
            foreach (AudioSource source in sources)
            {
                // Sources that carry a Soundtracks component are skipped, so they keep playing
                // while the game is paused.
                if (source.GetComponent<Soundtracks>() == null)
                {
                     source.enabled = false;
                }
             }
		}
		else{
			EnableMenu(null);
			Time.timeScale = 1.2f;
			optionsMenu.SetActive(false);
			optionsMenuOn = false;
            foreach (AudioSource source in sources)
            {
                if (source.GetComponent<Soundtracks>() == null)
                {
                    source.enabled = true;
                }
            }

		}
	}
	
	/// <summary>
	/// A missing key reads as 0, so on first run the first call turns sound on and writes 1.
	/// </summary>
	public void EnableSound() {
        // If sounds are Off, enable them and change their sprite
        if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 1f;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
        // If sounds are ON, disable them and change their sprite
        else
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 0f;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
    }
	
	public void ResetCar()
    {
		Debug.LogError("重置汽车");
        // This expects one SceneVehicleSpawner and one Player-tagged object in the scene. Only the
        // position and rotation are copied.
        SceneVehicleSpawner sceneVehicleSpawner = GameObject.FindObjectOfType<SceneVehicleSpawner>();
        GameObject.FindGameObjectWithTag("Player").transform.position = sceneVehicleSpawner.transform.position;
        GameObject.FindGameObjectWithTag("Player").transform.rotation = sceneVehicleSpawner.transform.rotation;
    }
	
	// GAMEPLAY METHODS
	public void RestartScene()
    {
        Debug.LogError("重新开始，展示插屏");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivityObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivityObject.Call("showInterstitialAd");
        // Reloading the current scene runs Start again, which sets timeScale back to 1.2.
        Application.LoadLevel(Application.loadedLevel);
	}
	
	public void MainMenu()
    {
        Debug.LogError("进入主菜单，展示插屏");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivityObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivityObject.Call("showInterstitialAd");
        // This loads the scene at build index 1 by number.
        Application.LoadLevel(1);
    }
}
