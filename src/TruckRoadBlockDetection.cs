/*
 * Entering Trigger1 shows stop1 and hides stop2, Trigger2 does the reverse, and any other trigger
 * changes nothing.
 */
using UnityEngine;

public class TruckRoadBlockDetection : MonoBehaviour {


	public GameObject stop1;
	public GameObject stop2;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.name == "Trigger1") {
			stop1.SetActive(true);
			stop2.SetActive (false);
		} else if (col.gameObject.name =="Trigger2") {
			stop1.SetActive (false);
			stop2.SetActive (true);
		}
	}
}
