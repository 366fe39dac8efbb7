using UnityEngine;
using System.Collections;

/// <summary>
/// The level 4 fork-up tutorial: palletHandler starts it when the fork picks the pallet up.
/// </summary>
public class forktutr : MonoBehaviour {
	public GameObject tutorial;

	IEnumerator frklift_up_tutr() {
		tutorial.SetActive (true);
		yield return new WaitForSeconds (3f);
		tutorial.SetActive (false);
	}
}
