/*
 * Moves one car of a train. An engine car walks a looping path of waypoints at a speed eased from
 * Control's acceleration minus braking, while other cars trail their target at a fixed gap. On
 * init each car shows the model matching Global.TrainSelect and stores that model's enddistance
 * marker in InitScript.endTrain[indexer + 1]. The next car snaps to that marker, so cars must be
 * initialised front to back.
 */
using UnityEngine;

public class trainCar : MonoBehaviour {
	
	public GameObject target;
	public Train trainScr;
	public bool engine;
	public bool MainEngine;
	private bool oneshot;
	public float distanceMin;
	public GameObject TrainObj;
	public AudioSource audiobrakes;
	public AudioSource audiost;
	private int timesnd;
	private bool sndbrk;
	private bool playsndst = true;
	public float enginepower;
	public float acceleration;
	public float capacity;
	public float breaker;
	public float disctance;
	public GameObject[] trains ;
	public GameObject[] fullTrains;
	public GameObject[] emptyTrains;
	public float smoothRot = 2f;
	public float rotCorrector = 1f;
	public float trainDistCorrector = 3f;
	public bool bot;
	public int i = 1;
	public int indexer;
	private int sempenalty = 100;
	public bool end;
	private Transform myTr;
	public bool LeftOrRight;
	public float speedLerpN = -2.5f;
	public float timeLerp = 0.2f;
	public GameObject FirstPoint;
	public bool FrontOrBack;
	public bool FrontOrBackC;
	public GameObject selectpath;
	private SemaforManager semofManager;
	private ControlAddon contrAddon;
	public float wantedangle;
	public Quaternion BufferRotation;
	public GameObject bonustranform;
	public bool IsBonusTrain;
	public Transform[] path;
	public GameObject RightGlow;
	public GameObject LeftGlow;
	private static trainCar tc;
	private Transform endOfTrain;
	public Transform[] tempPath;

	void Start () {
		// With no parent, both this car and its model move in world space, unaffected by whatever
		// held them.
		transform.parent = null;
		TrainObj.transform.parent = null;

		path = trainScr.path;
		InitNewTrain();
	}

	public void CorrectPos()
	{
		// Snaps this car onto the rear marker that the car ahead stored in slot indexer.
		transform.position = InitScript.Instance.endTrain[indexer].position;
	}

	public void InitNewTrain(){
		myTr = transform;
		if(!bot){
			i = 1;
			tc = this;
			if(MainEngine){
				for (int x = 0; x < trains.Length; x++){
					if(x == Global.TrainSelect){
						trains[x].SetActive(true);
						endOfTrain = trains[x].GetComponentsInChildren<enddistance>()[0].transform;
					}
					else{
						trains[x].SetActive(false);
					}
				}
				// The main engine starts at path[1] facing path[0]; i starts at 1, so the path
				// needs at least two points.
				transform.position = path[i].position;
				InitScript.Instance.endTrain[indexer+1] = endOfTrain;
				transform.LookAt(path[i-1]);
				TrainObj.transform.position = transform.position;
				TrainObj.transform.LookAt(path[i-1].transform);
				InitScript.Instance.InitNextBonusTrain(indexer);
			}
			else{
				if(!end){
					if(!IsBonusTrain){
						for (int x = 0; x < trains.Length; x++){
							if(x == Global.TrainSelect){
								trains[x].SetActive(true);
								endOfTrain = trains[x].GetComponentsInChildren<enddistance>()[0].transform;

							}
							else{
								trains[x].SetActive(false);
							}
						}
						InitScript.Instance.endTrain[indexer+1] = endOfTrain;
						// Slot 4 also keeps pointing at the newest regular car's end, unless this
						// car is number 4 itself.
						if(indexer != 4)InitScript.Instance.endTrain[4] = endOfTrain;
						// A missing marker means the car ahead was not initialised first; the
						// editor is paused to show it.
						if (InitScript.Instance.endTrain[indexer] == null){
							Debug.LogError("endtrain " + indexer + " = null");
							Debug.Break();
						}
						transform.position = InitScript.Instance.endTrain[indexer].position;
						transform.LookAt(path[i-1]);
						TrainObj.transform.position = transform.position;
						TrainObj.transform.LookAt(path[i-1].transform);
						InitScript.Instance.InitNextBonusTrain(indexer);
					}
					else{
						transform.position = InitScript.Instance.endTrain[indexer].position;
						// Turns the last path point toward the first so the loop closes.
						trainScr.path[trainScr.path.Length - 1].LookAt(path[0]);
						transform.LookAt(trainScr.path[i-1]);
						TrainObj.transform.position = transform.position;
						TrainObj.transform.LookAt(path[i-1].transform);

						// Bonus cars chain onward while slots remain and indexer is below
						// vagoncount. With vagoncount 2, car 1 initialises car 2, and car 2 makes
						// car 4 follow it and initialises it.
						if(InitScript.Instance.endTrain.Length - 1 > indexer && indexer < Global.train[Global.TrainSelect].vagoncount){
							InitScript.Instance.InitNextTrain(indexer);
						}
						else{
							if(indexer == Global.train[Global.TrainSelect].vagoncount){
								InitScript.Instance.Trains[4].GetComponent<trainCar>().target = gameObject;
								InitScript.Instance.InitNextTrain(4);
							}
							else end = true;
						}
					}
				}
			}
			semofManager = FindObjectOfType<SemaforManager>();
			contrAddon = FindObjectOfType<ControlAddon>();
			speedLerpN = -2.5f;
			// Every non-bot car ends facing path[1], with that yaw kept in wantedangle.
			transform.LookAt(trainScr.path[1]);
			wantedangle = transform.eulerAngles.y;
		}
	}

	/// <summary>
	/// Hides every full and empty model, shows a random full one and republishes its rear marker,
	/// so the following car snaps behind the new model's length.
	/// </summary>
	public void OnRandomFullTrain()
	{
		int x = Random.Range(0, fullTrains.Length);
		for (int y = 0; y < fullTrains.Length; y++){
			fullTrains[y].SetActive (false);
		}
		for (int y = 0; y < emptyTrains.Length; y++){
			emptyTrains[y].SetActive (false);
		}
		fullTrains [x].SetActive(true);
		endOfTrain = fullTrains[x].GetComponentsInChildren<enddistance>()[0].transform;
		InitScript.Instance.endTrain[indexer + 1] = endOfTrain;
	}
	public void OnRandomEmptyTrain()
	{
		int x = Random.Range(0, emptyTrains.Length);
		for (int y = 0; y < fullTrains.Length; y++){
			fullTrains[y].SetActive (false);
		}
		for (int y = 0; y < emptyTrains.Length; y++){
			emptyTrains[y].SetActive (false);
		}
		emptyTrains [x].SetActive(true);
		endOfTrain = emptyTrains[x].GetComponentsInChildren<enddistance>()[0].transform;
		InitScript.Instance.endTrain[indexer + 1] = endOfTrain;
	}

	void FixedUpdate () {
		if(!Control.Instance.Pause){
			if(engine){
				// Cooldown for the brake sound, counted in physics steps; it is reset to 1000
				// after each play.
				timesnd--;
				if(i < path.Length)
				{
					disctance = (transform.position - path[i].position).magnitude;
					transform.rotation = Quaternion.Slerp(transform.rotation, path[i].rotation, Time.deltaTime * 2f);
					// A waypoint counts as reached within 2 units; after the last one the index
					// wraps to 0, so the path loops.
					if(disctance < 2) i++;
				}
				if(i == path.Length)
				{
					i=0;
				}
				if(Control.Butt_stop){
					// While the stop button is held, the ease rate comes from Control's breaker
					// instead of 0.2.
					timeLerp = Control.control.breaker;
				}else{
					timeLerp = 0.2f;
				}
				
				// speedLerpN eases toward acceleration minus braking, and -2.5 means standstill.
				// From -2.5 toward -0.5 at rate 0.2 it moves 0.2 percent of the gap, to -2.496.
				speedLerpN = Mathf.Lerp(speedLerpN, Control.control.accelerationT - Control.control.breakeT, 0.01f * timeLerp);
				// Near rest with acceleration still low, the value snaps to exactly -2.5, so the
				// car stops instead of creeping toward it.
				if(speedLerpN < -2.48f && Control.control.accelerationT < -2.4f) speedLerpN = -2.5f;
				
				// The field of view narrows toward 60 under negative acceleration and widens
				// toward 100 under positive, six times faster when widening.
				if(Control.control.cam.fieldOfView > 60 && Control.control.accelerationT < 0)  Control.control.cam.fieldOfView = Mathf.Lerp(Control.control.cam.fieldOfView, Control.control.cam.fieldOfView + Control.control.accelerationT, Time.deltaTime);
				if(Control.control.cam.fieldOfView < 100 && Control.control.accelerationT > 0) Control.control.cam.fieldOfView = Mathf.Lerp(Control.control.cam.fieldOfView, Control.control.cam.fieldOfView + Control.control.accelerationT , Time.deltaTime*6);
				
				TrainObj.transform.position = target.transform.position;
				// The brake sound plays when slowing near rest, armed by a prior start and after
				// the cooldown; it then re-arms the start sound, so the two alternate.
				if(speedLerpN > Control.control.accelerationT && !bot && speedLerpN < -2.3f && sndbrk && timesnd < 0){
					Debug.Log("break");
					audiobrakes.Play();
					timesnd = 1000;
					sndbrk = false;
					playsndst = true;
				}
				if (!bot && speedLerpN < Control.control.accelerationT && playsndst && speedLerpN > -2.3f){
					sndbrk = true;
					audiost.Play();
					playsndst = false;
				}
				
				// Moves only above -2.44, by enginepower * (speedLerpN + 2.5) per step;
				// enginepower 0.5 at -1.5 gives 0.5 units.
				if(speedLerpN > -2.44f){
					transform.position = Vector3.MoveTowards(transform.position, path[i].position, Control.control.enginepower * (speedLerpN + 2.5f));
					TrainObj.transform.localPosition = myTr.transform.localPosition;
					TrainObj.transform.LookAt(bonustranform.transform);
				}
			}else{
				// Rotation follows the target at a rate scaled by the speedLerpN of trainScr's
				// trainCar, so at rest it does not turn; the car sits trainDistCorrector units
				// behind the target along its own forward axis.
				myTr.rotation = Quaternion.Slerp(myTr.rotation, target.transform.rotation, (trainScr.trainCar.speedLerpN + 2.5f) * smoothRot);
				myTr.position = target.transform.position - myTr.TransformDirection(Vector3.forward * trainDistCorrector);
			}
		}
	}
}
