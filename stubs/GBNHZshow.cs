// Stand-in for the ad SDK: no ads are shown, each one asked for is logged and counted.
using UnityEngine;

public class GBNHZshow : MonoBehaviour {
	public static int shown;

	private static GBNHZshow _instance;
	public static GBNHZshow Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GBNHZshow>();
			}
			if (_instance == null) {
				_instance = new GameObject("GBNHZshow").AddComponent<GBNHZshow>();
			}
			return _instance;
		}
	}

	public void Show() {
		shown++;
		Debug.Log("Ad shown");
	}

	public void ShowNow() {
		Show();
	}
}
