/*
 * Sets the Android activity indicator style and starts the indicator on enable, then loads scene
 * index 1 after 1.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class SplashScript : MonoBehaviour
{


	void OnEnable()
	{
		StartCoroutine (Load ());
		Invoke ("LevelLoadCall_delay", (1.2f));
	}
	void LevelLoadCall_delay()
	{
		Application.LoadLevel (1);
	}
   IEnumerator Load()
    {
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedSmall);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0);
   }
}
