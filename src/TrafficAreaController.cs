/*
 * Each frame, finds the entry of Areas nearest this object and keeps only that one active,
 * switching only when the nearest index changes.
 */
using UnityEngine;

public class TrafficAreaController : MonoBehaviour {

    public GameObject[] Areas;
	private int lastAreaNumber;

	// Use this for initialization
	void Start () 
	{
		// Starts at 100 so the first Update switches the nearest area on, unless Areas has more
		// than 100 entries.
		lastAreaNumber = 100;
		foreach ( GameObject a in Areas)
		{
			a.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		int ar = 0;
		// Areas needs at least one entry; index 0 is the starting candidate.
		float curDist = Vector3.Distance (transform.position, Areas [0].transform.position);
		for (int i = 1; i < Areas.Length; i++)
		{
			float newDist = Vector3.Distance (transform.position, Areas [i].transform.position);
			if (newDist < curDist)
			{
				curDist = newDist;
				ar = i;
			}
		}
			enableArea (ar);
	}

	void enableArea(int number)
	{
		if (lastAreaNumber != number) 
		{
			for (int i = 0; i < Areas.Length; i++) 
			{
				Areas [i].SetActive (false);
			}
			Areas [number].SetActive (true);
			lastAreaNumber = number;
		}
	}
}
