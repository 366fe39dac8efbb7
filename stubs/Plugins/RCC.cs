// Stand-in for the store vehicle-controller asset (RCC): the controller, its follow camera and its
// touch driving buttons, with only the members the game's scripts use. There is no physics
// simulation or rendering here: the vehicle moves as the host sets it, and the camera shows
// nothing. See README.md.
using UnityEngine;

/// <summary>The vehicle controller.</summary>
public class RCCCarControllerV2 : MonoBehaviour
{
    public float maxReverseSpeed;
}

/// <summary>The follow camera: follows playerCar.</summary>
public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
}

/// <summary>The touch driving controls.</summary>
public class RCCMobileButtons : MonoBehaviour
{
    public bool enableSlider;

    /// <summary>Puts the camera back to its default view; there is no view to change here.</summary>
    public void setDefaultCamera() { }
}

/// <summary>One touch driving button: pressing while it is held.</summary>
public class RCCUIController : MonoBehaviour
{
    public bool pressing;
}
