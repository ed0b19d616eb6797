/*
 * Runs the player's train session: it turns two synced pairs of acceleration and brake sliders
 * into target values, eases the working values toward those targets each physics step, and handles
 * doors, camera views, station arrival and departure, score and passenger capacity. Station
 * handling depends on call order: StationActive sets the station flags and fixed station camera,
 * OpenDoor opens only while Stantion is true, and DeactivateStation closes any open doors,
 * restores the chosen camera and may charge a skipped-station penalty. Score and capacity changes
 * go through static AddScore and ChangeCapacity, which reach the scene object through the static
 * control field and start three-second fade timers that Update counts down. Static fields keep
 * their values across scene loads, so Start resets several of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Control : MonoBehaviour {
	public AudioClip sound_door;
	public AudioClip Butt;
    public AudioClip ad;
    public AudioClip ad1;
    public AudioClip Toot;
    public AudioClip doorclose;

	public AudioSource music;

	public bool Pause=false;

	bool Quit=false;

    public ScreenFader screenFader;
    bool Butt_acceleration=false;

	/// <summary>
	/// Target acceleration set from the sliders; -2.5 is the value treated as fully stopped.
	/// accelerationT below is the eased value that FixedUpdate moves toward it.
	/// </summary>
	public float acceleration=0;
	public float accelerationT;
	public float breake=0;
	public float breakeT=0;

	public GameObject Cabin;

    public GameObject cabinOut;

	public Camera cam;

	public static bool Butt_stop = false;

    public int camN = 0;

    public Text scoreText;
    public Text Speed;

    public static int score = 0;

    public static bool Butt_door = false;

    public static bool Stantion = false;

    public Image openDoor;

    public GameObject opedDoorsInCabin;

    public GameObject closeDoorsInCabin;

	public GameObject btnDoorsOutCabin;

    public static Control control;

    private float trainengine = 0;
    private float trainbrakes = 0;

    private AudioSource snd;
    public AudioSource snd1;

    public Sprite sprite_open;
    public Sprite sprite_close;

    public GameObject center;
    public Animation[] traindoor;
    public float distance = 0;
    public GameObject dist;

    public GameObject[] camST;
    private bool playsnd = false;
    public bool doorb = false;
    public GameObject[] spawn;
    public bool spawnp = false;

    public static bool forward = false;

    public bool oneshot = false;

    private int doorpenalty=500;

    public Text scoreTextpenalty;
    public Text scoreTextadd;
    public Text Capacity;
    public Text CapacityChange;

    public Text SemaforAtt;

    public Text SpeedLimit;

    public float enginepower = 0;
    public float accelerationD = 0;

    public float breackpower;
    public float capacity;
    public float breaker;

	public static float timeradd = 0.0f;

	public static float timerchange = 0.0f;

	[SerializeField]
	private Transform[] camPositions;

	[SerializeField]
	private GameObject camButton;

	private Transform curCamPos;

	/// <summary>
	/// Set after the first open-door-while-moving penalty, so StationActive charges that penalty
	/// once.
	/// </summary>
	bool _doorPenaltyGet=false;

	public bool ADSBoolStation=false;

	public Slider AccelerationSlider;
	public Slider BreackSlider;

	public Slider AccelerationSliderOUT;
	public Slider BreackSliderOUT;

	public GameObject PauseScreen;
	public GameObject GameScreen;

	public int semCount=0;

	/// <summary>
	/// _onStation and _doorsBeenOpened together decide whether DeactivateStation charges the
	/// skipped-station penalty.
	/// </summary>
	bool _onStation=false;
	bool _doorsBeenOpened=false;

	public GameObject MoneyEarnScreen;
	static int moneyZeroCount=0;

	public Image cabinImage;
	public Sprite[] cabinSprite;
	int iStation=0;

	private static Control _instance = null;
	/// <summary>
	/// Finds the Control in the scene on first read and caches it; the static methods use both this
	/// and the control field set in Awake.
	/// </summary>
	public static Control Instance {
		get {
			if (_instance==null) {
				_instance = FindObjectOfType<Control>();
			}
			return _instance;
		}
	}

    public GameObject scoreAddPrefab;
    public Transform scoreAddParent;

    AdsCounter adsCounter;
	AdsCounter adsCounter2;

	bool stationCam=false;
	bool adsFlag=false;

	/// <summary>
	/// Sets control first so the static score and capacity methods can reach this object. The first
	/// counter is fed by PauseAds and the second by the first door opening at a station.
	/// </summary>
	public void Awake()
	{
		control = this;
		adsCounter=new AdsCounter(3, GBNHZshow.Instance.ShowNow);
		adsCounter2=new AdsCounter(4, GBNHZshow.Instance.ShowNow);
	}

	void Start()
	{
		// Both the in-cabin and outside sliders route to the same handlers, which copy the changed
		// value onto the twin slider so each pair stays in step.
		AccelerationSlider.onValueChanged.AddListener(delegate{
			ValueChangeCheck();
		});
		BreackSlider.onValueChanged.AddListener(delegate{
			ValueChangeCheckBreack();
		});

		AccelerationSliderOUT.onValueChanged.AddListener(delegate{
			ValueChangeCheck();
		});
		BreackSliderOUT.onValueChanged.AddListener(delegate{
			ValueChangeCheckBreack();
		});

		// cabinSprite needs an entry for every value Global.TrainSelect can hold.
		cabinImage.sprite=cabinSprite[Global.TrainSelect];

		TrainParams tp=new TrainParams();
		SavingsManager.ReadTrainInfo(SavingsManager.CurrentTrain, ref tp);
		// Upgrade levels set the tuning. For example, engine level 5 gives accelerationD = 0.01 +
		// 5/250 = 0.03 per physics step, and brakes level 2 gives breaker = 0.4 + 2/20 = 0.5 and
		// breackpower = 0.01 + 2/250 = 0.018.
		enginepower=0.08f+tp.maxSpeed.currentLevel/80f;
		accelerationD=0.01f+tp.engine.currentLevel/250f;
		breaker=0.4f+tp.brakes.currentLevel/20f;
		breackpower=0.01f+tp.brakes.currentLevel/250f;
		
        forward=true;
		Stantion = false;
		Butt_door=false;
		score = SavingsManager.Scores;
		control.scoreText.text = score.ToString();
		camN = 0;
		// Starting both target and eased value at -2.5 puts the train at rest with nothing to
		// ease.
		acceleration=-2.5f;
		accelerationT=-2.5f;
		Cabin.SetActive (true);
        cabinOut.SetActive(false);
		Butt_stop=false;
		Butt_acceleration = false;
		// Door animations and spawn points are gathered once here, so objects tagged later are not
		// included.
		GameObject[] door=GameObject.FindGameObjectsWithTag("Door");
		traindoor=new Animation[door.Length];
		for (int i = 0; i < traindoor.Length; i++) {
			traindoor[i]=door[i].GetComponent<Animation>();
		}
		snd=GetComponent<AudioSource>();
		spawn=GameObject.FindGameObjectsWithTag ("spawn");
		// Passing 0 refreshes the label with its "Score: " prefix and saves the score; since 0 is
		// not negative it also spawns a "+0" popup.
		AddScore(0);
		control.Capacity.text="Capacity: "+Train.Instance.CurrCapacity+" / "+Train.Instance.Capacity;

		curCamPos=camPositions[0];
	}

	/// <summary>
	/// Reads whichever slider set is visible (the in-cabin set while Cabin is active). Any value at
	/// or below -2.5 is clamped and engages StopButton(true), which replaces the target with the
	/// slider's minimum; any higher value releases the stop.
	/// </summary>
	public void ValueChangeCheck () {
		if (Cabin.activeSelf==true) {
			
			acceleration=AccelerationSlider.value;
			AccelerationSliderOUT.value=AccelerationSlider.value;
		} else {
			acceleration=AccelerationSliderOUT.value;
			AccelerationSlider.value=AccelerationSliderOUT.value;
		}
		if (acceleration<=-2.5f) {
			acceleration=-2.5f;
			StopButton (true);
		} else {
			StopButton (false);
		}
	}

	public void ValueChangeCheckBreack () {
		if (Cabin.activeSelf==true) {
			
			breake=BreackSlider.value;
			BreackSliderOUT.value=BreackSlider.value;
		} else {
			breake=BreackSliderOUT.value;
			BreackSlider.value=BreackSliderOUT.value;
		}
	}

    /// <summary>
    /// Moves accelerationT toward acceleration by accelerationD and breakeT toward breake by
    /// breackpower each step, at twice the rate while Butt_stop is set. Steps are fixed, so the
    /// value may alternate around a target rather than match it: from -2.5 toward 0 with step 0.03
    /// it reaches about -0.01 after 83 steps, then swings between about 0.02 and -0.01.
    /// </summary>
    void FixedUpdate()
    {
        if (Butt_stop == false)
        {
            if (accelerationT == acceleration)
            {

            }
            else if (accelerationT < acceleration)
            {
                accelerationT = accelerationT + accelerationD;
            }
            else if (accelerationT > acceleration)
            {
                accelerationT = accelerationT - accelerationD;
            }

            if (breakeT == breake)
            {

            }
            else if (breakeT < breake)
            {
                breakeT = breakeT + breackpower;
            }
            else if (breakeT > breake)
            {
                breakeT = breakeT - breackpower;
            }
            
        }
        else
        {
            if (breakeT == breake)
            {

            }
            else if (breakeT < breake)
            {
                breakeT = breakeT + breackpower*2;
            }
            else if (breakeT > breake)
            {
                breakeT = breakeT - breackpower*2;
            }

            if (accelerationT == acceleration)
            {

            }
            else if (accelerationT < acceleration)
            {
                accelerationT = accelerationT + accelerationD*2;
            }
            else if (accelerationT > acceleration)
            {
                accelerationT = accelerationT - accelerationD*2;
            }
        }

		// Refreshed every physics step so capacity changes made directly on Train also appear.
		control.Capacity.text="Capacity: "+Train.Instance.CurrCapacity+" / "+Train.Instance.Capacity;
	}


	/// <summary>
	/// Acts on the doors only when they are open, going through OpenDoor's closing branch.
	/// ADSBoolStation flips on every call, whether or not doors closed.
	/// </summary>
	public void CloseDoor() {
        if (Butt_door == true)
        {
            Instance.OpenDoor();
            control.GetComponent<AudioSource>().PlayOneShot(control.sound_door);
        }
		Instance.ADSBoolStation=!Instance.ADSBoolStation;
	  
	}

    /// <summary>
    /// A negative amount sets the penalty label and shows the signed amount; otherwise a "+n" popup
    /// is spawned under scoreAddParent. Both labels go opaque and timeradd restarts at 3 for Update
    /// to fade. The total is floored at 0, counting each floor hit: score 300 with AddScore(-500)
    /// gives -200, stored as 0. The result is then saved.
    /// </summary>
    public static void AddScore(int sc)
    {
        score = score + sc;
        if (sc < 0)
        {
            control.scoreTextpenalty.text= "penalty";
        }
        if (sc < 0)
        {


            control.scoreTextadd.text = "" + sc;
        }
        else
        {
            GameObject g = GameObject.Instantiate(Instance.scoreAddPrefab);
            g.GetComponent<Text>().text = "+" + sc;
            g.transform.SetParent(Instance.scoreAddParent, false);
        }
        control.scoreTextadd.color = new Color(1, 1, 1, 1);
        control.scoreTextpenalty.color = new Color(1, 1, 1, 1);


        timeradd = 3;

        if (score<0) {
			score=0;
			moneyZeroCount++;
		}

		SavingsManager.Scores=score;
		control.scoreText.text = "Score: "+ score;
    }

    /// <summary>
    /// Shows the change as " out-3" or "+3" and restarts the three-second fade. Capacity is clamped
    /// only at zero.
    /// </summary>
    public static void ChangeCapacity(int sc)
    {
        Train.Instance.CurrCapacity = Train.Instance.CurrCapacity + sc;
        if (sc < 0)
        {
            control.CapacityChange.text = " out" + sc;
        }
        else
        {
            control.CapacityChange.text = "+" + sc;
        }
        control.CapacityChange.color = new Color(1, 1, 1, 1);
        timerchange = 3;
        if (Train.Instance.CurrCapacity < 0)
        {
            Train.Instance.CurrCapacity = 0;
        }
        control.Capacity.text = "Capacity: "+Train.Instance.CurrCapacity+" / "+Train.Instance.Capacity;
    }

    /// <summary>
    /// Time scale 0 halts FixedUpdate easing and makes Time.deltaTime zero, so Update's fade timers
    /// freeze while paused.
    /// </summary>
    public void PauseCall(bool on)
    {
        Pause = on;
        Train t = FindObjectOfType<Train>();
        t.GetComponent<AudioSource>().enabled = !on;
        Time.timeScale = on ? 0f : 1f;
    }

    void Update()
    {
        
        // Alpha equals the seconds left, so it only drops below 1 during the last second of the
        // three.
        if (timeradd > 0)
        {
            timeradd -= Time.deltaTime;
            control.scoreTextadd.color = new Color(1, 1, 1, timeradd * 1);
            control.scoreTextpenalty.color = new Color(1, 1, 1, timeradd * 1);
        }
        else
        {
            control.scoreTextpenalty.text = null;
        }

        if (timerchange > 0)
        {
            timerchange -= Time.deltaTime;
            control.CapacityChange.color = new Color(1, 1, 1, timerchange * 1);
        }
        else
        {
            control.CapacityChange.text = null;
        }

		// Music plays only while the train is below speed 1 or the game is paused. It stops once
		// the train reaches speed 1.
		if(!Pause && Train.Instance.speed<1 && music.isPlaying==false)
		{
			music.Play();
		}
		else  if(!Pause && Train.Instance.speed>=1 && music.isPlaying==true)
		{
			music.Stop();
		}else if(Pause==true && music.isPlaying==false)
		{
			music.Play();
		}

		// Outside station view the camera snaps each frame to the chosen camPositions transform
		// and so follows the train; StationActive sets stationCam to hold a fixed view instead.
		if(stationCam==false)
		{
			cam.transform.position=curCamPos.position;
			cam.transform.rotation=curCamPos.rotation;
		}

		foreach(GameObject go in remainingDistanceText)
		{
			if(nextStation!=null)
			{
				go.SetActive(true);
				// Squared distance is compared against 200 squared and rooted only for display: a
				// squared distance of 2500 shows "Stop: 50m". Stantion is checked first, so "AT
				// STATION" shows at any distance.
				float dist=(nextStation.transform.position-trainCar.transform.position).sqrMagnitude;
				if(Stantion)
				{
					go.GetComponent<Text>().text="AT STATION";
				}
				else if(dist<40000) // only show if within 200m
				{
					go.GetComponent<Text>().text="Stop: "+(int)Mathf.Sqrt(dist)+"m";
				}
				else
				{
					go.SetActive(false);
				}
			}
			else
			{
				go.SetActive(false);
			}
		}

		// The outside door button shows only at a station with the train below speed 1.
		btnDoorsOutCabin.SetActive(Stantion==true && Train.Instance.speed<1);
    }

	public void PauseAds()
	{
		adsCounter.Add();
	}

	public Station nextStation;

	public GBNHZshow GbnhZshow;

	public trainCar trainCar;

	public GameObject[] remainingDistanceText;

	/// <summary>
	/// Ignored at a station. camN cycles through camPositions and wraps, so with three positions it
	/// goes 0, 1, 2, 0; index 0 is the cabin view with the cabin UI, all others show the outside
	/// UI.
	/// </summary>
	public void CameraButton()
	{
        if (!Stantion)
        {
            snd.clip = Butt;
            snd.Play();

            camN++;
            if (camN >= camPositions.Length)
            {
                camN = 0;
            }

            if (camN == 0)
            {
                Cabin.SetActive(true);
                cabinOut.SetActive(false);
                cam.nearClipPlane = 0.3f;
            }
            else
            {
                Cabin.SetActive(false);
                cabinOut.SetActive(true);
                cam.nearClipPlane = 0.3f;
            }

			curCamPos=camPositions[camN];
        }
    }

    /// <summary>
    /// Toggles the doors. Opening needs Stantion true and closed doors; closing happens whenever
    /// they are open, at a station or not. The outside sliders are hidden while doors are open.
    /// </summary>
    public void OpenDoor()
    {
        if (Butt_door == false && Stantion == true)
        {
            openDoor.sprite = sprite_close;
            opedDoorsInCabin.SetActive(false);
            closeDoorsInCabin.SetActive(true);
			BreackSliderOUT.gameObject.SetActive(false);
			AccelerationSliderOUT.gameObject.SetActive(false);
            snd.clip = sound_door;
            snd.Play();
            Butt_door = true;
            doorb = true;
			_doorsBeenOpened=true;

            for (int i = 0; i < traindoor.Length; i++)
            {
                traindoor[i].Play("busDoorOpen");
            }
            // Only the first opening while spawnp is false spawns passengers. For each spawn
            // point, between a quarter and all of the current load leaves, truncated to int: with
            // 40 aboard, the first point removes 10 to 40 and the next works from what remains.
            if (spawnp == false)
            {
                for (int i = 0; i < spawn.Length; i++)
                {
                    Instantiate(Resources.Load("peoples"), spawn[i].transform.position, Quaternion.identity);
                    ChangeCapacity(-1*(int)Random.Range(Train.Instance.CurrCapacity/4f, Train.Instance.CurrCapacity));
                }

                spawnp = true;
				adsCounter2.Add();
            }
        }
        else if (Butt_door == true)
        {
            doorb = false;
            for (int i = 0; i < traindoor.Length; i++)
            {
                traindoor[i].Play("busDoorClose");
            }
            snd1.clip = doorclose;
            snd1.Play();
            openDoor.sprite = sprite_open;
            opedDoorsInCabin.SetActive(true);
            closeDoorsInCabin.SetActive(false);
            snd.clip = sound_door;
            snd.Play();
            Butt_door = false;
			BreackSliderOUT.gameObject.SetActive(true);
			AccelerationSliderOUT.gameObject.SetActive(true);
        }
    }



    public void TootButton()
    {
        snd.clip = Butt;
        snd.Play();
        snd1.clip = Toot;
        snd1.Play();
    }


    /// <summary>
    /// Engaging the stop replaces the target with the in-cabin slider's minimum, so FixedUpdate
    /// eases toward it at double rate.
    /// </summary>
    public void StopButton(bool on)
    {
        Butt_stop = on;

        if (Butt_stop == true)
        {
            acceleration = AccelerationSlider.minValue;
        }

    }

    /// <summary>
    /// The arrival block runs once until DeactivateStation clears oneshot. iStation counts 1 to 15,
    /// then wraps to 0, and is sent as the "Station Arrive" value.
    /// </summary>
    public void StationActive()
    {
        if (oneshot == false)
        {
			iStation++;
			if(iStation>15)
			{
				iStation=0;
			}

            LANRIDORFlurry.Instance.pSetEventKeyVal("Station Arrive", iStation.ToString());

			_onStation=true;
			_doorsBeenOpened=false;
            oneshot = true;

            if (playsnd == false)
            {
                // Random.Range with ints excludes 100, so each roll above 60 has a 39 in 100
                // chance; a second roll gives the other clip a chance if the first misses. Later
                // calls retry above 80, 19 in 100.
                if (Random.Range(0, 100) > 60)
                {
                    snd1.clip = ad;
                    snd1.Play();
                    playsnd = true;
                }
                else if(Random.Range(0, 100) > 60)
                {
                    snd1.clip = ad1;
                    snd1.Play();
                    playsnd = true;
                }
            }

            // Station camera points come from the tag matching the travel direction; camST[0]
            // below needs at least one such object.
            if (forward == true)
            {
                camST = GameObject.FindGameObjectsWithTag("camst");
            }
            else
            {
                camST = GameObject.FindGameObjectsWithTag("camstback");
            }

            openDoor.enabled = true;
            Cabin.SetActive(false);
            cabinOut.SetActive(true);

			stationCam=true;
			camButton.SetActive(false);
        }
        oneshot = true;

        if (playsnd == false)
        {
            if (Random.Range(0, 100) > 80)
            {
                snd1.clip = ad;
                snd1.Play();
                playsnd = true;
            }
            else if(Random.Range(0,100)>80)
            {
                snd1.clip = ad1;
                snd1.Play();
                playsnd = true;
            }
        }

        cam.transform.position = camST[0].transform.position;
		cam.transform.LookAt(center.transform.position);
        cam.nearClipPlane = 0.3f;

        // Doors open while speedLerpN is above -2.4 cost 500 points once; the label is set after
        // AddScore so it replaces the generic "penalty" text.
        if (this.trainCar.speedLerpN > -2.4 && doorb == true)
        {
			if(_doorPenaltyGet==false)
			{
				  AddScore(-1 * doorpenalty);
				scoreTextpenalty.text = "open door penalty";
			}
           _doorPenaltyGet=true;
        }

    }

    /// <summary>
    /// Restores the game screen, train audio, full volume and normal time scale.
    /// </summary>
    public void Resume()
    {
        snd.clip = Butt;
        snd.Play();
        PauseScreen.SetActive(false);
        GameScreen.SetActive(true);
        Train t = FindObjectOfType<Train>();
        t.GetComponent<AudioSource>().enabled = true;
        AudioListener.volume = 1f;
        Time.timeScale = 0f;
        Pause = false;
		Time.timeScale=1;

    }

    /// <summary>
    /// Time scale goes back to 1 before loading, so a quit from pause does not leave the next scene
    /// frozen.
    /// </summary>
    public void QuitButton()
    {
        snd.clip = Butt;
        snd.Play();
        Quit = true;
        Time.timeScale = 1;
        Application.LoadLevel("Menu");
    }

    public void ReplayButton()
    {
        snd.clip = Butt;
        snd.Play();
        Quit = true;
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// Clears oneshot so the next StationActive runs its arrival block. Open doors are closed with
    /// the same steps as OpenDoor's closing branch, then the view chosen by camN is restored.
    /// </summary>
    public void DeactivateStation()
    {
        oneshot = false;
        if (Butt_door == true)
        {
            doorb = false;
            for (int i = 0; i < traindoor.Length; i++)
            {
                traindoor[i].Play("busDoorClose");
            }
            snd1.clip = doorclose;
            snd1.Play();
            openDoor.sprite = sprite_open;
            opedDoorsInCabin.SetActive(true);
            closeDoorsInCabin.SetActive(false);
            snd.clip = sound_door;
            snd.Play();
            Butt_door = false;
			BreackSliderOUT.gameObject.SetActive(true);
			AccelerationSliderOUT.gameObject.SetActive(true);
            cabinOut.SetActive(false);
        }
        openDoor.enabled = false;
        if (camN == 0)
        {
            Cabin.SetActive(true);
            cabinOut.SetActive(false);
        } else
        {
            Cabin.SetActive(false);
            cabinOut.SetActive(true);
        }

		curCamPos=camPositions[camN];

		// Doors never opened during the stop cost 1000 points. The flags are then left as
		// on-station with doors unopened, so another call without an opening in between charges it
		// again.
		if(_doorsBeenOpened==false && _onStation==true)
		{
			AddScore(-1*1000);
			control.scoreTextpenalty.text = "skipped station penalty";
		}
		_doorsBeenOpened=false;
		_onStation=true;
		
        cam.nearClipPlane = 0.3f;
        playsnd = false;
		

		stationCam=false;
		camButton.SetActive(true);
    }

    /// <summary>
    /// Returns the element of obj nearest to ob among those within squared distance 10000 (100
    /// units); if none is that close, a random element is returned, and null for an empty array.
    /// </summary>
    public GameObject closedbot(GameObject[]obj,GameObject ob)
    {
        float k = 10000;
        if (obj.Length>0)
        {
            GameObject g=obj[Random.Range(0, obj.Length)];

            for (int i = 0; i < obj.Length; i++)
            {
                if ((ob.transform.position - obj[i].transform.position).sqrMagnitude < k)
                {
                    k = (ob.transform.position - obj[i].transform.position).sqrMagnitude;
                    g = obj[i];
                }
            }

            return g;
        }

        return null;
    }
}
