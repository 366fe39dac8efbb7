/*
 * Runs the main menu. It picks one language set of menu, level-selection and options panels from
 * the device language, then restores saved PlayerPrefs state: sound, vibration, control scheme, a
 * first-run privacy notice and whether to open straight on level selection. Once Awake has run,
 * the three panel fields point at the chosen set, so every later handler acts on it. The button
 * handlers switch panels, write toggles back to PlayerPrefs and load levels by build index. A
 * loading panel and the device activity indicator cover transitions and are hidden by delayed
 * Invoke calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class mainMenu : MonoBehaviour {
	public GameObject mainMenuPanel,levelSelectionPanel,optionsPanel;
	public GameObject mainMenuPanelChinese,levelSelectionPanelChinese,optionsPanelChinese;
	public AudioSource buttonSound;
	public Sprite onSprite,offSprite;
	public Sprite[] controls;
	public Image soundSprite,vibrationSprite,controlSprite;
	/// <summary>
	/// soundOn has no initializer, so it is false until Start sets it; vibrationOn starts true.
	/// </summary>
	public bool soundOn,vibrationOn = true;
	/// <summary>
	/// Index into controls, cycled through 0 to 2 by the next and previous handlers and saved under
	/// "controls".
	/// </summary>
	public int control;
	public static SystemLanguage SL;
	public GameObject LoadingPanel;
	public GameObject ExitPanel;
	/// <summary>
	/// Set to 1 when options open, so the next backtoMenuClick skips the loading overlay.
	/// </summary>
	private int OptionClickCounter;
	public GameObject BkMusic;
	public AdsCallerManager AdCallerScriptComboObj;

	public GameObject privacypolicyobj,playhand,lvlhand;
	// Use this for initialization
	void Awake(){
		SL = Application.systemLanguage; 
		  

		if(SL == SystemLanguage.Chinese || SL == SystemLanguage.ChineseSimplified || SL == SystemLanguage.ChineseTraditional)
		{
			// Saves the choice as 1 for Chinese and 0 otherwise, which Start reads back under
			// "language".
			PlayerPrefs.SetInt("language",1);
			mainMenuPanel.SetActive (false);
			mainMenuPanelChinese.SetActive (true);
			// From here on the generic panel fields refer to the Chinese panels.
			mainMenuPanel = mainMenuPanelChinese;
			levelSelectionPanel = levelSelectionPanelChinese;
			optionsPanel = optionsPanelChinese;
			levelSelectionPanel.SetActive (false);
		}
		else
		{
			mainMenuPanel.SetActive (true);
			mainMenuPanelChinese.SetActive (false);
			mainMenuPanel = mainMenuPanel;
			levelSelectionPanel = levelSelectionPanel;
			optionsPanel = optionsPanel;
			levelSelectionPanel.SetActive (false);
			PlayerPrefs.SetInt("language",0);
		}
		StartCoroutine(Load());
		LoadingPanel.SetActive(true);
		// The loading panel stays up for 3 seconds before laodingScreen hides it.
		Invoke ("laodingScreen",3f);
	}
	void Start () {
		
		AdCallerScriptComboObj = (AdsCallerManager)FindObjectOfType (typeof(AdsCallerManager));
		// openLevel writes 1 here, so the hint hands disappear after the first level has been
		// opened.
		if(PlayerPrefs.GetInt("handpointer") == 1)
		{
			playhand.SetActive(false);
			lvlhand.SetActive(false);

		}
		// GetInt returns 0 for a missing key, so the notice shows on first launch only and is then
		// marked as seen.
		if (PlayerPrefs.GetInt ("privacypolicy") == 0) {
			privacypolicyobj.SetActive (true);
			PlayerPrefs.SetInt ("privacypolicy",1);
		}
		// A "Next" value of 1 opens level selection directly with both main menus hidden. Both
		// branches reset it to 0, so it affects a single load.
		if (PlayerPrefs.GetInt ("Next") == 1) {
		
			if (PlayerPrefs.GetInt ("language") == 1) {
				mainMenuPanel.SetActive (false);
				mainMenuPanelChinese.SetActive (false);
				mainMenuPanel = mainMenuPanelChinese;
				levelSelectionPanel = levelSelectionPanelChinese;
				optionsPanel = optionsPanelChinese;
				levelSelectionPanel.SetActive (true);
			} else {
				mainMenuPanel.SetActive (false);
				mainMenuPanelChinese.SetActive (false);
				mainMenuPanel = mainMenuPanel;
				levelSelectionPanel = levelSelectionPanel;
				optionsPanel = optionsPanel;
				levelSelectionPanel.SetActive (true);
			}
			PlayerPrefs.SetInt ("Next", 0);
		} else {
		
			if(PlayerPrefs.GetInt("language")==1)
			{
				mainMenuPanel.SetActive (false);
				mainMenuPanelChinese.SetActive (true);
				mainMenuPanel = mainMenuPanelChinese;
				levelSelectionPanel = levelSelectionPanelChinese;
				optionsPanel = optionsPanelChinese;
				levelSelectionPanel.SetActive (false);
			}
			else
			{
				mainMenuPanel.SetActive (true);
				mainMenuPanelChinese.SetActive (false);
				mainMenuPanel = mainMenuPanel;
				levelSelectionPanel = levelSelectionPanel;
				optionsPanel = optionsPanel;
				levelSelectionPanel.SetActive (false);
			}
			PlayerPrefs.SetInt ("Next", 0);
		}
		// Sound is stored inverted: 0, which is also the missing-key value, means on, and 1 means
		// off.
		if (PlayerPrefs.GetInt ("sound") == 0) {
			BkMusic.SetActive (true);
			soundOn = true;
			soundSprite.sprite = onSprite; 
			AudioListener.pause = false;
		} else {
			BkMusic.SetActive (false);
			soundOn = false;
			soundSprite.sprite = offSprite;
		}

		// Vibration is stored directly: 1 means on, and a missing key (0) means off.
		if (PlayerPrefs.GetInt ("vibration") == 1) {
			vibrationOn = true;
			vibrationSprite.sprite = onSprite;
		} else {
			vibrationOn = false;
			vibrationSprite.sprite = offSprite;
		}
		control = PlayerPrefs.GetInt ("controls");
		// The click handlers only ever save values 0 to 2, which are used here as the sprite
		// index.
		controlSprite.sprite = controls[control];
		if (AdCallerScriptComboObj != null)
			AdCallerScriptComboObj.RequestBanner ();
	}

	void laodingScreen(){
		LoadingPanel.SetActive(false);
		Handheld.StopActivityIndicator();
	}
	void laodingScreen2(){
		LoadingPanel.SetActive(false);
		Handheld.StopActivityIndicator();

	}
	void LevelSelectionScreen(){
		levelSelectionPanel.SetActive (true);
	}
	public void playClick() {
		Analytics.CustomEvent("MenuPlayBtnClick");
		LoadingPanel.SetActive(true);
		StartCoroutine(Load());
		// Invoke with a zero delay defers both calls instead of running them inline, so the panel
		// switch happens after this method returns.
		Invoke ("laodingScreen2",0f);
		Invoke ("LevelSelectionScreen", 0f);

		if (soundOn) {
			buttonSound.Play ();
		}
		mainMenuPanel.SetActive (false);
		optionsPanel.SetActive (false);
	}
	public void optionClick(){
		if (soundOn) {
			buttonSound.Play ();
		}
		mainMenuPanel.SetActive (false);
		optionsPanel.SetActive (true);
		levelSelectionPanel.SetActive (false);

		OptionClickCounter = 1;
	}

	public void moreClick(){
		if (soundOn) {
			buttonSound.Play ();
		}
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
	}

	public void shareClick(){
		if(soundOn){
			buttonSound.Play ();
		}
		SocialNetworks.ShareURL("City Construction Simulator: ","https://play.google.com/store/apps/details?id=com.example.construction.simulator.forklift");
	}
	public void backtoMenuClick(){
		// Coming back from options clears the counter without showing the loading overlay; any
		// other return shows it.
		if (OptionClickCounter == 1) {
			OptionClickCounter = 0;
		} else {
			LoadingPanel.SetActive (true);
			StartCoroutine (Load ());
			Invoke ("laodingScreen", 0f);
		}
		if (soundOn) {
			buttonSound.Play ();
		}
		 mainMenuPanel.SetActive (true);
		 levelSelectionPanel.SetActive (false);
		 optionsPanel.SetActive (false);
			
	}
	public void openLevel(int no) {
		PlayerPrefs.SetInt("handpointer",1);
		LoadingPanel.SetActive(true);	
		StartCoroutine(Load());
		if (soundOn) {
			buttonSound.Play ();
		}
		AudioListener.pause = false;
		Handheld.StartActivityIndicator();
		// no is a scene build index; LoadScene replaces the current scene.
		SceneManager.LoadScene(no);
		
	}



	public void togglesoundButtonClick(){
		// The click plays before the toggle, so switching sound off still clicks and switching it
		// on is silent.
		if(soundOn){
			buttonSound.Play();
		}
		soundOn = !soundOn;
		if(soundOn){
			BkMusic.SetActive (true);
			soundSprite.sprite = onSprite;
			PlayerPrefs.SetInt("sound",0);
			AudioListener.pause = false;
		}else{
			BkMusic.SetActive (false);
			soundSprite.sprite = offSprite;
			PlayerPrefs.SetInt("sound",1);
		}	
	}

	public void togglevibrationButtonClick(){
		if(soundOn){
			buttonSound.Play();
		}
		vibrationOn = !vibrationOn;
		if(vibrationOn){
			vibrationSprite.sprite = onSprite;
			PlayerPrefs.SetInt("vibration",1);
		}else{
			vibrationSprite.sprite = offSprite;
			PlayerPrefs.SetInt("vibration",0);
		}	
	}

	public void nextControlClick(){
		if(soundOn){
			buttonSound.Play();
		}
		control = control + 1;
		// Wraps forward, for example 2 becomes 3 and then 0.
		if(control > 2){
			control = 0;
		}
		controlSprite.sprite = controls[control];
		PlayerPrefs.SetInt("controls",control);	
	}

	public void prevControlClick(){
		if(soundOn){
			buttonSound.Play();
		}
		control = control - 1;
		// Wraps backward, so 0 becomes 2.
		if(control < 0){
			control = 2;
		}
		controlSprite.sprite = controls[control];
		PlayerPrefs.SetInt("controls",control);	
	}

	public void ExitBtnClick(){
		if (AdCallerScriptComboObj != null) {
			// The flag is written only when an AdsCallerManager was found in Start.
			PlayerPrefs.SetInt("LoadAdCallDB",1);
		}
		ExitPanel.SetActive (true);

	}
	public void ExitYesClick(){
		Application.Quit ();
	}
	public void ExitNoClick(){
		ExitPanel.SetActive (false);
	}

	IEnumerator Load(){
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.InversedSmall);
		// The indicator keeps spinning after the zero-second wait; it is stopped by laodingScreen
		// or laodingScreen2.
		Handheld.StartActivityIndicator ();
		yield return new WaitForSeconds (0f);
	}

	public void FBBtn_Click(){
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("http://www.facebook.com/sharer/sharer.php?u=https://play.google.com/store/apps/details?id=com.example.construction.simulator.forklift");

		}	
	}

	public void g_plusBtn_Click(){
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("https://plus.google.com/share?url=https://play.google.com/store/apps/details?id=com.example.construction.simulator.forklift");

		}	
		}

	public void TwitterBtn_Click(){
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("http://twitter.com/share?text=Construction Simulator&url=https://play.google.com/store/apps/details?id=com.example.construction.simulator.forklift");
		}
	}
	public void privacypolicylink()
	{
		Application.OpenURL("https://studio.example/privacy.html");

	}
}
