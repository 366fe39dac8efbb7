/*
 * Turns joystick or fork-button input into four motion flags (down, up, expand, contract), and
 * each physics step moves the fork or spreads its arms while a flag holds and the limits allow.
 * Trigger callbacks block fork motion inside a truck-loading area, and freeze the vehicle once it
 * has stayed in a stop zone long enough. stepDone and roadBlockSideNo are written here and by the
 * pallet and road-block handlers. The show/hide helpers go through RCCButtons' static methods, so
 * an RCCButtons instance must have run Awake before they are called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifterController : MonoBehaviour {
	public RCCMobileButtons rccMobileButtons;
	public Transform fork,forkLeftArm,forkRightArm;
	public GameObject tempGravelPallet;
	public GameObject tempCementPallet;
	public GameObject MiniMap;
	public GameObject joystick;
	public Button[] forkControlls;
	/// <summary>
	/// showForkButtons is read in Start and in the control helpers: when it is false, the fork
	/// buttons are never touched and only the joystick is shown or hidden.
	/// </summary>
	public bool showForkButtons = true,stepDone = false , forkCanMove = true,soundPlaying = false,ExpandBool = false,InwardBool = false;
	/// <summary>
	/// Applied once per FixedUpdate, so with a 0.02 s fixed step a rate of 0.01 moves the fork 0.5
	/// units per second.
	/// </summary>
	public float upDownRate = 0.01f;
	public float maxUpLimit,minDownLimit;
	public float maxExpandLimit,minContractLimit;
	/// <summary>
	/// Above zero, stop-zone counting only advances while the lifter's local y is higher than this;
	/// zero or below counts at any height.
	/// </summary>
	public float stopHeightVal;
	public int stopStableValue = 0;
	public AudioSource forkSound;
	/// <summary>
	/// forksoundRunning is set only on the joystick path; the button handlers call Play and Stop
	/// directly and leave it false.
	/// </summary>
	private bool forkExpanding,forkContracting,upButtonClicked,downButtonClicked,forksoundRunning = false;
	public Rigidbody rgbody;
	public Text controlsText;
	public int roadBlockSideNo = 100;
	/// <summary>
	/// Starts at 0, so from the spawn pose the arms can open 5 steps and close 33.
	/// </summary>
	private int armSpreadSteps;
	/// <summary>
	/// palletHandler sets this to 1 when a carried pallet reaches a PalletStop.
	/// </summary>
	public int palletcounter;
	// Use this for initialization
	
	void Start () {
		stopStableValue = 0;
		rgbody = GetComponent<Rigidbody> ();
		stepDone = false;
		forkExpanding = false;
		forkContracting = false;
		upButtonClicked = false;
		downButtonClicked = false;
		forkCanMove = true;
		// The fork starts at the top of its travel, so the first move that has any effect is
		// downward.
		Vector3 forkPosition = fork.transform.localPosition;
		forkPosition.y = maxUpLimit;
		fork.transform.localPosition = forkPosition;

		hideGravelPallet ();
		hideCementPallet ();

		if (showForkButtons) {
			showForkControlls ();
		} else {
			hideForkControlls ();
			if (joystick) {
				joystick.SetActive (true);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (joystick) {
			float verticalvalue = CnControls.CnInputManager.GetAxis ("Vertical"); 	
			float horizontalvalue = CnControls.CnInputManager.GetAxis ("Horizontal"); 	

			// A direction counts only when its axis is past ±0.5 and the other axis stays inside
			// ±0.5. For example, vertical -0.7 with horizontal 0.2 selects DOWN, but vertical -0.7
			// with horizontal 0.6 falls through to the release branch.
			if (verticalvalue <= -0.5f && horizontalvalue < 0.5f && horizontalvalue > -0.5f) {
				if (!forksoundRunning) {
					forkSound.Play ();
					forksoundRunning = true;
				}

				downButtonClicked = true;
				upButtonClicked = false;
				ExpandBool = false;
				InwardBool 	= false;

				if (controlsText) {
					controlsText.text = string.Empty;
					controlsText.text = "DOWN";
				}
			} else if (verticalvalue >= 0.5f && horizontalvalue < 0.5f && horizontalvalue > -0.5f) {
				if (!forksoundRunning) {
					forkSound.Play ();
					forksoundRunning = true;
				}

				downButtonClicked = false;
				upButtonClicked = true;
				ExpandBool = false;
				InwardBool 	= false;

				if (controlsText) {
					controlsText.text = string.Empty;
					controlsText.text = "UP";
				}
			} else if (horizontalvalue <= -0.5f && verticalvalue < 0.5f && verticalvalue > -0.5f) {
				if (!forksoundRunning) {
					forkSound.Play ();
					forksoundRunning = true;
				}
			
				ExpandBool = true;
				InwardBool = false;
				downButtonClicked = false;
				upButtonClicked = false;

				if (controlsText) {
					controlsText.text = string.Empty;
					controlsText.text = "EXPAND";
				}
			} else if (horizontalvalue >= 0.5f && verticalvalue < 0.5f && verticalvalue > -0.5f) {
				if (!forksoundRunning) {
					forkSound.Play ();
					forksoundRunning = true;
				}
				InwardBool = true;
				ExpandBool = false;
				downButtonClicked = false;
				upButtonClicked = false;

				if (controlsText) {
					controlsText.text = string.Empty;
					controlsText.text = "CONTRACT";
				}
			} else {
				// Only a push of the joystick is let go, so the fork buttons' flags stay.
				if (forksoundRunning) {
					forkSound.Stop ();
					forksoundRunning = false;
					downButtonClicked = false;
					upButtonClicked = false;
					ExpandBool = false;
					InwardBool 	= false;
				}
				if (controlsText) {
					controlsText.text = string.Empty;
				}
			}
		}
	}
	
	void FixedUpdate()
    {
		// Only one motion runs per step, in the order down, up, expand, contract, so a held
		// earlier flag masks the later ones.
		if(forkCanMove){
			if(downButtonClicked){
				// The limit is checked before the move, so the fork can overshoot by up to one
				// rate. With a limit of 0, y at 0.005 and a rate of 0.01, it ends at -0.005, and
				// the next step clears the flag.
				if(fork.localPosition.y > minDownLimit){				
					fork.transform.localPosition -= new Vector3( 0f, upDownRate , 0f) ;
				
				}
				else{
					downButtonClicked = false;
					if(forksoundRunning){
						forkSound.Stop();	
						forksoundRunning = false;
					}
				}
			}
			else if(upButtonClicked){
				if(fork.localPosition.y < maxUpLimit){					
					fork.transform.localPosition += new Vector3( 0f, upDownRate, 0f) ;
				}
				else{
					upButtonClicked = false;
					if(forksoundRunning){
						forkSound.Stop();
						forksoundRunning = false;
					}
				}
			}else if(ExpandBool){
				// armSpreadSteps stays between -33 and 5. Each step moves both arms 0.00008 apart
				// or together, so the full range is 38 steps, about 0.003 per arm.
				armSpreadSteps = armSpreadSteps+1;
				// The counter is raised before the check, so at 5 one more step makes it 6, which
				// clamps back to 5 and stops without moving the arms.
				if(armSpreadSteps > 5){
										armSpreadSteps =5 ;
					ExpandBool = false;
					if(forksoundRunning){
						forkSound.Stop();	
						forksoundRunning = false;
					}
				}else{				
					forkRightArm.localPosition += new Vector3 (0.00008f, 0f, 0f);
					forkLeftArm.localPosition -= new Vector3 (0.00008f, 0f, 0f);	
				}

				
			}else if(InwardBool){
				armSpreadSteps = armSpreadSteps-1;
				if(armSpreadSteps < -33){
					armSpreadSteps = -33;
					InwardBool = false;
					if(forksoundRunning){
						forkSound.Stop();	
						forksoundRunning = false;
					}
				}else{
					forkRightArm.localPosition -= new Vector3 (0.00008f, 0f, 0f);
					forkLeftArm.localPosition += new Vector3 (0.00008f, 0f, 0f);
				}
			}
		}else{
			if(downButtonClicked){
				downButtonClicked = false;
				if(forksoundRunning){
					forkSound.Stop();	
					forksoundRunning = false;
				}
			}else if(upButtonClicked){
				upButtonClicked = false;
				if(forksoundRunning){
					forkSound.Stop();
					forksoundRunning = false;
				}
			
			}
			
		}
    }

	void OnTriggerEnter(Collider col){
		if (col.gameObject.CompareTag ("truckloadingBody")) {
			forkCanMove = false;			
		}
	}

	void OnTriggerStay(Collider col){
		if (col.gameObject.CompareTag ("LifterStop")) {
			// Below stopHeightVal the counter neither advances nor resets, so time spent low
			// pauses the count.
			if (stopHeightVal > 0) {
				if (this.transform.localPosition.y > stopHeightVal) {					
					stopStableValue = stopStableValue + 1;					
									
					// OnTriggerStay runs per physics step, so 30 calls is about 0.6 s at a 0.02 s
					// step. Reaching it removes the stop zone's parent object, hides the controls,
					// freezes the body and marks the step done.
					if (stopStableValue >= 30) {

						if (col.gameObject.transform.parent.gameObject != null) {
							Destroy (col.gameObject.transform.parent.gameObject);
						}
						RCCButtons.hide ();
						hideForkControlls ();
						rgbody.constraints = RigidbodyConstraints.FreezeAll;
						stopStableValue = 0;
						stepDone = true;
					}
				}
			} else {

				stopStableValue = stopStableValue + 1;

				if (stopStableValue >= 30) {

					if (col.gameObject.transform.parent.gameObject != null) {
						Destroy (col.gameObject.transform.parent.gameObject);
					}
					RCCButtons.hide ();
					hideForkControlls ();
					rgbody.constraints = RigidbodyConstraints.FreezeAll;
					stopStableValue = 0;
					stepDone = true;
				}

			}
		}
	}

	void OnTriggerExit(Collider col){
		if(col.gameObject.CompareTag ("LifterStop")){
			// Leaving the zone resets the count, so the 30 calls must all happen within one stay.
			stopStableValue = 0;
		}else if (col.gameObject.CompareTag ("truckloadingBody")) {
			forkCanMove = true;			
		}
	}
	/// <summary>
	/// Local y, in the same space as maxUpLimit and minDownLimit.
	/// </summary>
	public float forkHeight(){
		return fork.localPosition.y;
	}
	public void showVehicleMoveButtons(){
		// Removes every constraint, including the full freeze applied when a stop zone completes.
		rgbody.constraints = RigidbodyConstraints.None;
		RCCButtons.show ();
	}
	public void hideVehicleMoveButtons(){
		rgbody.constraints = RigidbodyConstraints.FreezeAll;
		RCCButtons.hide ();
	}
	public void showGravelPallet(){
		tempCementPallet.SetActive (false);
		tempGravelPallet.SetActive (true);
	}

	public void hideGravelPallet(){
		tempGravelPallet.SetActive (false);
	}

	public void showCementPallet(){
		tempGravelPallet.SetActive (false);
		tempCementPallet.SetActive (true);
	}

	public void hideCementPallet(){
		tempCementPallet.SetActive (false);
	}

	public void hideForkControlls(){
		if (showForkButtons) {
			foreach (Button btn in forkControlls) {
				btn.enabled = false;
				btn.gameObject.SetActive (false);
			}
		}
		if (joystick) {
			joystick.SetActive (false);
		}
	}
	/// <summary>
	/// Matches buttons by exact GameObject name, and leaves the joystick as it is.
	/// </summary>
	public void hideForkControllsExceptUp(){
		if (showForkButtons) {
			foreach (Button btn in forkControlls) {
				if (btn.gameObject.name != "Fork Up Button") {
					btn.enabled = false;
					btn.gameObject.SetActive (false);
				}
			}
		}
	}

	public void showForkControlls(){
		if (showForkButtons) {
			foreach (Button btn in forkControlls) {
				btn.enabled = true;
				btn.gameObject.SetActive (true);
			}
		}
		if (joystick) {
			joystick.SetActive (true);
		}
	}

	public void RoadBlockPlaced(int sideNo){
		stepDone = true;
		roadBlockSideNo = sideNo;
	} 

	void OnEnable(){
		// Runs on every activation, including the first one before Start.
		MiniMap.SetActive (false);
	}

	public void enableGameObject(){
		rccMobileButtons.setDefaultCamera ();
		showForkControlls ();
		RCCButtons.show ();			
		if (rgbody) {
			rgbody.constraints = RigidbodyConstraints.None;
		}
		// Detaching from the parent makes the lifter stop following whatever it was attached to
		// before it is activated.
		this.gameObject.transform.parent = null;
		this.gameObject.SetActive (true);
	}

	public void disableGameObject(){
		rccMobileButtons.setDefaultCamera ();
		hideForkControlls ();
		RCCButtons.hide ();
		if (rgbody) {
			rgbody.constraints = RigidbodyConstraints.FreezeAll;
		}
		this.gameObject.SetActive (false);
	}

	public void upButtonClick(){
		// Clearing the opposite flag keeps down from taking priority over this press in
		// FixedUpdate.
		upButtonClicked = true;
		downButtonClicked = false;
		forkSound.Play ();
	}
	public void upButtonReleased(){		
		upButtonClicked = false;
		forkSound.Stop ();
	}
	public void downButtonClick(){		
		downButtonClicked = true;
		upButtonClicked = false;
		forkSound.Play ();
	}
	public void downButtonReleased(){		
		downButtonClicked = false;
		forkSound.Stop ();
	}
	public void BtnExpandON_Press()
	{
        // InwardBool is not cleared here; if both are set, expand wins because FixedUpdate checks
        // it first.
        ExpandBool = true;
		forkSound.Play ();
	}
	
	public void BtnExpandOFF_Press()
	{
        ExpandBool = false;
		forkSound.Stop ();
	}
	
	public void BtnInwardON_Press()
	{
        InwardBool = true;
		forkSound.Play ();
	}
	public void BtnInwardOFF_Press()
	{
        InwardBool = false;
		forkSound.Stop ();
	}
}
