/*
 * Runs the player truck's level logic. Update caches speed, and OnCollisionEnter counts impacts at
 * or above maxHitMag against five health icons, then on the fifth either offers a one-time reward
 * panel or runs the failure flow with analytics. Staying in a TruckStop for 30 trigger-stay calls
 * in a row marks the step done, and a Boundary hit highlights that wall and two neighbours on each
 * side. enableRCCController and disableRCCController swap between this truck and the static
 * tempTruck, moving the pose and pallets across.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;
public class truckController : MonoBehaviour {

	/// <summary>
	/// Reset to 100 on Start and OnEnable; okButtonClicked adds one per call.
	/// </summary>
	public int currentStopNo;
    public int noOfPalletsCarrying;
    /// <summary>
    /// Counts OnTriggerStay calls inside a TruckStop in a row; leaving the stop resets it to zero.
    /// </summary>
    public int stopStableValue;
	public int hits;
    public bool stepDone;
	public bool onetimehit;
	/// <summary>
	/// Threshold compared with mag, the speed cached by the latest Update.
	/// </summary>
	public float maxHitMag;

    public GameObject miniMap;
    public GameObject currentStop;
	public GameObject tempTruck;
	public GameObject[] stops;
    public GameObject[] pallets;
	/// <summary>
	/// Indexed by hits, so at least five entries are needed.
	/// </summary>
	public GameObject[] healthHits;

	public LevelCompleteTransition lvlComplete;
	public LevelCompleteTransition lvlFail;
    public Transform trailer;
    public Transform upPlace;
    public Transform downPlace;

	public Material boundaryMatterial;
	public BoundaryWallGameObjects boundary;
	public Text hit;
	float mag;
	public GameObject rewardpanel;
	public GameObject LeftArrow;
	public GameObject RightArrow;
	public GameObject NOarrow;
	bool oncchance;
	bool hitrewardbool = true;
    void Start () {
        currentStopNo = 100;
        noOfPalletsCarrying = 0;
        stopStableValue = 0;
        stepDone = false;
        miniMap.SetActive(true);
        GetComponent<Rigidbody>().constraints=RigidbodyConstraints.None;
        GetComponent<RCCCarControllerV2>().maxReverseSpeed = 25;
    }
/// <summary>
/// When true, hard collisions neither add hits nor recolour the icons.
/// </summary>
public bool healthOn;
public gameManager mangerscript;
	/// <summary>
	/// Set after a counted impact and cleared by hitdelayfunc one second later, so one crash is not
	/// counted several times.
	/// </summary>
	bool hitdelay;
	void Update()
	{
	 mag = gameObject.GetComponent<Rigidbody>().velocity.magnitude;
	}
	void OnEnable()
	{
		currentStopNo = 100;
		noOfPalletsCarrying = 0;
		stopStableValue = 0;
		stepDone = false;
		miniMap.SetActive(true);
		GetComponent<Rigidbody>().constraints=RigidbodyConstraints.None;
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "rightarrow") 
		{
			RightArrow.SetActive (true);
		} else if (other.tag == "leftarrow") 
		{
			LeftArrow.SetActive (true);
		} else if (other.tag == "NOarrow") 
		{
			NOarrow.SetActive (true);
		}

	}

	void OnTriggerStay(Collider col)
	{
	
		if(col.gameObject.CompareTag("TruckStop"))
        {
         	stopStableValue += 1;
        	// Counts calls, not seconds; once 30 is reached stepDone stays true until OnEnable
        	// clears it.
        	if(stopStableValue >= 30)
        	{
        		stepDone = true;
            	currentStop = col.gameObject;
            	miniMap.SetActive(false);
        	}
        }
    
	}
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.CompareTag("TruckStop"))
        {
			 // Leaving restarts the count, so the 30 calls must come without a break.
			 stopStableValue = 0;
        }
	}
void greenColor()
{
	if (healthOn == false) {
		hit.color = Color.green;
		// For example, when hits goes from 1 to 2, icons 2 to 4 turn green and the hidden icon 1
		// stays red.
		for (int i = hits; i < 5; i++) {
			healthHits [i].GetComponent<Image> ().color = Color.green;
		}
	}
}
	void OnCollisionEnter(Collision col)
	{

		if (mag >= maxHitMag && hitdelay == false) 
		{
if (healthOn == false) {
				// Guards the icon index; hits still increments after this block.
				if (hits < 5) {
					healthHits [hits].SetActive (false);
					for (int i = hits; i < 5; i++) {
						healthHits [i].GetComponent<Image> ().color = Color.red;
					}
					hit.color = Color.red;
					// IsInvoking() with no name is true while any Invoke on this component is
					// pending, and then greenColor is not scheduled.
					if (IsInvoking () == false)
						Invoke ("greenColor", .5f);
				}
				hits += 1;

			}
			if (hits == 5) {
				
				// With boolcheckads at 1, the first fifth hit shows the reward panel and stops the
				// timer; later ones go straight to failure.
				if (mangerscript.boolcheckads == 1) {
					print ("checkads 1");
					if (mangerscript.hitsrewardonce) {
						RCCButtons.hide();
						lvlFail.showAd = false;
						if(!mangerscript.levelFailed)
							rewardpanel.SetActive (true);
						mangerscript.hitsrewardonce = false;
						mangerscript.stoptimer = true;
					} else {
						// For example, with scene index 4 loaded this logs level_failed3.
						int levelnum = Application.loadedLevel - 1;
						var eventName = "level_failed" + levelnum;
						var parameters = new Dictionary<string, object>();
						parameters.Add("level_num", levelnum);
						Analytics.CustomEvent(eventName, parameters);
						Analytics.CustomEvent("LevelFailedScreen");

						lvlFail.ab ();
						lvlFail.showAd = true;
					}
				} else {
					print ("checkads 0");
					int levelnum = Application.loadedLevel - 1;
					var eventName = "level_failed" + levelnum;
					var parameters = new Dictionary<string, object>();
					parameters.Add("level_num", levelnum);

					Analytics.CustomEvent(eventName, parameters);
					Analytics.CustomEvent("LevelFailedScreen");

					lvlFail.ab ();
				}

			}
			hitdelay = true;
			Invoke ("hitdelayfunc", 1);
		}



		if(col.gameObject.CompareTag("Boundary"))
		{
			// The characters after the first six in the wall's name must form an integer, or
			// int.Parse throws.
			int num = int.Parse (col.gameObject.name.Substring (6));
			GameObject[] objs = new GameObject[5];
			// Picks two neighbours on each side, wrapping over indices 1 to size-1; for example,
			// with size 10, num 9 gives 7,8,9,1,2 and num 1 gives 8,9,1,2,3.
			if (num == boundary.size - 1) {
				objs [0] = boundary.getChildGameobjectNumber (num - 2);
				objs [1] = boundary.getChildGameobjectNumber (num - 1);
				objs [2] = col.gameObject;
				objs [3] = boundary.getChildGameobjectNumber (1);
				objs [4] = boundary.getChildGameobjectNumber (2);
			} else if (num == boundary.size - 2) {
				objs [0] = boundary.getChildGameobjectNumber (num - 2);
				objs [1] = boundary.getChildGameobjectNumber (num - 1);
				objs [2] = col.gameObject;
				objs [3] = boundary.getChildGameobjectNumber (num +  1);
				objs [4] = boundary.getChildGameobjectNumber (1);
			} else if (num == 1) {
				objs [0] = boundary.getChildGameobjectNumber (boundary.size - 2);
				objs [1] = boundary.getChildGameobjectNumber (boundary.size - 1);
				objs [2] = col.gameObject;
				objs [3] = boundary.getChildGameobjectNumber (2);
				objs [4] = boundary.getChildGameobjectNumber (3);
			} else if (num == 2) {
				objs [0] = boundary.getChildGameobjectNumber (boundary.size-1);
				objs [1] = boundary.getChildGameobjectNumber (1);
				objs [2] = col.gameObject;
				objs [3] = boundary.getChildGameobjectNumber (3);
				objs [4] = boundary.getChildGameobjectNumber (4);
			} else {
				objs [0] = boundary.getChildGameobjectNumber (num - 2);
				objs [1] = boundary.getChildGameobjectNumber (num - 1);
				objs [2] = col.gameObject;
				objs [3] = boundary.getChildGameobjectNumber (num + 1);
				objs [4] = boundary.getChildGameobjectNumber (num + 2);
			}
			foreach (GameObject gm in objs) 
			{
				// Adds the changer only once per wall, so segments already highlighted keep their
				// component.
				if (gm.GetComponent<BoundaryColliderMatterialChanger> () == null) 
				{
					gm.AddComponent<BoundaryColliderMatterialChanger> ().changeMaterial (boundaryMatterial);
				}
			}

		}
        else if (col.gameObject.CompareTag("Finish"))
        {
			// Finish calls lvlFail.ab like the failure path does, but with showAd false.
			RCCButtons.hide();
			lvlFail.showAd = false;
			lvlFail.ab ();

       	}

	}
	public void setPalletsCarrying(int num)
	{
		noOfPalletsCarrying = num;
	}

    public void okButtonClicked()
    {
		currentStopNo += 1;
    }

	public void trailUP()
	{
		trailer.transform.localPosition = upPlace.transform.localPosition;
		trailer.transform.localRotation = upPlace.transform.localRotation;

	}

	public void trailDown()
	{
		trailer.transform.localPosition = downPlace.transform.localPosition;
		trailer.transform.localRotation = downPlace.transform.localRotation;
	}

	public void enableRCCController()
	{
		// Resets stop state; OnEnable also runs again if SetActive below activates the object.
		OnEnable ();
		gameObject.transform.position = tempTruck.transform.position;
		gameObject.transform.rotation = tempTruck.transform.rotation;
		tempTruck.SetActive (false);
		foreach (GameObject gm in pallets) 
		{
			gm.transform.parent = gameObject.transform;
		}
		Vector3 temp = gameObject.transform.position;
		// Raised by 0.7395 here and lowered by the same amount in disableRCCController, so a round
		// trip keeps the height.
		temp.y += 0.7395f;
		gameObject.transform.position = temp;
		gameObject.SetActive (true);

	}

	public void disableRCCController()
	{
		gameObject.SetActive (false);
		tempTruck.transform.position = gameObject.transform.position;
		tempTruck.transform.rotation = gameObject.transform.rotation;
		tempTruck.SetActive (true);
		foreach (GameObject gm in pallets) 
		{
			gm.transform.parent = tempTruck.transform;
		}
		Vector3 temp = tempTruck.transform.position;
		temp.y -= 0.7395f;
		tempTruck.transform.position = temp;
	}

	public void removeRoadBlockDetector()
	{
		if (GetComponent <TruckRoadBlockDetection> () != null) {
			Destroy (GetComponent <TruckRoadBlockDetection> ());
		}
	}
	public void hitdelayfunc()
	{
		hitdelay=false;
	}
	public void Yes_Click()
	{
		PlayerPrefs.SetInt ("RewardAdCallDB", 1);
		mangerscript.rewardcounter =2;

	}
	public void No_Click()
	{

		// Takes the same failure path as a fifth hit without a reward, then hides the panel.
		lvlFail.ab ();

		int levelnum = Application.loadedLevel - 1;
		var eventName = "level_failed" + levelnum;
		var parameters = new Dictionary<string, object>();
		parameters.Add("level_num", levelnum);
		Analytics.CustomEvent(eventName, parameters);
		Analytics.CustomEvent("LevelFailedScreen");

		rewardpanel.SetActive (false);
		lvlFail.showAd = true;
	}
}
