/*
 * Spawns traffic cars along the current level's waypoint paths when the scene starts.
 * CreateTraffic looks up scene objects named "way<level>" and "wayR<level>" and turns their
 * children into ordered waypoint arrays. It places a random prefab at every second waypoint,
 * facing the next one, and gives each CarBot the path and its starting index. Both paths fill one
 * shared list, which is capped at maxCount.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TrafficManager : MonoBehaviour {
	[SerializeField]
	GameObject[] prefabs;

	List<GameObject> cars;

	static TrafficManager _instance;
	[SerializeField]
	int maxCount = 50;

	/// <summary>
	/// On first access the instance is found by searching the scene, then cached.
	/// </summary>
	public static TrafficManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<TrafficManager> ();
			}
			return _instance;
		}
	}

	void Awake () {
		cars = new List<GameObject> ();
	}

	void Start () {
		CreateTraffic();
	}

	public void CreateTraffic (bool isReverse = false) {

		GameObject car = null;
		Transform[] path = null;
		GameObject g= GameObject.Find("way" + PlayerPrefs.GetInt("levelCurrent",1));
		if (g != null) {
			path = new Transform[g.transform.childCount] ;
			int i = 0;
			// Children of "way" are taken in reverse order, while "wayR" keeps hierarchy order.
			for(int j=g.transform.childCount-1; j >= 0; j--) {
				path[i++] = g.transform.GetChild(j);
			}
			// Example: 7 waypoints give cars at indices 0, 2 and 4. The Length-2 bound keeps j+1
			// in range for the facing direction.
			for(int j=0; cars.Count < maxCount && j < path.Length-2; j+=2) {
				car = (GameObject)Instantiate(prefabs[Random.Range(0, prefabs.Length)], path[j].position, Quaternion.LookRotation(path[j+1].position - path[j].position));

				car.GetComponent<CarBot>().path = path; 
				car.GetComponent<CarBot>().currentWpIdx = j;
				car.GetComponent<CarBot>().isReverse = isReverse;
				cars.Add (car);
			}
		}

		g= GameObject.Find("wayR" + PlayerPrefs.GetInt("levelCurrent",1));
		if (g != null) {
			path = new Transform[g.transform.childCount] ;

			for(int i=0; i < g.transform.childCount; i++) {
				path[i] = g.transform.GetChild(i);
			}
			for(int j=0; cars.Count < maxCount && j < path.Length-2; j+=2) {
				car = (GameObject)Instantiate(prefabs[Random.Range(0, prefabs.Length)], path[j].position, Quaternion.LookRotation(path[j+1].position - path[j].position));
				
				car.GetComponent<CarBot>().path = path; 
				car.GetComponent<CarBot>().currentWpIdx = j;
				car.GetComponent<CarBot>().isReverse = isReverse;
				cars.Add (car);
			}
		}
	}

}
