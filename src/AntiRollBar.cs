/*
 * Counters body roll each physics step: each wheel's suspension extension is measured as a
 * fraction of suspensionDistance, and the Rigidbody is pushed at each grounded wheel, down on the
 * more extended side and up on the more compressed side, by the difference times AntiRoll.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour {
    public WheelCollider WheelL;
    public WheelCollider WheelR;
    public float AntiRoll = 5000.0f;
 
    void FixedUpdate () {
 
             WheelHit hit;
             // An airborne wheel keeps 1.0, counted as fully extended.
             float travelL = 1.0f;
             float travelR = 1.0f;
 
             bool groundedL= WheelL.GetGroundHit (out hit);
             if (groundedL)
                       travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;
 
             bool groundedR= WheelR.GetGroundHit (out hit);
             if (groundedR)
                       travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;           
             // e.g. travelL 0.8 and travelR 0.3 with AntiRoll 5000 give 2500.
             float antiRollForce = (travelL - travelR) * AntiRoll;
 
             if (groundedL)
                       GetComponent<Rigidbody>().AddForceAtPosition(WheelL.transform.up * -antiRollForce,
                                           WheelL.transform.position);
             if (groundedR)
                       GetComponent<Rigidbody>().AddForceAtPosition(WheelR.transform.up * antiRollForce,
                                          WheelR.transform.position);
    }
}
