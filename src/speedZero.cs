/*
 * While the brake button is pressed, zeroes the vehicle's velocity every frame.
 */
using UnityEngine;

public class speedZero : MonoBehaviour {

	public Rigidbody myRigidVehicle;
	public RCCUIController breakButton;
	
	void Update () {
		if (breakButton.pressing){
			myRigidVehicle.velocity = Vector3.zero;
		}
	}
	
	
}
