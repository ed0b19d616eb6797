// Stand-in for the analytics service: each event is logged, nothing is sent.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour {
	private static LANRIDORFlurry _instance;
	public static LANRIDORFlurry Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<LANRIDORFlurry>();
			}
			if (_instance == null) {
				_instance = new GameObject("LANRIDORFlurry").AddComponent<LANRIDORFlurry>();
			}
			return _instance;
		}
	}

	public void pSetEventKeyVal(string key, string value) {
		Debug.Log("Event " + key + ": " + value);
	}
}
