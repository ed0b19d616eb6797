/*
 * Runs the main menu. Awake calls PlayerPrefsLoad, which fills in missing PlayerPrefs keys,
 * unlocks levels from saved stars, clones the level buttons, lays out the level grid and restores
 * the control type. The button handlers load the Game scene, switch sound on or off and choose a
 * control type, saving each choice back to PlayerPrefs. Update keeps the sound toggle in step with
 * the volume slider. Each level's star value is -1 for locked, 0 for open and above 0 for
 * completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {
	[HeaderAttribute("GUI")]
	public GameObject popupMainMenu;
	public GameObject popupLevels;
	public GameObject popupOptions;
	public GameObject textLoading;
	public GameObject textLoadingLevel;
	public Text textScores;
	public Text textCrystals;
	public int scores { get { return SavingsManager.Scores; } }
	public int crystals; 
	public int xp; 

	public GridLayoutGroup panelLevel;
	public SwipePanelLevel panelLevelSwipe;

	public Image[] controlTypeImage;

	[HeaderAttribute("Button Audio On/Off")]
	public Image imageSoundButton;
	public Sprite soundEnabled;
	public Sprite soundDisabled;
	public Slider soundSlider;
	public float soundValue;
	[HeaderAttribute("Buttons Select Level")]
    public GameObject panelLevels;
    public GameObject levelButton;
    public LevelButton[] levelButtons;

	[HeaderAttribute("Main")]
	public Camera cameraMain;
	public AudioListener cameraAudioListener;
	public AudioSource soundEffects;
	public AudioSource music;

	public bool soundOn;
	public int controlType;

	private float ftimer;

	[HeaderAttribute("IAP")]
	public  GameObject iapMessage;
	public  GameObject iapMessageGold;

	[HeaderAttribute("Game Parameters")]
	public int LevelMax = 6;

	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}
	
	public void btnQuit() {
		Application.Quit();
	}
	
	/// <summary>
	/// When "levelMax" is 1, level 1 loads straight away; otherwise the level popup opens instead.
	/// </summary>
	public void btnStart() {
		Time.timeScale = 1;
		if (PlayerPrefs.GetInt("levelMax") == 1) {
			PlayerPrefs.SetInt("levelCurrent", 1);
			textLoading.SetActive(true);
			Application.LoadLevel("Game");
		} else  {
			popupMainMenu.SetActive(false);	
			popupLevels.SetActive(true);
		}

	}

	public void btnLevel(int n) {
		Debug.Log("<color=yellow><b>Уровень "+ n.ToString() + " загружен</b></color>");
		Time.timeScale = 1;
		PlayerPrefs.SetInt("levelCurrent", n);
		textLoadingLevel.SetActive(true);
		Application.LoadLevel("Game");
	}

	//Загрузка всех настроек из PlayerPrefs
	public void PlayerPrefsLoad() {
		//Записываем максимально доступный уровень
		PlayerPrefs.SetInt("levelMax", LevelMax);
		//Если уровни еще ни разу не проходили, то грузим все настройки при первом входе
		if (!PlayerPrefs.HasKey("sound")) {
			PlayerPrefs.SetFloat("sound", 1f);
		}
		if (!PlayerPrefs.HasKey("scores")) {
			PlayerPrefs.SetInt("scores", 0);
		}
		if (!PlayerPrefs.HasKey("levelCurrent")) {
			PlayerPrefs.SetInt("levelCurrent", 0);
		}
		if (!PlayerPrefs.HasKey("levelStars1")) {
			PlayerPrefs.SetInt("levelStars1", 0);
		}

		// Any key not yet set starts at -1 (locked). Each completed level opens the next one: if
		// levelStars2 is 3 and levelStars3 is -1, levelStars3 becomes 0. The level equal to
		// levelMax is skipped, so no key beyond the last level is written.
		for (int i = 1; i <= LevelMax; i++) {
			if (!PlayerPrefs.HasKey("levelStars" + i.ToString())) {
				PlayerPrefs.SetInt("levelStars" + i.ToString(), -1);
			} else if (PlayerPrefs.GetInt("levelStars"+ i.ToString()) > 0 && i != PlayerPrefs.GetInt("levelMax")) {
				if (PlayerPrefs.GetInt("levelStars"+(i+1).ToString()) == -1) {
					PlayerPrefs.SetInt("levelStars"+(i+1).ToString(), 0);
				}
			}
		}

		//Сразу же создаем нужное количество кнопок
		if (LevelMax != 1) {
			// The levelButton already in the scene becomes level 1, and clones fill levels 2 to
			// LevelMax, so slot i-1 holds level i.
			levelButtons = new LevelButton[LevelMax];
			levelButtons[0] = levelButton.GetComponent<LevelButton>();
			for (int i = 2; i <= LevelMax; i++) {
				GameObject o = Instantiate(levelButton);
				o.transform.parent = panelLevels.transform;
				o.name = "btnLevel" + i.ToString();
				o.GetComponent <LevelButton>().levelNumber = i;
				o.GetComponent <LevelButton>().textLevelNumber.text = i.ToString();
				o.transform.localScale = new Vector3(1f, 1f, 1f);
				levelButtons[i-1] = o.GetComponent <LevelButton>();
			}
		}
		//Включение или выключение звука
		cameraAudioListener.enabled = true;
		if (cameraAudioListener.enabled) {imageSoundButton.sprite = soundEnabled; soundSlider.value = PlayerPrefs.GetFloat("sound");}
		else {imageSoundButton.sprite = soundDisabled; soundSlider.value = 0f;}

		//Кол-во кнопок на панели,размер поля и выравнивание кнопок 
		if (LevelMax <= 4) {
			// Up to 4 levels get constraint count 1 and are moved up; up to 8 get count 2. Above
			// 8, swiping is enabled with a left border that uses integer LevelMax/2: with LevelMax
			// 10 and Screen.height 900, 1197 - 5*200 gives 197.
			panelLevel.transform.position += new Vector3(0, Screen.width/10, 0);
			panelLevel.constraintCount = 1;
			panelLevel.childAlignment = TextAnchor.MiddleCenter;
			panelLevelSwipe.enabled = false;
		}
		else if (LevelMax <= 8) {
			panelLevel.constraintCount = 2;
			panelLevel.childAlignment = TextAnchor.MiddleCenter;
			panelLevelSwipe.enabled = false;
		} if (LevelMax > 8) {
			panelLevel.constraintCount = 2;
			panelLevelSwipe.enabled = true;
			panelLevelSwipe.leftBorderX = Screen.height * 1.33f - LevelMax/2 * Screen.height/4.5f;
		}

		SetControlType(PlayerPrefs.GetInt("controlType", 0));
	}

	/// <summary>
	/// Button i shows levelStars(i+1), using the array that PlayerPrefsLoad fills.
	/// </summary>
	public void LoadLevelButtons() {
		for (int i = 0; i < LevelMax; i++) {
			levelButtons[i].SetStars(PlayerPrefs.GetInt("levelStars" + (i+1).ToString()));
		}
	}

	/// <summary>
	/// If "soundOnOff" is 0, sound is switched on and the saved volume goes back to the slider.
	/// Otherwise the slider value is saved, then the slider drops to 0 and the listener is turned
	/// off.
	/// </summary>
	public void btnSoundOnOff() {
		bool b;
		if (PlayerPrefs.GetInt("soundOnOff") == 0) {
			PlayerPrefs.SetInt("soundOnOff", 1);
			b = true;
			imageSoundButton.sprite = soundEnabled;
			soundSlider.value = PlayerPrefs.GetFloat("sound");
		} else 
			{ PlayerPrefs.SetInt("soundOnOff", 0); PlayerPrefs.SetFloat("sound", soundSlider.value);
			   b = false;
			   imageSoundButton.sprite = soundDisabled;
			   soundSlider.value = 0f;
			  }
		cameraAudioListener.enabled = b;
	}

	void Awake() {
		PlayerPrefsLoad();
	}
	
	public void SaveSoundValue() {
		PlayerPrefs.SetFloat("sound", soundSlider.value);
	}

	/// <summary>
	/// n indexes controlTypeImage: the chosen image is opaque, the rest are at 25% alpha, and the
	/// choice is saved for the next load.
	/// </summary>
	public void SetControlType(int n) {
		controlType = n;
		for (int i = 0; i < controlTypeImage.Length; i ++) controlTypeImage[i].color = new Color(1f, 1f, 1f, 0.25f);
		controlTypeImage[controlType].color = new Color(1f, 1f, 1f, 1f);
		PlayerPrefs.SetInt("controlType", controlType);

	}
	
	void Update () {

		soundOn = cameraAudioListener.enabled;

		// Moving the slider below 0.05 mutes and moving it above 0.05 unmutes, so the listener and
		// sprite follow the slider.
		if (soundOn && soundSlider.value < 0.05f) btnSoundOnOff();
		if (!soundOn && soundSlider.value > 0.05f) btnSoundOnOff();


		ftimer += Time.unscaledDeltaTime;
		
	}


	public void btnFreeMoney(int score) {
		SavingsManager.Scores += score;
	}
}
