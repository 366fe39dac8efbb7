using UnityEngine;
using System.Collections.Generic;

public class PathO : MonoBehaviour {
	public List<Transform> path;
	public Color RayColor = Color.white;

	/// <summary>
	/// The list is rebuilt on every gizmo draw, so child order in the hierarchy is the route order.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = RayColor;
		Transform[] editorPoints = transform.GetComponentsInChildren<Transform> ();
		path = new List<Transform>();
		
		foreach (Transform editorPoint in editorPoints) { 
						// Do not include parent it self
				if (editorPoint != transform) { //1) if the element we are checking is not equal to the parent transform than 2) add them for drawing ray
			path.Add (editorPoint);					
		}
	}
	
		// Draws a line between each pair of consecutive points; fewer than two children draws
		// nothing.
		for (int i = 0; i < path.Count; i++) {
				Vector3 position = path [i].position; 
				if (i > 0){
				 Vector3 previous = path [i - 1].position; 
					 
				 Gizmos.DrawLine(previous , position);
				}
			}
	}

}
