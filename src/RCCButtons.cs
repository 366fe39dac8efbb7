/*
 * Collects the Button on every RCCUIController found at Awake, and offers static hide and show
 * methods that toggle each button's Image. The statics act on whichever instance last ran Awake,
 * so they must not be called before one has.
 */
using UnityEngine;
using UnityEngine.UI;
public class RCCButtons : MonoBehaviour {
	public Button[] rccUIButtons;
	public RCCUIController[] btnController;
	static RCCButtons viewer;
	// Use this for initialization
	void Awake () {
		RCCUIController[] UIControllers = GameObject.FindObjectsOfType<RCCUIController> ();
		rccUIButtons = new Button[UIControllers.Length];
		btnController = new RCCUIController[UIControllers.Length];
		for (int i= 0;i<UIControllers.Length;i++) {
			rccUIButtons [i] = UIControllers [i].gameObject.GetComponent<Button> ();
			btnController [i] = UIControllers [i].gameObject.GetComponent<RCCUIController> ();
		}
		viewer = this;
	}

	public static void hide(){
		foreach (Button btn in viewer.rccUIButtons) {
			// Only the Image component changes; the Button and its GameObject stay active.
			btn.GetComponent<Image> ().enabled = false;
		}
	}
	public static void show(){
		foreach (Button btn in viewer.rccUIButtons) {
			btn.GetComponent<Image> ().enabled = true;
		}
	}
	public static void stopAllButtonsEvents(){
	}
}
