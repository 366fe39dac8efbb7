using UnityEngine;

/// <summary>
/// Sits on the parent of the boundary's wall pieces: piece n is child n.
/// </summary>
public class BoundaryWallGameObjects : MonoBehaviour {
	public int size {
		get { return transform.childCount; }
	}

	public GameObject getChildGameobjectNumber(int n) {
		return transform.GetChild (n).gameObject;
	}
}
