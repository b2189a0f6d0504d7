/*
 * Runs the player car's session: energy drain and battery pickups, coin pickups, the over-speed
 * bonus, highway near-miss scoring, crash and dead-zone endings, and the end-of-run save. Awake
 * finds the Player-tagged car and starts two coroutines. CheckBattery watches for low energy, and
 * DelayedDisplay samples speed every 0.14 s and refreshes the energy and over-speed bars. Update
 * drains energy, mirrors totalCoins into the HUD label, accrues over-speed coins from the sampled
 * speed and, in highway mode, runs the near-miss raycasts. Trigger and collision callbacks add
 * coins or energy or start GameOver, which sets the gameover flag that halts this work, saves
 * coins to PlayerPrefs and pauses the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerHandler : MonoBehaviour {

	//PLAYER AND COMPONENTS
	GameObject player;
	/// <summary>
	/// Cached in Awake; supplies velocity for energy drain and the sampled speed, and is made
	/// kinematic during GameWin.
	/// </summary>
	Rigidbody playerRigid;
	/// <summary>
	/// Set only in highway mode, by HighwayInit or by the tag lookup in Update; Update needs
	/// canControl true before near-miss checks run.
	/// </summary>
	RCCCarControllerV2 playerCarController;
	/// <summary>
	/// Rigidbody speed times 3, resampled every 0.14 s by DelayedDisplay, so Update's over-speed
	/// check can lag by up to one sample; above 50 counts as over speed.
	/// </summary>
	float speed;

	//PLAYER ATTRIBUTES
	public int totalCoins;
	/// <summary>
	/// Starts at 100 and is clamped to 0–100 every frame by EnergyConsumption; reaching 0 ends the
	/// run.
	/// </summary>
	public float totalEnergy;
    /// <summary>
    /// Fractional bonus growing at 10 per second while over speed outside arena mode; for example 3
    /// s gives 30.
    /// </summary>
    public float overSpeedCoins;
    /// <summary>
    /// Once true, Update and OnTriggerEnter return early and GameOver's body is skipped, so each
    /// ending runs once.
    /// </summary>
    public bool gameover;

	//COLLECTABLES COINS AND DIAMONDS
	public enum collectableAttributes{Battery, TwentyFiveCoins, FiftyCoins, HundredCoins, FiveHundredCoins};

	//TAKEN POINTS
	public GameObject takenPointsLabel;

	//MENUS
	GameObject introCam;

	//RANDOM NUMBER
	int luckyNumber;

    //NEAR MISS
    public LayerMask trafficCarsLayer;
    /// <summary>
    /// Name of the traffic car last hit by each side's rays, or null; a stored name followed by a
    /// frame with no hit is what counts as a near miss.
    /// </summary>
    public string currentTrafficCarNameLeft, currentTrafficCarNameRight;
    public int nearMisses;
    public int combo;
    public float comboTime;

    /// <summary>
    /// One reusable source built by CreateNearMissSoundEffect; its clip and pitch are replaced on
    /// each near miss.
    /// </summary>
    AudioSource nearMissAudio;
    public AudioClip[] nearMissClips;

    /// <summary>
    /// Canvas that near-miss labels spawn at; found through CanvasElements in highway mode only.
    /// </summary>
    GameObject canvas;

    void Awake () 
	{
        // Prefab loaded from a Resources folder; both point-label methods instantiate it.
        takenPointsLabel = Resources.Load("Taken Points", typeof(GameObject)) as GameObject;

        // A Player-tagged object must exist when Awake runs, otherwise GetComponent on the null
        // result throws.
        player = GameObject.FindGameObjectWithTag("Player");
		playerRigid = player.GetComponent<Rigidbody>();

		//SET PLAYER ENERGY
		totalEnergy = 100;

        //INTRO CAM AND ANIMATOR
        if (GameObject.Find("Intro Camera"))
        {
            introCam = GameObject.Find("Intro Camera");
        }

        //START CHECKING BATTERY
        StartCoroutine("CheckBattery");

        //INITIATE DELAYED COINS FUNCTION
        StartCoroutine("DelayedDisplay");

        //TURN OFF FLARES
        foreach (Light li in GetComponentsInChildren<Light>())
        {
            // Clears the flare on every light under this object.
            li.flare = null; 
        }

        //IF HIGHWAY MODE, INITIALIZE TRAFFIC LAYER
        if (SceneVehicleSpawner.Instance._gameType == SceneVehicleSpawner.GameType.highwayMode)
        {
            // Depends on HighwayHandler.Instance being ready, since the near-miss clips and
            // traffic layer are copied from it.
            HighwayInit();
        }
    }

    void Start()
    {
        // Initializes and preloads a StartApp ad and an AdMob interstitial, then initializes Unity
        // Ads only where the platform supports it.
        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();

        AdmobAd.Instance().LoadInterstitialAd(true);

        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    void HighwayInit()
    {
        playerCarController = player.GetComponent<RCCCarControllerV2>();

        // Creates the audio source before any near miss can play through it.
        CreateNearMissSoundEffect();
        // Copies the clips into a new array owned by this component.
        nearMissClips = new AudioClip[HighwayHandler.Instance.nearMissClips.Length];
        for(int i=0; i < nearMissClips.Length; i++)
        {
            nearMissClips[i] = HighwayHandler.Instance.nearMissClips[i];
        }

        canvas = FindObjectOfType<CanvasElements>().gameObject;

        trafficCarsLayer = HighwayHandler.Instance.trafficCarsLayer;
    }

    void Update () 
	{
        // After game over, energy, HUD, over-speed and near-miss updates all stop.
        if (gameover)
            return;

        EnergyConsumption();

        if (MenuHandlerGameplay.Instance.totalPointsLabel)
        {
            // Text is assigned only when it differs, so the label is not changed every frame.
            if (MenuHandlerGameplay.Instance.totalPointsLabel.text != totalCoins.ToString())
            {
                MenuHandlerGameplay.Instance.totalPointsLabel.text = totalCoins.ToString();
            }
        }

        //OVER SPEED COINS
        if (SceneVehicleSpawner.Instance._gameType != SceneVehicleSpawner.GameType.arenaMode && speed > 50)
        {
            // Accrues at 10 per second while over speed outside arena mode; 2.5 s gives 25.
            overSpeedCoins += Time.deltaTime * 10;
        }
        else
        {
            // DelayedDisplay cashes the bonus into totalCoins on the same sample that lowers
            // speed, before the next Update clears it here.
            overSpeedCoins = 0;
        }

        if(SceneVehicleSpawner.Instance._gameType == SceneVehicleSpawner.GameType.highwayMode)
        {
            if(player == null)
            {
                if(GameObject.FindGameObjectWithTag("Player"))
                {
                    playerCarController = GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>();
                }

                return;
            }

            if(playerCarController && playerCarController.canControl)
            { 
                // Near misses only count while the car accepts input.
                CheckNearMiss();
            }
        }
    }

    /// <summary>
    /// Every 0.14 s refreshes the energy bar and resamples speed; over 50 it shows the running
    /// bonus, otherwise it adds the bonus to totalCoins and hides the bar.
    /// </summary>
    IEnumerator DelayedDisplay()
    {
        while (true)
        {
            if (gameover)
            {
                StopCoroutine("DelayedDisplay");
            }

            yield return new WaitForSeconds(.14f);

            if (MenuHandlerGameplay.Instance.totalEnergyBar)
            {
                // Maps energy 0–100 to a slider value 0–1; 35 energy gives 0.35.
                MenuHandlerGameplay.Instance.totalEnergyBar.value = Mathf.Lerp(0, 1, totalEnergy / 100);
            }

            // A car moving 20 units per second reads 60, over the threshold of 50.
            speed = playerRigid.velocity.magnitude * 3f;

            if (MenuHandlerGameplay.Instance.overSpeedBar && speed > 50)
            {
                if (MenuHandlerGameplay.Instance.overSpeedBar.GetComponentInChildren<Text>())
                {
                    MenuHandlerGameplay.Instance.overSpeedBar.GetComponentInChildren<Text>().text = overSpeedCoins.ToString("0");
                }

                // SetBool is only called while the animator is active and enabled.
                if (MenuHandlerGameplay.Instance.overSpeedBar.isActiveAndEnabled)
                {
                    MenuHandlerGameplay.Instance.overSpeedBar.SetBool("BarEnabled", true);
                }
            }
            else if (MenuHandlerGameplay.Instance.overSpeedBar)
            {
                if(!gameover)
                {
                    // Truncates the bonus, so 29.7 adds 29; on later samples overSpeedCoins is
                    // already 0, so nothing more is added until the next over-speed spell.
                    totalCoins += (int)overSpeedCoins;
                }

                if (MenuHandlerGameplay.Instance.overSpeedBar.isActiveAndEnabled)
                {
                    MenuHandlerGameplay.Instance.overSpeedBar.SetBool("BarEnabled", false);
                }
            }
        }
    }

    void EnergyConsumption ()
	{
		if (totalEnergy > 5) 
		{
            // Above 5 energy, drain scales with speed: at 24 units per second the car loses 2
            // energy per second, and a stopped car loses none.
            totalEnergy -= Time.deltaTime * (playerRigid.velocity.magnitude / 12);
        } 
		else
		{
			// At 5 or less, drain is a fixed 0.4 per second, moving or not, so 5 energy lasts 12.5
			// s.
			totalEnergy -= Time.deltaTime / 2.5f;
		} 
			
		// This clamp also caps battery pickups: 80 plus 35 becomes 100.
		totalEnergy = Mathf.Clamp (totalEnergy, 0, 100);

        if (totalEnergy <= 0)
        {
            gameObject.SendMessage("DisableController");
            // GameOver sets gameover before its first yield, so Update returns early from the next
            // frame and this is not repeated.
            StartCoroutine("GameOver", false);
        }
	}
	
	/// <summary>
	/// Pickups are identified by tag, matched against the collectableAttributes names or the
	/// literals MagicBox and DeadZone; collected objects are deactivated, not destroyed.
	/// </summary>
	void OnTriggerEnter (Collider col)
	{
        if (gameover)
            return;

        //BATTERY
        if (col.transform.tag == collectableAttributes.Battery.ToString())
		{
			totalEnergy += 35;

			col.transform.gameObject.SetActive(false);

			SoundEffects(MenuHandlerGameplay.Instance.batterySFX);

			// SoundEffects names each temporary sound object after its clip, so finding an object
			// with the low-battery clip's name detects a warning still playing; it is then
			// destroyed and the engine sound restarted.
			GameObject lowBatterySFX = GameObject.Find ((MenuHandlerGameplay.Instance.lowBatterySFX).name);

			if (lowBatterySFX != null)
			{
				player.GetComponent<RCCCarControllerV2> ().StartEngineSound ();
				Destroy(lowBatterySFX);
			}

			player.SendMessage ("DisableLowBattery", SendMessageOptions.DontRequireReceiver);

			// CheckBattery stopped itself after warning, so it is restarted to warn again when
			// energy next falls below 5.
			StartCoroutine ("CheckBattery");
		}

		//TWENTY FIVE COINS
		if (col.transform.tag == collectableAttributes.TwentyFiveCoins.ToString())
		{
			totalCoins += 25;

            col.transform.gameObject.SetActive(false);

			SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);

			TakenPointsLabel (25);
		}

		//FIFTY COINS
		if (col.transform.tag == collectableAttributes.FiftyCoins.ToString())
		{
            totalCoins += 50;

            col.transform.gameObject.SetActive(false);

			SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);

			TakenPointsLabel (50);
		}

		//ONE HUNDRED COINS
		if (col.transform.tag == collectableAttributes.HundredCoins.ToString())
		{
            totalCoins += 100;

            col.transform.gameObject.SetActive(false);;

			SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);

			TakenPointsLabel (100);
		}

		//FIVE HUNDRED COINS
		if (col.transform.tag == collectableAttributes.FiveHundredCoins.ToString())
		{
            totalCoins += 500;

            col.transform.gameObject.SetActive(false);

			SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);

			TakenPointsLabel (500);
		}

		//MAGIC BOX
		if (col.transform.tag == "MagicBox") 
		{
			// Integer Random.Range excludes 100, so luckyNumber is 0 to 99: 1000 coins at 40%,
			// 2500 at 30%, 5000 at 15%, 7500 at 7%, 10000 at 5% and 20000 at 3%.
			luckyNumber = Random.Range (0, 100);

			if (luckyNumber >= 0 && luckyNumber < 40) 
			{
				totalCoins += 1000;
			}
			if (luckyNumber >= 40 && luckyNumber < 70)
			{
				totalCoins += 2500;
			}
			if (luckyNumber >= 70 && luckyNumber < 85)
			{
				totalCoins += 5000;
			}
			if (luckyNumber >= 85 && luckyNumber < 92)
			{
				totalCoins += 7500;
			}
			if (luckyNumber >= 92 && luckyNumber < 97)
			{
				totalCoins += 10000;
			}
			if (luckyNumber >= 97 && luckyNumber <= 100)
			{
				totalCoins += 20000;
			}

			SoundEffects (MenuHandlerGameplay.Instance.coinsSFX);
			// The box receives the whole running total, not only the prize.
			col.GetComponent<MagicBox>().DisplayScore(totalCoins);

			col.transform.gameObject.SetActive(false);

			// A magic box ends the run as a win, so the game-over menu is not shown.
			StartCoroutine ("GameOver", true);
		}

		//DEAD ZONE
		if (col.transform.tag == "DeadZone") 
		{
			StartCoroutine ("GameOver", false);
		}
	}

    void OnCollisionEnter(Collision col)
    {
        if (SceneVehicleSpawner.Instance._gameType != SceneVehicleSpawner.GameType.highwayMode)
            return;

        //CLAMP TO SOME VELOCITY
        if (col.relativeVelocity.sqrMagnitude < 25)
            return;

        // Only impacts with relative speed of at least 5 (squared 25) against the TrafficCar layer
        // end the run.
        if (col.transform.gameObject.layer == LayerMask.NameToLayer("TrafficCar"))
        {
            StartCoroutine("GameOver", false);
            gameObject.SendMessage("Crashed");
        }
    }

    /// <summary>
    /// Polls every frame; below 5 energy it sends EnableLowBattery, plays the warning once and
    /// stops itself until a battery pickup restarts it.
    /// </summary>
    IEnumerator CheckBattery()
	{
        while (true)
        {
            if (totalEnergy < 5)
            {
                //OPEN LOW BATTERY MENU
                gameObject.SendMessage("EnableLowBattery", SendMessageOptions.DontRequireReceiver);

                //PLAY LOW BATTERY SFX
                SoundEffects(MenuHandlerGameplay.Instance.lowBatterySFX);

                //StOP CHECKING BATTERY
                StopCoroutine("CheckBattery");
            }

            yield return null;
        }
    }

	/// <summary>
	/// Builds a temporary non-spatial audio object under this one, named after the clip, and
	/// destroys it once the clip's length has elapsed.
	/// </summary>
	void SoundEffects (AudioClip sfxClip)
	{
		GameObject sfx = new GameObject (sfxClip.name);
		sfx.AddComponent <AudioSource>();
		sfx.transform.parent = transform;
		sfx.transform.localPosition = Vector3.zero;
		sfx.GetComponent <AudioSource>().spatialBlend = 0;
		sfx.GetComponent <AudioSource>().volume = 0.25f;
		sfx.GetComponent <AudioSource>().clip = sfxClip;
		sfx.GetComponent <AudioSource>().Play ();
		Destroy (sfx, sfxClip.length);
	}

	void TakenPointsLabel (int points)
	{
		// Spawns the label at the gameplay canvas and parents it there, showing the points gained.
		GameObject takenPoints = Instantiate (takenPointsLabel, MenuHandlerGameplay.Instance.gameplayCanvas.transform.position, Quaternion.identity) as GameObject;	
		takenPoints.transform.SetParent (MenuHandlerGameplay.Instance.gameplayCanvas.transform);
		takenPoints.GetComponentInChildren <Text>().text = points.ToString ();
	}

    /// <summary>
    /// Each side casts a 1-unit ray straight sideways and a 1.5-unit ray tilted 15 degrees about
    /// the forward axis. While a traffic car is hit its name is stored; the first frame with no hit
    /// and speed above 50 scores one near miss and clears the name, so each pass counts once. At 50
    /// or less the name is just cleared.
    /// </summary>
    void CheckNearMiss()
    {
        // These only draw debug lines and take no part in detection.
        Debug.DrawRay(transform.position, Quaternion.AngleAxis(15, transform.forward) * -transform.right * 1.5f, Color.white);
        Debug.DrawRay(transform.position, Quaternion.AngleAxis(-15, transform.forward) * transform.right * 1.5f, Color.white);
        Debug.DrawRay(transform.position, -transform.right * 1f, Color.white);
        Debug.DrawRay(transform.position, transform.right * 1f, Color.white);

        RaycastHit hitLeft;
        if (Physics.Raycast(player.transform.position, Quaternion.AngleAxis(15, transform.forward) * -transform.right, out hitLeft, 1.5f, trafficCarsLayer) ||
            Physics.Raycast(player.transform.position, -transform.right, out hitLeft, 1f, trafficCarsLayer))
        {
            currentTrafficCarNameLeft = hitLeft.transform.name;
        }
        else if (currentTrafficCarNameLeft != null && playerCarController.speed > 50)
        {
            nearMisses += 1;
            combo += 1;
            comboTime = 0;

            NearMissSoundEffect();
            NearMissPoints();

            currentTrafficCarNameLeft = null;
        }
        else
        {
            currentTrafficCarNameLeft = null;
        }

        RaycastHit hitRight;
        if (Physics.Raycast(player.transform.position, Quaternion.AngleAxis(-15, transform.forward) * transform.right, out hitRight, 1.5f, trafficCarsLayer) ||
            Physics.Raycast(player.transform.position, transform.right, out hitRight, 1f, trafficCarsLayer))
        {
            currentTrafficCarNameRight = hitRight.transform.name;
        }
        else if (currentTrafficCarNameRight != null && playerCarController.speed > 50)
        {
            nearMisses += 1;
            combo += 1;
            comboTime = 0;

            NearMissSoundEffect();
            NearMissPoints();

            currentTrafficCarNameRight = null;
        }
        else
        {
            currentTrafficCarNameRight = null;
        }
    }

    void CreateNearMissSoundEffect()
    {
        GameObject nearMissSound = new GameObject("NearMissSound");
        nearMissSound.AddComponent<AudioSource>();
        nearMissSound.transform.position = transform.position;
        nearMissSound.transform.rotation = transform.rotation;
        nearMissSound.transform.parent = transform;
        nearMissSound.GetComponent<AudioSource>().minDistance = 10;
        nearMissSound.GetComponent<AudioSource>().volume = 0.25f;
        nearMissSound.GetComponent<AudioSource>().spatialBlend = 0;

        nearMissAudio = nearMissSound.GetComponent<AudioSource>();
    }

    void NearMissSoundEffect()
    {
        // Picks any clip index at random, so the array must not be empty; pitch varies between
        // 0.85 and 1 so repeats sound different.
        nearMissAudio.clip = nearMissClips[Random.Range(0, nearMissClips.Length)];
        nearMissAudio.pitch = Random.Range(0.85f, 1);
        nearMissAudio.Play();
    }
    void NearMissPoints()
    {
        // Each near miss is worth a flat 100 coins.
        GameObject takenPoints = Instantiate(takenPointsLabel, canvas.transform.position, Quaternion.identity) as GameObject;
        takenPoints.transform.SetParent(MenuHandlerGameplay.Instance.gameplayCanvas.transform);

        takenPoints.GetComponentInChildren<Text>().text = "100";

        totalCoins += 100;
    }

    /// <summary>
    /// The gameover check makes later calls do nothing; the flag is set before the first yield, so
    /// it takes effect at once.
    /// </summary>
    IEnumerator GameOver (bool win)
	{
        if(gameover == false)
        {
            gameover = true;

            // Saved coins and audio sources are captured before waiting, so sources created later
            // are not silenced at the end.
            int playerCoins = PlayerPrefs.GetInt("PlayerCoins");
            AudioSource[] sources = FindObjectsOfType<AudioSource>();

            yield return new WaitForSeconds(.25f);

            //FULLSCREEN AD
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // Calls showFullscreenAd on the current Android activity, which must define that
            // method.
            AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("showFullscreenAd");

			// The saved total is previous coins plus this run's coins plus any uncashed over-speed
			// bonus, truncated: 1200 + 340 + 12.6 saves 1552.
			MenuHandlerGameplay.Instance.gameplayCanvas.SetActive (false);
			
			//SAVE PLAYER COINS
			PlayerPrefs.SetInt("PlayerCoins", (int) (playerCoins + totalCoins + overSpeedCoins));

			player.SendMessage ("DisableController");

			if (introCam)
			{
			    introCam.GetComponent<Animator>().enabled = true;
			    introCam.GetComponent<Animator>().Play("Anim_Camera_Arena_Coins");
			}

			// Runs in scaled time, before timeScale is set to 0 below.
			yield return new WaitForSeconds(3);

			if (!win) 
			{
				//gameover menu
				MenuHandlerGameplay.Instance.gameoverCanvas.SetActive (true);

				//DISPLAY POINTS ON GAMEOVER MENU
				if (MenuHandlerGameplay.Instance.gameoverCanvas.GetComponentInChildren<DisplayTotal>())
				{
					// Shows this run's coins plus uncashed bonus, without previously saved coins.
					MenuHandlerGameplay.Instance.gameoverCanvas.GetComponentInChildren<DisplayTotal>().Display ((int) (totalCoins + overSpeedCoins));
				}
			}
			
			//PAUSE GAME
			Time.timeScale = 0;

			// Silences each captured source except those with a Soundtracks component; the null
			// check skips sources destroyed during the waits.
			foreach (AudioSource source in sources)
			{
				if (source != null && source.GetComponent<Soundtracks>() == null)
				{
					source.enabled = false;
				}
			}
        }
    }

	/// <summary>
	/// Needs a MagicBox in the scene and introCam set; the rigidbody stays kinematic for 3.5 s
	/// while the win camera plays, then this object is toggled off and on and the camera hidden.
	/// </summary>
	public IEnumerator GameWin ()
	{
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("showFullscreenAd");

        MagicBox magicBox = FindObjectOfType(typeof(MagicBox)) as MagicBox;

		introCam.SetActive (true);

		magicBox.gameObject.SendMessage ("AnimateBox");

		playerRigid.isKinematic = true;

		introCam.GetComponent<Animator>().enabled = true;
		introCam.GetComponent<Animator>().Play("Anim_Camera_Arena_Win");

		yield return new WaitForSeconds(3.5f);

		playerRigid.isKinematic = false;

		gameObject.SetActive (false);
		gameObject.SetActive (true);

		introCam.SetActive (false);

		yield return null;
	}

}
