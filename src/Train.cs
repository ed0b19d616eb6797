using UnityEngine;

/// <summary>
/// The train as a whole: the route its cars take, its capacity and load, and its speed in km/h,
/// measured from the engine car and held at speedmax.
/// </summary>
public class Train : MonoBehaviour {

	private static Train _instance;
	public static Train Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<Train>();
			}
			return _instance;
		}
	}

	public int Capacity;
	public int CurrCapacity;
	public float speed;
	// 300 means no limit; cupofspeed lowers it.
	public float speedmax = 300;
	public Transform[] path;
	public trainCar trainCar;

	private Vector3 lastPosition;
	private bool measuring;

	void FixedUpdate () {
		Vector3 position = trainCar.transform.position;
		// Units per second, times 3.6, from the second step on, once the engine stands on the route.
		if (measuring) {
			speed = (position - lastPosition).magnitude / Time.fixedDeltaTime * 3.6f;
		}
		measuring = true;
		lastPosition = position;
		Control.control.Speed.text = ((int)speed).ToString();
		// A step of the engine is enginepower * (speedLerpN + 2.5), so this makes the next step
		// move at speedmax.
		if (speed > speedmax) {
			trainCar.speedLerpN = speedmax / 3.6f * Time.fixedDeltaTime / Control.control.enginepower - 2.5f;
		}
	}
}
