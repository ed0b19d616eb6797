/*
 * When the object named PLAYER enters, swaps the scene's Stations-tagged object for a fresh prefab
 * copy and raises a static update flag.
 */
using UnityEngine;

public class respawn : MonoBehaviour {
	public GameObject prefab;
	public GameObject stations;
	public static bool update;
	// Use this for initialization
	void Awake () {
		stations = GameObject.FindGameObjectWithTag("Stations");
	}
	
	void OnTriggerEnter(Collider other){
		if(other.name == "PLAYER"){
			stations = GameObject.FindGameObjectWithTag("Stations");
			Destroy(stations);
			Instantiate(prefab);
			stations = GameObject.FindGameObjectWithTag("Stations");
			update = true;
		}
	}
}
