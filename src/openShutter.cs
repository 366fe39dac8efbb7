/*
 * Opens a shutter the first time a Player enters the trigger. It hides the guide objects, plays a
 * sound, then shrinks the door's y scale to minHeight in 95 steps of 0.05 s, about 4.75 s, and
 * finally destroys this trigger object.
 */
using UnityEngine;

public class openShutter : MonoBehaviour {
	public GameObject[] directionObjects;
	public Transform door;
	public int steps = 95;
	public float currentHeight,minHeight,addValue;
	public int currentStep;
	public bool doorOpened;
	public AudioSource audio;
	// Use this for initialization
	void Start () {
		steps = 95; 
		currentHeight = door.localScale.y;
		// For example, a y scale of 2 and a minHeight of 0.1 give 0.02 per step.
		addValue = (currentHeight - minHeight) / steps;
	}
	void OnTriggerEnter(Collider col){
		if (col.tag == "Player") {
			// doorOpened keeps a second entry from starting another repeating invoke.
			if (!doorOpened) {
				doorOpened = true;
				foreach (GameObject obj in directionObjects) {
					obj.SetActive (false);
				}
				audio.Play ();
				InvokeRepeating ("openDoorStep",0f,0.05f);				
			}
		}			
	}
	void openDoorStep(){		
		currentStep += 1;
		door.localScale -= new Vector3 (0f,addValue,0f);				
		if (currentStep >= steps) {
			CancelInvoke();
			if (gameObject != null) {
				Destroy (gameObject);
			}
		}
	}
}
