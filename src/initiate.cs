/*
 * Spawns one copy of the assigned prefab when this object awakes.
 */
using UnityEngine;

public class initiate : MonoBehaviour {
	public GameObject prefab;
	void Awake () {
		Instantiate(prefab);
	}
}
