/*
 * Scrolls the renderer's main texture offset in step with game time; DoActivateTrigger pauses or
 * resumes it.
 */
using UnityEngine;

public class ScrollingTextures : MonoBehaviour {

	public float horizontalScrollSpeed = 0.25f;
	public float verticalScrollSpeed = 0.25f;
	private bool scroll = true;

	public void FixedUpdate () {
		if (scroll) {
			// The offset comes from Time.time rather than being added up each step, so resuming
			// jumps the texture ahead. At a speed of 0.25, after 4 s the offset is 1.0, one full
			// wrap.
			float verticalOffset = Time.time * verticalScrollSpeed;
			float horizontalOffset = Time.time * horizontalScrollSpeed;

			GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (horizontalOffset, verticalOffset);
		}
	}

	public void DoActivateTrigger() {
		scroll = !scroll;
	}
}
