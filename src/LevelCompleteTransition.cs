/*
 * Slides a completion panel in from the right when ab is called, saves level progress and may
 * request a banner ad on the first pass. ab starts slidePanel repeating. Each call moves the panel
 * 12 units left until the offset passes zero, then snaps it to plus or minus 30 and stops.
 */
using UnityEngine;

public class LevelCompleteTransition : MonoBehaviour {

public bool levelComplete;
	RectTransform trans;
	int num;
	GameObject MiniMap;
	public bool isPanelDisplayed;
	public gameManager GameManager;
	private AdsCallerManager AdCallerScript_LF;
	public GameObject adsnot_available;
	public bool allow_Ads;
	public bool showAd = true;
	public bool AdDisplay = true;

	void Awake()
	{
		// Looked up once; a banner is requested only if an AdsCallerManager was found.
		AdCallerScript_LF = (AdsCallerManager)FindObjectOfType(typeof(AdsCallerManager));
	}
	void Start () {
		AudioListener.pause = true;
		isPanelDisplayed = false;
		trans = gameObject.GetComponent<RectTransform>();
		num = 1521;
		MiniMap = GameObject.Find("MiniMapCircle");
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex > 1)
		{
			allow_Ads = true;
		}
	}
  
    public void ab()
    {
		GameManager.levelFailed = true;
        // Progress and ads are handled only when a RectTransform exists and no slide is in
        // progress. The slide itself starts on every call.
        if (trans && !isPanelDisplayed)
        {
			GameManager.useTimer = false;
			RCCButtons.hide();
			// Progress only moves forward; scene 13 never writes it, and the saved value is the
			// scene's build index.
			if (levelComplete && Application.loadedLevel != 13) { 
			if (PlayerPrefs.GetInt ("level") < Application.loadedLevel) {
				PlayerPrefs.SetInt ("level", Application.loadedLevel);
			}
	}
			// AdDisplay is cleared after the first pass, so this component requests the banner at
			// most once.
			if (AdDisplay == true && GameManager.boolcheckads == 1)
			{
				PlayerPrefs.SetInt("LvlCompleteAdCallDB", 1);
				if (AdCallerScript_LF != null)
				{
					AdCallerScript_LF.RequestBanner();
				}
			}
			AdDisplay = false;
		}
        isPanelDisplayed = true;
        if (MiniMap)
            MiniMap.SetActive(false);

        // num starts at 1521. The 127th call places the panel at 9, num becomes -3 and the slide
        // stops. num is then reset to 1031, so any later call starts closer.
        InvokeRepeating("slidePanel", 0.0f, 0.0002f);

    }

    void slidePanel()
    {
        trans.offsetMin = new Vector2(num, -30);
        trans.offsetMax = new Vector2(num, 30);
        num -= 12;
        if (num <= -1)
        {
            CancelInvoke();
            trans.offsetMin = new Vector2(-30, -30);
            trans.offsetMax = new Vector2(30, 30);
            num = 1031;
            isPanelDisplayed = false;
        }
    }

}
