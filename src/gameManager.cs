/*
 * Runs one level's session: settings read from PlayerPrefs, an optional countdown, the reward-ad
 * flow, the animated objective panel, and the pause, restart, menu and next-level buttons. Update
 * polls the "RewardWacthed" pref to apply a reward or fail the level, and also counts the timer
 * down. When the timer reaches zero, either a reward dialogue is offered once or lvlFail.ab() ends
 * the level. The objective panel fades in and out through repeated invokes and leaves
 * Time.timeScale at 0.01 while it waits for OK. Analytics events are named from the loaded scene
 * index minus one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class gameManager : MonoBehaviour
{
    public GameObject miniMap,timerPanel,hitsPanel;
    public bl_MiniMap miniMapClick;
    public bool isLevel1;
    public bool soundOn,vibrationOn,levelFailed,useTimer;
    /// <summary>
    /// Lets the reward dialogue be offered only on the first expiry; a later expiry goes straight
    /// to failure.
    /// </summary>
    bool rewardonce=true;
    public bool hitsrewardonce=true;
    public bool objectivePaneldisplaying;
    public GameObject objectivePanel,pausePanel;
    Image objImage;
    RectTransform objPanel;
    Text objectiveText;
    public Text miniMapObj,timerText;
    Button okBtn,cam;
    /// <summary>
    /// Counters for typeObjectiveMessage: msgCount is the next character to type and num divides
    /// the calls.
    /// </summary>
    int msgCount,num;
	float minutes,seconds,fraction;
    string msgString;
    RCCCarControllerV2[] vehicles;

    public int language; // 0-English 1-Chinese

    public AudioSource backgroundMusic;
    /// <summary>
    /// Seconds left on the countdown; it only drops while useTimer is set and no objective panel is
    /// showing.
    /// </summary>
    public float CarBustedtimer;
    public LevelCompleteTransition lvlFail;
    public Animator timerPulsing;
    public AudioSource buttonSound;

    public GameObject RewardAdTimeDialogue;

    public bool stoptimer;
    public AdsCallerManager AdCallerScript;
    public GameObject AdObject;
    /// <summary>
    /// Chooses what Update grants when "RewardWacthed" becomes 1: 1 (set by Yes_Click) restarts a
    /// 30 s timer, and 2 restores the truck's hits.
    /// </summary>
    public int rewardcounter;

    /// <summary>
    /// Copy of the "checkAds" pref, read once in Awake; 1 turns on the reward-ad handling and the
    /// banner request on pause.
    /// </summary>
    public int boolcheckads;
    public truckController truckctrlScript;

    public GameObject RateUs_PAnel;

    void Awake()
    {

        // Resetting these flags on load keeps a value left over from an earlier scene from
        // triggering reward handling on the first Update.
        PlayerPrefs.SetInt("Next", 0);
        PlayerPrefs.SetInt("RewardWacthed", 0);
        AdObject = GameObject.FindGameObjectWithTag("Ad");

        if (PlayerPrefs.GetInt("vibration") == 1)
            vibrationOn = true;
        else
            vibrationOn = false;

        if(PlayerPrefs.GetInt("language") == 1)
        {
            language = 1;
        }
        else
        {
            language = 0;
        }

        // These lookups use fixed child indexes: child 0 is the image with the text as its own
        // child 0, and child 2 is the OK button. Reordering the panel's children breaks them.
        objectiveText = objectivePanel.transform.GetChild (0).gameObject.transform.GetChild (0).gameObject.GetComponent<Text> ();
		objImage = objectivePanel.transform.GetChild (0).gameObject.GetComponent<Image>();
		okBtn = objectivePanel.transform.GetChild (2).gameObject.GetComponent<Button> ();
		okBtn.onClick.AddListener (() => hideObjectiveMessage ());
		okBtn.gameObject.SetActive (false);

        objectivePanel.SetActive(false);
        objectiveText.text = string.Empty;
		objPanel = objectivePanel.GetComponent<RectTransform> ();
        cam = GameObject.Find("Change Camera Button").GetComponent<Button>();
        // A snapshot taken at load, so the stop and start helpers only affect vehicles that
        // already exist at this point.
        vehicles = FindObjectsOfType<RCCCarControllerV2>();
        boolcheckads = PlayerPrefs.GetInt("checkAds");
    }

    /// <summary>
    /// A stored "sound" value of 0 means sound is on; any other value pauses all audio. Start calls
    /// this 0.2 s after the level starts.
    /// </summary>
    void onSound()
    {
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            soundOn = true;
            AudioListener.pause = false;
            backgroundMusic.volume = 0.6f;
            backgroundMusic.Play();
        }
        else
        {
            soundOn = false;
            AudioListener.pause = true;
        }
    }

    void Start()
	{
        AdCallerScript = (AdsCallerManager)FindObjectOfType(typeof(AdsCallerManager));
        if (PlayerPrefs.GetInt("rateusclick") == 1)
        {
            if (RateUs_PAnel != null)
            {
                RateUs_PAnel.SetActive(false);
            }
        }

        if (useTimer == false)
        {
            timerPanel.SetActive(false);
        }
          

        Invoke("onSound", .2f);

        if (AdCallerScript != null)
        {
            AdCallerScript.HideBanner();
        }




        // Scene build index 3, for example, gives the event "level_start2" with level_num 2.
        var scene = Application.loadedLevel;
        var scenename = ("level_start" + (scene -1));
        Dictionary<string, object> segmentation = new Dictionary<string, object>();
        segmentation.Add("level_num", (scene - 1));
        Analytics.CustomEvent(scenename, segmentation);

        // Ends the spinner that Load() starts before a scene change.
        Handheld.StopActivityIndicator();
    }

    void Update()
    {
        // "RewardWacthed" works as a mailbox: 1 grants the reward picked by rewardcounter, 2 fails
        // the level. Both branches reset it to 0, so each outcome is applied once.
        if (boolcheckads == 1)
        {
            if (PlayerPrefs.GetInt("RewardWacthed") == 1)
            {
                if (rewardcounter == 1)
                {

                    // Restores normal speed, which pause and the objective panel lower to 0.01.
                    Time.timeScale = 1;
                    CarBustedtimer = 30;
                    RewardAdTimeDialogue.SetActive(false);
                    useTimer = true;
                }
                else if (rewardcounter == 2)
                {
                    Debug.Log("......");
                    Time.timeScale = 1;
                    RCCButtons.show();
                    truckctrlScript.rewardpanel.SetActive(false);
                    // Brings the truck back to 3 hits: indicators 3 and 4 are re-enabled, and
                    // indicators 2 to 4 are turned green.
                    truckctrlScript.hits = 3;
                    truckctrlScript.healthHits[3].SetActive(true);
                    truckctrlScript.healthHits[4].SetActive(true);
                    for (int i = 2; i < 5; i++)
                    {
                        truckctrlScript.healthHits[i].GetComponent<Image>().color = Color.green;
                    }
                    stoptimer = false;
                }
                PlayerPrefs.SetInt("RewardWacthed", 0);
            }
            else if (PlayerPrefs.GetInt("RewardWacthed") == 2)
            {
                var scene = Application.loadedLevel;
                var scenename = ("level_failed" + (scene - 1));
                Dictionary<string, object> segmentation = new Dictionary<string, object>();
                segmentation.Add("level_num", (scene - 1));
                Analytics.CustomEvent(scenename, segmentation);

                Analytics.CustomEvent("LevelFailedScreen");

                RewardAdTimeDialogue.SetActive(false);
                truckctrlScript.rewardpanel.SetActive(false);
                lvlFail.ab();
                PlayerPrefs.SetInt("RewardWacthed", 0);
            }
        }
        if (useTimer && !objectivePaneldisplaying)
        {
            if (!stoptimer)
            {
                // The cast comes before the division, so the math is done on whole numbers; e.g.
                // 75.456 s gives minutes 1, seconds 15 and fraction (int)7545.6 % 100 = 45, shown
                // as "01:15:45".
                CarBustedtimer -= Time.deltaTime;
                minutes = (int)CarBustedtimer / 60;
                seconds = (int)CarBustedtimer % 60;
                fraction = (int)(CarBustedtimer * 100) % 100;


                timerText.text = String.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, fraction);
                // The text turns red and starts pulsing once the display reaches 00:30; this check
                // runs on every frame of that second.
                if (seconds == 30 && minutes == 0)
                {
                    timerText.color = Color.red;
                    timerPulsing.enabled = true;
                }
            }
            // This expiry check runs even while stoptimer is set, because it sits outside the
            // countdown block.
            if (CarBustedtimer <= 0)
            {
                // Clearing useTimer makes expiry run once; the reward path sets it again after a
                // granted ad.
                useTimer = false;
               
                if (boolcheckads == 1)
                {
                    if (rewardonce)
                    {
                        // If the level has already failed, the dialogue is skipped but the one
                        // chance is still used up.
                        if (!levelFailed)
                        {
                            RewardAdTimeDialogue.SetActive(true);
                        }
                        rewardonce = false;

                    }
                    else
                    {
                        var scene = Application.loadedLevel;
                        var scenename = ("level_failed" + (scene - 1));
                        Dictionary<string, object> segmentation = new Dictionary<string, object>();
                        segmentation.Add("level_num", (scene - 1));
                        Analytics.CustomEvent(scenename, segmentation);

                        Analytics.CustomEvent("LevelFailedScreen");
                        lvlFail.ab();
                    }
                }
                else
                {
                    var scene = Application.loadedLevel;
                    var scenename = ("level_failed" + (scene - 1));
                    Dictionary<string, object> segmentation = new Dictionary<string, object>();
                    segmentation.Add("level_num", (scene - 1));
                    Analytics.CustomEvent(scenename, segmentation);

                    Analytics.CustomEvent("LevelFailedScreen");
                    lvlFail.ab();
                }
                // Clamped to zero, and the text shows it.
                CarBustedtimer = 0;
                timerText.text = "00:00:00";
            }
        }
	}
    /// <summary>
    /// Shows the spinner, destroys the tagged ad object, and loads scene 1 after a one-second
    /// delay.
    /// </summary>
    public void nextLevelClick()
    {
        if (soundOn)
        {
            buttonSound.Play();
        }
        PlayerPrefs.SetInt("Next", 1);
        StartCoroutine(Load());
        if(AdObject != null)
        {
            Destroy(AdObject);
        }
        Invoke("DelayLevelNext", 1f);
        if (AdCallerScript != null)
        {
            AdCallerScript.HideBanner();
        }
    }
    /// <summary>
    /// Always loads build index 1, whatever level is current.
    /// </summary>
    void DelayLevelNext()
    {
        Application.LoadLevel(1);
    }
    /// <summary>
    /// Hides the minimap by moving it to another layer; showMiniMap moves it back to "Road".
    /// </summary>
    public void hideMiniMap()
    {
        miniMap.layer = LayerMask.NameToLayer("IgnoreMainCamera");
    }
    /// <summary>
    /// Raising objectivePaneldisplaying pauses the countdown until the panel is dismissed. The
    /// panel starts at zero scale and zero alpha, then grows through showObjectiveMessageOne.
    /// </summary>
    public void showObjectiveMessage(string msg)
    {
        objectivePaneldisplaying = true;
        miniMapObj.text = msg;
		// This uses Unity's object truth test, so a destroyed or unset panel skips the whole
		// animation.
		if (objectivePanel ) {
			objPanel.localScale = Vector3.zero;
			Color col = objImage.color;
			col.a = 0f;
			objImage.color = col;

			col = objectiveText.gameObject.GetComponent<Text> ().color;
			col.a = 0f;
			objectiveText.gameObject.GetComponent<Text> ().color = col;

			col = objectivePanel.GetComponent<Image> ().color;
			col.a = 0f;
			objectivePanel.GetComponent<Image> ().color = col;

			msgString = msg;
			msgCount = 0;
			objectivePanel.SetActive (true);
            RCCButtons.hide();
            cam.gameObject.SetActive(false);
            
            objectiveText.text = msgString;

            InvokeRepeating ("showObjectiveMessageOne", 0f, 0.001f);
        }
    }


    /// <summary>
    /// Time is set back to normal first because Invoke timing follows Time.timeScale, and the
    /// fade-in left it at 0.01.
    /// </summary>
    void hideObjectiveMessage()
    {
        if (soundOn)
        {
            buttonSound.Play();
        }
        Time.timeScale = 1;
        okBtn.gameObject.SetActive(false);
		InvokeRepeating ("hideObjectiveMessageOne", 0f, 0.001f);
    }
	/// <summary>
	/// One fade-in step: image and text alpha and scale each rise by 0.009, and the background
	/// stops rising once it reaches 0.75. Alpha passes 1 after 112 steps (1 / 0.009 ≈ 111.1). The
	/// next call shows OK, sets time to 0.01 and cancels every invoke on this component, but it
	/// still adds one more step after that.
	/// </summary>
	void showObjectiveMessageOne () {
		Color col = objImage.color;
		if (col.a >= 1f) {
			okBtn.gameObject.SetActive (true);
			Time.timeScale = 0.01f;
			CancelInvoke ();
		}
		col.a += 0.009f;
		objImage.color = col;

		col = objectiveText.gameObject.GetComponent<Text>().color;
		col.a += 0.009f;
		objectiveText.gameObject.GetComponent<Text>().color = col;

		col = objectivePanel.GetComponent<Image>().color;
		if (col.a < 0.75f) {
			col.a += 0.009f;
			objectivePanel.GetComponent<Image> ().color = col;
		}

		objPanel.localScale += new Vector3 (0.009f, 0.009f, 0.009f);

	}

	/// <summary>
	/// One fade-out step of 0.01. Once the image alpha reaches zero, it sets every alpha and the
	/// scale to zero, clears the text, hides the panel, restores the controls, time and camera
	/// button, and clears the display flag.
	/// </summary>
	void hideObjectiveMessageOne () {
		Color col = objImage.color;
		Color colText = objectiveText.gameObject.GetComponent<Text>().color;
		Color colPanel = objectivePanel.GetComponent<Image>().color;

		if (col.a <= 0f) {
			col.a = 0f;
			objImage.color = col;

			colText.a = 0f;
			objectiveText.gameObject.GetComponent<Text> ().color = colText;

			colPanel.a = 0f;
			objectivePanel.GetComponent<Image> ().color = colPanel;

			objPanel.localScale = Vector3.zero;

			objectiveText.text = string.Empty;
			objectivePanel.gameObject.SetActive (false);

			RCCButtons.show();

			Time.timeScale = 1;

            cam.gameObject.SetActive(true);

			CancelInvoke ();
            objectivePaneldisplaying = false;
                
            if (isLevel1)
            {
                isLevel1 = false;
            }
        }
        else
        {
		    col.a -= 0.01f;
		    objImage.color = col;

		    colText.a -= 0.01f;
		    objectiveText.gameObject.GetComponent<Text>().color = colText;

            if (colPanel.a > 0f)
            {
                colPanel.a -= 0.01f;
                objectivePanel.GetComponent<Image>().color = colPanel;
            }
            objPanel.localScale -= new Vector3 (0.01f, 0.01f, 0.01f);
        }

	}

	/// <summary>
	/// Adds one character every 16th call: num runs 0 to 15, and at 15 it becomes -1, then 0. After
	/// the last character it shows OK and cancels invokes.
	/// </summary>
	void typeObjectiveMessage () {
		if (num == 0) {
			if (msgCount < msgString.Length) {
				objectiveText.text = objectiveText.text + msgString [msgCount++];
			} else {
				okBtn.gameObject.SetActive (true);
				CancelInvoke ();
			}
		} else if (num == 15) {
			num = -1;
		}

		num++;
	}
    public void showMiniMap()
    {
        miniMap.layer = LayerMask.NameToLayer("Road");
    }

    /// <summary>
    /// Picks the English text when language is 0 and the alternate text otherwise.
    /// </summary>
    void showMiniMapObj()
    {
        if (language == 0)
        {
            showObjectiveMessage("When you are driving your truck, check the map for the destination.");
        }
        else
        {
            showObjectiveMessage("当你驾驶卡车，查看地图找到目标的地。");
        }
    }

    void changeViewPointDown()
    {
        miniMapClick.changeViewButtonDown();
    }

    /// <summary>
    /// Freezes every vehicle's position and rotation. startAllVehicles sets the constraints to
    /// None, which also removes any constraints set elsewhere.
    /// </summary>
    void stopAllVehicles()
    {
        foreach (RCCCarControllerV2 vehicle in vehicles)
        {
            if (vehicle.gameObject != null)
            {
                vehicle.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
            }
        }
    }

    void startAllVehicles()
    {
        foreach (RCCCarControllerV2 vehicle in vehicles)
        {
            if (vehicle.gameObject != null)
            {
                vehicle.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            }
        }
    }
    public void hideHitsPanel()
    {
        hitsPanel.SetActive(false);
    }
   public void showHitsPanel()
    {
        hitsPanel.SetActive(true);
    }
    /// <summary>
    /// Clearing useTimer also stops the expiry check, not just the display.
    /// </summary>
    public void hidetimerPanel()
    {
        useTimer = false;
        timerPanel.SetActive(false);
    }
    public void showtimerPanel()
    {
        useTimer = true;
        timerPanel.SetActive(true);
    }
    /// <summary>
    /// Time is slowed to 0.01 rather than stopped. "PauseAdCallDB" is only set for build indexes
    /// above 1, and audio is only paused if sound is on.
    /// </summary>
    public void pauseClick()
    {
        if(boolcheckads == 1)
        {
            Debug.Log("pause Ok");
            if (SceneManager.GetActiveScene().buildIndex > 1)
            {
                PlayerPrefs.SetInt("PauseAdCallDB", 1);

                Debug.Log("pause Ok" + PlayerPrefs.GetInt("PauseAdCallDB"));

            }
            
            if (AdCallerScript != null)
            {
                AdCallerScript.RequestBanner();
            }
        }
        
        pausePanel.SetActive(true);
        if (soundOn)
        {
            AudioListener.pause = true;
        }

        Time.timeScale = 0.01f;
    }
    public void resumeClick()
    {
        if (soundOn)
        {
            buttonSound.Play();
        }
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        if (soundOn)
        {
            AudioListener.pause = false;
        }
        if (AdCallerScript != null)
        {
            AdCallerScript.HideBanner();
        }
    }

    /// <summary>
    /// Load starts the spinner, and the next scene's Start stops it. The active scene is reloaded
    /// by its build index.
    /// </summary>
    public void restartClick()
    {
        if (soundOn)
        {
            buttonSound.Play();
        }
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        StartCoroutine(Load());
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        if (soundOn)
        {
            AudioListener.pause = false;
        }
       
        if (AdCallerScript != null)
        {
            AdCallerScript.HideBanner();
        }

    }
    /// <summary>
    /// Destroys the tagged ad object, then loads build index 1.
    /// </summary>
    public void mainMenuClick()
    {
        if (soundOn)
        {
            buttonSound.Play();
        }
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        StartCoroutine(Load());
        if (AdObject != null)
        {
            Destroy(AdObject);
        }

        SceneManager.LoadScene(1);
        if (soundOn)
        {
            AudioListener.pause = false;
        }
       
        if (AdCallerScript != null)
        {
            AdCallerScript.HideBanner();
        }
    }

    /// <summary>
    /// Sets rewardcounter to 1, so that when "RewardWacthed" becomes 1, Update restarts the timer.
    /// </summary>
    public void Yes_Click()
    {
        PlayerPrefs.SetInt("RewardAdCallDB", 1);
        rewardcounter = 1;
    }
    /// <summary>
    /// Fails the level at once and logs the same failure events as the timer path.
    /// </summary>
    public void No_Click()
    {
        lvlFail.ab();
        var scene = Application.loadedLevel;
        var scenename = ("level_failed" + (scene - 1));
        Dictionary<string, object> segmentation = new Dictionary<string, object>();
        segmentation.Add("level_num", (scene - 1));
        Analytics.CustomEvent(scenename, segmentation);

        Analytics.CustomEvent("LevelFailedScreen");
        RewardAdTimeDialogue.SetActive(false);
    }
    /// <summary>
    /// Opens the store page only on the first click and only with a network connection, and then
    /// saves "rateusclick" so Start hides the panel in later levels. The panel is hidden in every
    /// branch.
    /// </summary>
    public void Rate_Us()
    {
        if (PlayerPrefs.GetInt("rateusclick") == 0)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.trucksim");

                PlayerPrefs.SetInt("rateusclick", 1);

                if (RateUs_PAnel != null)
                {
                    RateUs_PAnel.SetActive(false);
                }
            }
            else
            {
                if (RateUs_PAnel != null)
                {
                    RateUs_PAnel.SetActive(false);
                }
            }
        }
        else
        {
            if (RateUs_PAnel != null)
            {
                RateUs_PAnel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts the platform activity spinner; the zero-second wait just yields once.
    /// </summary>
    IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(
           AndroidActivityIndicatorStyle.InversedSmall);
        Handheld.StartActivityIndicator();

        yield return new WaitForSeconds(0.0f);
       
    }
}
