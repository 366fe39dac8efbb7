using UnityEngine;

public class WareHouseCameraChanger : MonoBehaviour {

	public GameObject obj1;
	public GameObject obj2;
	public Material mat1;
	public Material mat2;
	public Material mat3;
	public Material mat1real;
	public Material mat2real;
	public Material mat3real;
	// Use this for initialization
	void Start () {
		
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") 
		{
			// The sharedMaterials property returns a copy, so the array is edited and assigned back;
			// obj1 needs at least two material slots. Reading materials would copy the materials too.
			Material[] obj1Materials = obj1.GetComponent<MeshRenderer> ().sharedMaterials;
			obj1Materials [0] = mat1;
			obj1Materials [1] = mat2;
			obj1.GetComponent<MeshRenderer> ().sharedMaterials = obj1Materials;
			Material[] obj2Materials = obj2.GetComponent<MeshRenderer> ().sharedMaterials;
			obj2Materials [0] = mat3;
			obj2.GetComponent<MeshRenderer> ().sharedMaterials = obj2Materials;
		}
	}

	void OnTriggerExit(Collider col)
	{
		// Restores the real materials, undoing the swap made on entry.
		if (col.gameObject.tag == "Player") 
		{
			Material[] obj1Materials = obj1.GetComponent<MeshRenderer> ().sharedMaterials;
			obj1Materials [0] = mat1real;
			obj1Materials [1] = mat2real;
			obj1.GetComponent<MeshRenderer> ().sharedMaterials = obj1Materials;
			Material[] obj2Materials = obj2.GetComponent<MeshRenderer> ().sharedMaterials;
			obj2Materials [0] = mat3real;
			obj2.GetComponent<MeshRenderer> ().sharedMaterials = obj2Materials;
		}
	}
}
