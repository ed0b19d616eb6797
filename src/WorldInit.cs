using UnityEngine;

/// <summary>
/// Spawns each non-null prefab under the prefab's own name, then removes this component.
/// </summary>
public class WorldInit : MonoBehaviour {

	public GameObject[] prefabs;
	
	void Awake () {
		for (int i = 0; i < prefabs.Length; i++)
		{
			if(prefabs[i] != null){
				GameObject inst = Instantiate(prefabs[i]);
				inst.name = prefabs[i].name;
			}
		}
		Destroy(this);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
