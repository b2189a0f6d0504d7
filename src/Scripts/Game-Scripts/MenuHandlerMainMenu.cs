/*
 * Runs the main menu. EnableMenu shows one of nine panels at a time. The options and graphics
 * popups close each other, and the showroom panel is toggled on its own. Coins live only in the
 * PlayerPrefs key "PlayerCoins", and Update copies them to the label each frame. The picks are
 * saved as "CarIndex" and "SceneIndex". SelectScene must run before StartScene, which reads the
 * saved name. StartScene's coroutine shows a fullscreen ad after 1.5 s and loads the scene 2 s
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class MenuHandlerMainMenu : MonoBehaviour {
	private static MenuHandlerMainMenu _Instance;
    public Text coinsLabel; 
	public GameObject backgroundMenu; 
	public GameObject entranceMenu;
	public GameObject optionsMenu;
	public GameObject graphicsMenu; 
	public GameObject gameTypeMenu; 
	public GameObject selectVehicleMenu;
	public GameObject showroom;
	public GameObject freeRideStagesMenu;
	public GameObject parkingStagesMenu;
	public GameObject getCoinsMenu;
	public GameObject loadingMenu; 
	public bool optionsMenuOn = false;
	public bool graphicsMenuOn = false;
	public bool showroomMenuOn = false;
	public bool soundsOn = false;
	public Image soundSprite;
	public Sprite soundsONSprite;
	public Sprite soundsOFFSprite;
	public AudioSource musicSource;

	private string selectedLevelName;
	
	public static MenuHandlerMainMenu Instance
	{
		get
		{
			if(_Instance == null)
			{ _Instance = GameObject.FindObjectOfType<MenuHandlerMainMenu>(); }
		return _Instance;
		}
	}
	
	/// <summary>
	/// The value is read from PlayerPrefs on every access and is never cached. A missing key reads
	/// as 0.
	/// </summary>
	public int playerCoins{
		get{
			return(PlayerPrefs.GetInt("PlayerCoins"));
		}
	}
	
	void Start()
    {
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

		// Setting 1 here also undoes a timeScale of 0 left by leaving gameplay while paused.
		// Loading's WaitForSeconds uses scaled time and would never finish at 0.
		Time.timeScale = 1f;
        Application.targetFrameRate = 50;

		//USER COINS SETTINGS
		// Check if it's first run
		if (!PlayerPrefs.HasKey ("PlayerCoins")) 
		{
			PlayerPrefs.SetInt ("PlayerCoins", 0); // The initial game coins
		}
		
		//OPTIONS MENU SOUND SETTINGS
		
		// Check if it's first run
		if (!PlayerPrefs.HasKey ("PlayerVolume")) 
		{
			// Writing 1 on first run means the first EnableSound call reads 1 and turns the sound
			// off.
			PlayerPrefs.SetInt ("PlayerVolume", 1);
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
	
	void Update(){
		DisplayingGUI();
	}
	
	// MAIN MENU METHODS

	public void EnableMenu (GameObject activeMenu) {
		entranceMenu.SetActive(false);
		optionsMenu.SetActive(false);
		graphicsMenu.SetActive(false);
		gameTypeMenu.SetActive(false);
		selectVehicleMenu.SetActive(false);
		freeRideStagesMenu.SetActive(false);
		parkingStagesMenu.SetActive(false);
		getCoinsMenu.SetActive(false);
		loadingMenu.SetActive(false);
			
		activeMenu.SetActive(true);
	}
	
	public void OptionsMenu(){
		// Opening options closes graphics, and GraphicsMenu does the reverse, so at most one popup
		// is open. Each flag must change together with its SetActive call.
		if(!optionsMenuOn){
			optionsMenu.SetActive(true);
			optionsMenuOn = true;
			graphicsMenu.SetActive(false);
			graphicsMenuOn = false;
			}
		else{
			optionsMenu.SetActive(false);
			optionsMenuOn = false;
			}
	}
	
	public void GraphicsMenu(){
		if(!graphicsMenuOn){
			graphicsMenu.SetActive(true);
			graphicsMenuOn = true;
			optionsMenu.SetActive(false);
			optionsMenuOn = false;
			}
		else{
			graphicsMenu.SetActive(false);
			graphicsMenuOn = false;
			}
	}
	
	public void EnableSound() {
		// If sounds are Off, enable them and change their sprite
		if (PlayerPrefs.GetInt ("PlayerVolume") == 0) {
			PlayerPrefs.SetInt ("PlayerVolume", 1);
			AudioListener.volume = 1f;
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;
		}
		// If sounds are ON, disable them and change their sprite
		else{
			PlayerPrefs.SetInt ("PlayerVolume", 0);
			AudioListener.volume = 0f;
			soundSprite.sprite = soundsOFFSprite;
			soundsOn = false;
		}
	}
	
	public void EnableBackground(){
		backgroundMenu.SetActive(true);
		}
	
	public void DisableBackground(){
		backgroundMenu.SetActive(false);
		}	
		
	public void ShowroomMenu(){
		if(!showroomMenuOn){
			showroom.SetActive(true);
			showroomMenuOn = true;
			// SpawnCar runs only when the showroom opens. Closing it just hides it.
			Showroom.Instance.SpawnCar();
			}
		else{
			showroom.SetActive(false);
			showroomMenuOn = false;		    
			}
	}
	
	//OTHER METHODS
	
	public void SelectCar(int carIndex){
		PlayerPrefs.SetInt("CarIndex", carIndex);
	}

	public void SelectScene(string levelName){
        Debug.LogError("选择场景，展示插屏");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivityObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivityObject.Call("showInterstitialAd");
		// Only the name is saved here. StartScene reads it back from PlayerPrefs, so a name saved
		// in an earlier session also works.
		PlayerPrefs.SetString("SceneIndex", levelName);
	}

	public void StartScene(){
		selectedLevelName = PlayerPrefs.GetString ("SceneIndex");
		StartCoroutine("Loading");	
	}

	public void DisplayingGUI() {
		// Comparing first skips setting the label text on frames where the coin count has not
		// changed.
		if(coinsLabel.text != playerCoins.ToString()){
			coinsLabel.text = playerCoins.ToString();
			}
	}

	public void LowGraphics(){
		// The indices 0, 3 and 5 index the project's QualitySettings list in order.
		QualitySettings.SetQualityLevel(0);
	}
	
	public void MedGraphics(){
		QualitySettings.SetQualityLevel(3);
	}
	
	public void HighGraphics(){
		QualitySettings.SetQualityLevel(5);
		}

	public void EarnVirtualItem(bool successful) {
		if (successful) {
			// Each successful call adds 1500, for example 200 coins become 1700.
			PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);
		}
		else {
		//did not boost meter
		}
	}

    public void Exit()
    {
        Application.Quit();
    }

    IEnumerator Loading(){
        // The two waits add up to 3.5 s of scaled time before the level loads.
        yield return new WaitForSeconds(1.5f);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivityObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivityObject.Call("showFullscreenAd");
        yield return new WaitForSeconds(2f);
		// selectedLevelName was captured by StartScene before the coroutine started.
		Application.LoadLevel(selectedLevelName);
	}
}
