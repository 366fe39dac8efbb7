/*
 * Locks the level buttons beyond the saved progress, then slides every button in from the right,
 * one after another. Update starts a slide whenever isPanelDisplayed is false. slideButton moves
 * the current button 30 units left per call; once the offset passes zero, it moves on to the next
 * button and clears the flag so that Update starts that one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButtonsTransition : MonoBehaviour {
	public int num;
	public int currentUnlockedButton;
	public int currentlockedButton;
	public int num2;
	public int unlockedLevels;
	public int length;
	public bool isPanelDisplayed;
	public Button[] btns;
	public Text[] btnsText;
	public Sprite lockedSprite;
	public Sprite buttonSprite;
	public RectTransform[] buttons;
	RectTransform currButton;
	// Use this for initialization
	void Start () {
		// A saved value of 4 gives unlockedLevels 3, so buttons 0 to 2 stay open and buttons 3
		// onward lock. A saved 0 or 1 gives 0 and locks every button.
		if( PlayerPrefs.GetInt("level") == 0)
		{
			unlockedLevels = PlayerPrefs.GetInt("level");
			Debug.Log("No");
		}
		else{
			unlockedLevels = PlayerPrefs.GetInt("level") - 1;
			Debug.Log("Yesss");
		}
		length = buttons.Length;

	
		for(int i = unlockedLevels; i < length; i++)
		{
			// btns and btnsText must hold at least as many entries as buttons, because they are
			// indexed up to buttons.Length - 1.
			btns[i].GetComponent<Image>().sprite = lockedSprite;
			// Locking turns off the first persistent click listener; UnlockAllLevels turns it back
			// on.
			btns[i].onClick.SetPersistentListenerState (0, UnityEngine.Events.UnityEventCallState.Off);
			ColorBlock col = btns[i].GetComponent<Button>().colors;
			col.pressedColor = Color.red;
			btns[i].GetComponent<Button>().colors = col;
			btnsText[i].enabled = false;
		}
		Debug.Log ("unlockedLevels:" + unlockedLevels);
		Debug.Log ("Pref Val:" + PlayerPrefs.GetInt ("level"));
	}

	// Update is called once per frame
	void Update () {

			if(!isPanelDisplayed)
			{
			isPanelDisplayed = true;
			num = (int)buttons[currentUnlockedButton].offsetMin.x;
			// The slide sound plays only when the sound pref is 0.
			if(PlayerPrefs.GetInt("sound") == 0){
			buttons[currentUnlockedButton].GetComponent<AudioSource>().Play();
			}
			currButton = buttons[currentUnlockedButton];
			InvokeRepeating("slideButton",0.0f,0.001f);
			}
	}
	void slideButton()
	{
               currButton.offsetMin = new Vector2(num, 0);
               currButton.offsetMax = new Vector2(num, 0);
			    num-=30;
				if( num <= -1)
				{
					CancelInvoke();
			    currentUnlockedButton++;
				// After the last button the flag stays true, so Update starts no further slides.
				if(currentUnlockedButton < length){
				isPanelDisplayed =false ;
					buttons[currentUnlockedButton-1].GetComponent<AudioSource>().Stop();
				}
	}
	}

	 void b()
	{


	}
	public void UnlockAllLevels()
	{
		// Each write overwrites the one before, so only 12 is stored.
		PlayerPrefs.SetInt("level", 1);
		PlayerPrefs.SetInt("level", 2);
		PlayerPrefs.SetInt("level", 3);
		PlayerPrefs.SetInt("level", 4);
		PlayerPrefs.SetInt("level", 5);
		PlayerPrefs.SetInt("level", 6);
		PlayerPrefs.SetInt("level", 7);
		PlayerPrefs.SetInt("level", 8);
		PlayerPrefs.SetInt("level", 9);
		PlayerPrefs.SetInt("level", 10);
		PlayerPrefs.SetInt("level", 11);
		PlayerPrefs.SetInt("level", 12);
		unlockedLevels = 0;
		{
			length = buttons.Length;

			// The loop starts at 0, so every button gets back its normal sprite, grey pressed
			// color, click listener and label.
			for(int i = unlockedLevels; i < length; i++)
			{
				btns[i].GetComponent<Image>().sprite = buttonSprite;
				btns[i].onClick.SetPersistentListenerState (0, UnityEngine.Events.UnityEventCallState.EditorAndRuntime);
				ColorBlock col = btns[i].GetComponent<Button>().colors;
				col.pressedColor = Color.grey;
				btns[i].GetComponent<Button>().colors = col;
				btnsText[i].enabled = true;
			}
		}
	}
}
