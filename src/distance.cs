using UnityEngine;

/// <summary>
/// This component holds no state and does nothing each frame.
/// </summary>
public class distance : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
