/*
 * Moves a pallet with the fork: on fork contact the pallet is parented to the fork, and at a
 * PalletStop it is released. Both events mark the LifterController step done; the stop marker is
 * shown on pickup and hidden on release, after which this handler's object is destroyed.
 */
using UnityEngine;

public class palletHandler : MonoBehaviour {
	public LifterController ltController;
	public GameObject stop;
	public GameObject pallet;
	public GameObject fork;
	public GameObject arrowDirection;
	public GameObject frktutr;
	public GameObject glowycube;
	public bool lvl4=false;
    // Use this for initialization
    void Start () {
		stop.SetActive (false);
		if (arrowDirection) {
			arrowDirection.SetActive (true);
		}
	}
	
    void OnTriggerEnter(Collider col){
		if (col.gameObject.CompareTag ("Fork")) {
			// Parenting makes the pallet follow the fork's transform; no physics joint is
			// involved.
			pallet.transform.parent = fork.transform;
			ltController.stepDone = true;
			stop.SetActive (true);
			if (arrowDirection && arrowDirection != null) {
				Destroy (arrowDirection);
			}
				if(lvl4){
				// On a level flagged lvl4, starts the forktutr coroutine by its string name.
				frktutr.GetComponent<forktutr>().StartCoroutine("frklift_up_tutr");
				}
		}else if(col.gameObject.CompareTag("PalletStop"))
		{	
			ltController.palletcounter = 1;
			pallet.transform.parent = null;
			ltController.stepDone = true;
			stop.SetActive (false);
			if (gameObject != null) {
				Destroy (gameObject);
			}
		}
	}
}
