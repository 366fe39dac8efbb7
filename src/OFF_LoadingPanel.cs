/*
 * Fakes loading progress: each time the panel is enabled, the slider fills at half a unit per
 * second, and the panel hides itself one second later.
 */
using UnityEngine;

public class OFF_LoadingPanel : MonoBehaviour {
	public UnityEngine.UI.Slider handler;
	public float Value;  

	bool SlidervalueStart = false;

	// Use this for initialization
	void Start () {
		Invoke ("OffloadingPanel",1f);
	}
	
	// Update is called once per frame
	void Update () {
		
		if (SlidervalueStart == true) {
			// After one second Value is about 0.5, so the 0.93 reset is normally not reached
			// before the panel hides.
			if (Value < 0.93f)
			{				
				handler.value = Value;   
				Value +=  Time.deltaTime * 0.5f;      
			}
			else
			{
				SlidervalueStart = false;

				handler.value = 0;   
				Value = 0;      
			}

		}
			
	}

	void OnEnable(){
		SlidervalueStart = true;
		Invoke ("OffloadingPanel", 1f);
	}
	void OffloadingPanel() {

		handler.value = 0;   
		Value = 0;      


		gameObject.SetActive (false);

	}
}
