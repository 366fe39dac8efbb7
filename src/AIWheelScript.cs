/*
 * Makes a visual wheel follow a WheelCollider each frame. It spins and steers the wheel from the
 * collider's rpm and steer angle, then sets its position from a downward raycast against the
 * ground.
 */
using UnityEngine;

public class AIWheelScript : MonoBehaviour {
    public WheelCollider mywheelCollider;
    void Start () {
		
	}
	
	void Update () {
        wheelRotation();
        wheelPosition();
    }
    void wheelRotation()
    {
        // rpm / 60 gives revolutions per second, times 360 gives degrees per second; e.g. 120 rpm
        // over a 0.02 s frame turns the wheel 2 * 360 * 0.02 = 14.4 degrees.
        transform.Rotate(mywheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        Vector3 temp = transform.localEulerAngles;
        temp.y = mywheelCollider.steerAngle - transform.localEulerAngles.z;
        transform.localEulerAngles = temp;
    }
    void wheelPosition()
    {
        RaycastHit hit;
        Vector3 wheelpose;

        if (Physics.Raycast(mywheelCollider.transform.position, -mywheelCollider.transform.up, out hit, mywheelCollider.radius + mywheelCollider.suspensionDistance))
        {
            wheelpose = hit.point + mywheelCollider.transform.up * mywheelCollider.radius;
        }
        else
        {
            wheelpose = mywheelCollider.transform.position - mywheelCollider.transform.up * mywheelCollider.suspensionDistance;
        }
        transform.position = wheelpose;
    }
}
