/*
 * Mirrors UI text each frame: the i-th Text under the from object is copied into the i-th Text
 * under this object, which is hidden while its source is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDuplicator : MonoBehaviour {

	public GameObject from;
	private Text[] fromTexts;
	private Text[] to;

	// Use this for initialization
	void Start () {
		to = gameObject.GetComponentsInChildren<Text>();
		if(to == null)
			enabled = false;
		fromTexts = from.GetComponentsInChildren<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < fromTexts.Length; i++)
		{
			if (fromTexts[i].enabled){
				to[i].enabled = true;
				to[i].text = fromTexts[i].text;
			}
			else to[i].enabled = false;
		}
	}

}
