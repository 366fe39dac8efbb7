using UnityEngine;

/// <summary>
/// Added by truckController to a wall piece the truck hit, or one beside it, so that part of the
/// boundary shows.
/// </summary>
public class BoundaryColliderMatterialChanger : MonoBehaviour {
	public void changeMaterial(Material mat) {
		GetComponent<Renderer> ().material = mat;
	}
}
