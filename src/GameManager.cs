/*
 * Controls an in-level session: pausing, winning, losing and moving between scenes. Win, Lose and
 * ButtonPause set Time.timeScale to zero, so every scene-changing button restores it to 1 before
 * loading. Level progress is kept in PlayerPrefs, where levelCurrent selects the level and
 * levelStars<n> stores its best star count.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	[Header("Game Parameters")]
	public int ScoresOnCurrentLevel;
	/// <summary>
	/// Money is not stored here; every read goes through SavingsManager.
	/// </summary>
	public int scores { get { return SavingsManager.Scores; } }
	public int crystals;
	public int xp;

	[Header("GUI")]
	public GameObject popupPause;
	public GameObject popupWin;
	public GameObject popupLose;
	public GameObject popupShop;
	public GameObject[] starsEnabled;
	public GameObject[] starsDisabled;
	public Text textScores;

	[Header("Main Camera")]
	public Camera cameraMain;
	public AudioListener cameraAudioListener;

	[Header("Sounds")]
	public AudioSource soundEffects;
	public AudioSource music;

	public void OpenGameURL ( string sURL )
	{
		Application.OpenURL(sURL);
	}
	
	public void ButtonRestart()
	{
		Time.timeScale = 1f;
		Application.LoadLevel("Game");
	}
	
	public void ButtonNextLevel()
	{
		Debug.Log("<color=yellow><b>Уровень " + (PlayerPrefs.GetInt("levelCurrent")+1).ToString() + " загружен</b></color>");
		Time.timeScale = 1f;
		// levelCurrent never goes past levelMax, so on the last level the same level is loaded
		// again.
		if (PlayerPrefs.GetInt("levelCurrent") < PlayerPrefs.GetInt("levelMax")) {
			PlayerPrefs.SetInt( "levelCurrent", PlayerPrefs.GetInt("levelCurrent") + 1 );
		}
		Application.LoadLevel( "Game" );
	}

	public void SoundPlay(string s) 
	{
		GameObject.Find(s).GetComponent<AudioSource>().Play();
	}

	public void ButtonMainMenu()
	{
		Time.timeScale = 1f;
		Application.LoadLevel("Menu");
	}
	
	public void ButtonPause(bool pauseOn)
	{
		if (pauseOn)
		{
			Time.timeScale = 0f;
			popupPause.SetActive(true);
		}
		else
		{
			Time.timeScale = 1f;
			popupPause.SetActive(false);
		}
	}
	
	
	public void Win()
	{
		Time.timeScale = 0f;
		int starsPoint = 0;
		// The level's points are added to the saved "scores" key before the popup is shown.
		PlayerPrefs.SetInt("scores", PlayerPrefs.GetInt("scores") + ScoresOnCurrentLevel);
		popupWin.SetActive(true);
		// Example: 250 points gives 2 stars, 300 or more gives 3, and anything below 200 still
		// gives 1.
		if (ScoresOnCurrentLevel >= 300) {
			starsPoint = 3;
		} else if (ScoresOnCurrentLevel >= 200) {
			starsPoint = 2;
		} else {
			starsPoint = 1;
		}
		for(int i=0; i < starsPoint; i++) {
			starsEnabled[i].SetActive(true);
			starsDisabled[i].SetActive(false);
		}
		// Both loops assume each star array has three entries: the first starsPoint show filled
		// stars and the rest show empty ones.
		for(int i=starsPoint; i < 3; i++) {
			starsEnabled[i].SetActive(false);
			starsDisabled[i].SetActive(true);
		}

		// Only a better result is written, so replaying for fewer stars keeps the level's best.
		if(PlayerPrefs.GetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString()) < starsPoint) {
			PlayerPrefs.SetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString(), starsPoint);
		}
	}
	
	public void Lose()
	{
		Time.timeScale = 0f;
		popupLose.SetActive(true);
	}
	
	void Awake ()
	{
		ScoresOnCurrentLevel = 0;
	}
}
