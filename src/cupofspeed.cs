/*
 * Toggles a speed-limit zone: the player's first pass shows a random limit sign and starts the
 * countdown, and the next pass hides it, restores a cap of 300 and resets the timer to 10.
 */
using UnityEngine;

public class cupofspeed : MonoBehaviour {
	public float[] speedmax;
	public float time;
	public UnityEngine.UI.Image engine;
	public bool first;
	public Train train;
	public bool go;
	public Sprite[] limitimage;
	private float tick;
	private int random;
	// Use this for initialization
	void Start () {
		first = true;
		train = FindObjectOfType<Train>();
	}
	void OnTriggerEnter(Collider other) {
		if (other.name == "PLAYER") {
			if(first)
			{
				// Integer Random.Range excludes its maximum, so index 0 is never picked, and
				// speedmax needs at least as many entries as limitimage.
				random = Random.Range(1, limitimage.Length);
				Debug.Log("speedlimitON");
				Control.Instance.SpeedLimit.enabled = true;
				Control.Instance.SpeedLimit.text = "Speed limit: " + speedmax[random] + "km/h";
				engine.sprite = limitimage[random];
				engine.enabled = true;
				first = false;
				go = true;

			} else {
				Control.Instance.SpeedLimit.enabled = false;
				Debug.Log("speedlimitOFF");
				engine.enabled = false;
				first = true;
				train.speedmax = 300;
				time = 10;
				go = false;

			}
		}
	}
	void Update(){
		if (go) {
			time -= Time.deltaTime;
			// In the last five seconds the sign blinks on a 2 second cycle; at zero the chosen cap
			// is applied.
			if (time < 5){
				tick += Time.deltaTime;
				if ( tick < 1)
					engine.enabled = true;
				if (tick > 1.5f)
					engine.enabled = false;
				if (tick > 2)
					tick = 0;
				
			}
			if(time < 0)
				train.speedmax = speedmax[random];
		}
	}
}
