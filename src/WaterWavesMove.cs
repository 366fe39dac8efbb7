/*
 * Each physics step, sets the renderer's main texture offset to elapsed time times each speed;
 * DoActivateTrigger toggles scrolling.
 */
using UnityEngine;



public class WaterWavesMove : MonoBehaviour

{

    public float horizontalScrollSpeed = 0.25f;

    public float verticalScrollSpeed = 0.25f;

    bool scroll = true;

    

	public void FixedUpdate() 

    {

        if(scroll == true)

        {
            // For example, at Time.time 4 with speed 0.25 the offset is 1.
            float moveVertical = Time.time * verticalScrollSpeed;

            float moveHorizontal = Time.time * horizontalScrollSpeed;

            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(moveHorizontal, moveVertical);
        }

    }
    public void DoActivateTrigger()
    {
        scroll = !scroll;
    }
}
