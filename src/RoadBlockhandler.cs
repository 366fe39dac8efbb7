/*
 * Makes a road block carryable when a fork touches it, and finishes it at a RoadBlockStop. On fork
 * contact it adds a Rigidbody to block, passes sideNo to the LifterController, marks the step done
 * and shows the stop marker. At the stop it reports the placement, removes the Rigidbody and
 * destroys the marker and this handler's object.
 */
using UnityEngine;

public class RoadBlockhandler : MonoBehaviour {
	public GameObject block;
	public GameObject stop;
	public LifterController ltController;
	public int sideNo;
	private Rigidbody rgbody;
	public GameObject arrow;
	public GameObject rightglower;
	public GameObject leftglower;
    // Use this for initialization
    void Start () {
		stop.SetActive (false);		
	}
   void OnTriggerEnter(Collider col){
		if (col.gameObject.CompareTag ("Fork")) {
			// The null check stops repeated fork contacts from adding another Rigidbody or
			// repeating the setup.
			if (rgbody == null) {
				if (arrow) {
					arrow.SetActive (false);
				}
				rgbody = block.AddComponent<Rigidbody> ();
				rgbody = block.GetComponent<Rigidbody> ();
				rgbody.mass = 100;
				rgbody.interpolation = RigidbodyInterpolation.Interpolate;
				rgbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
				ltController.roadBlockSideNo = sideNo;
				ltController.stepDone = true;
				stop.SetActive (true);
				rightglower.SetActive (false);
				leftglower.SetActive (false);
			}
		} else if(col.gameObject.CompareTag("RoadBlockStop")){
			
					ltController.RoadBlockPlaced (sideNo);
			if (rgbody) {
				if (block.GetComponent<Rigidbody> () != null) {
					Destroy (block.GetComponent<Rigidbody> ());
				}
				rgbody = null;
			}
			if(stop !=null){
				Destroy(stop);
			}
			if (gameObject != null) {
				Destroy (gameObject);
			}
		}
	}

	void OnTriggerExit (Collider col){
		if (col.gameObject.CompareTag ("Fork")) {
			
		}
	}
}
