/*
 * Fades a Text out once it stops changing: a new string resets the clock and restores opaque
 * white.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextHider : MonoBehaviour {

	private Text text;
	private string previous;
	private float lastTime;

	public float waitTime = 5.0f;
	public float fadeTime = 1.0f;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		if (text == null)
		{
			enabled = false;
			return;
		}
		previous = text.text;
		lastTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(text.text != previous)
		{
			lastTime = Time.time;
			previous = text.text;
			text.color = Color.white;
		}
		else
		{
			// Alpha is 1 - elapsed + waitTime, so with waitTime 5 it is 0.5 at 5.5 s; at 6 s it
			// reaches 0 and the text is cleared.
			float res = 1 - Time.time + lastTime + waitTime;
			text.color = new Color(1, 1, 1, res);
			if ( res <= 0){
				text.text = string.Empty;
				previous = string.Empty;
			}
		}
	}
}
