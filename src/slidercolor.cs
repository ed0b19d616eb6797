using UnityEngine;

/// <summary>
/// This component does nothing at present.
/// </summary>
public class slidercolor : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
