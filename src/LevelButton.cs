/*
 * Drives one button on the level-select screen. On Start it shows the level as open or locked from
 * a saved unlock flag. Pressing it stores the level number and loads the game scene. Buying spends
 * SavingsManager money to unlock the level for good. SetStars is a separate display path that
 * shows either a locked look with optional info or buy badges, or an open look with n filled
 * stars.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {
	public int levelNumber;
	public Text textLevelNumber;
	public Sprite spriteButtonOpened;
	public Sprite spriteButtonLocked;
	public Image locker;
	public GameObject needInfo;
	public GameObject buyLevel;
	public GameObject starsBack;
	public GameObject[] starsOpened;
	public GameObject[] starsLocked;
	public bool[] needInfoFlags;
	public bool[] buyLevelFlags;
	public int cost;

	// Use this for initialization
	void Start () {
		// Level 1 is always open. Other levels need a non-zero "Location<n>" key, which defaults
		// to 0 (locked).
		if (levelNumber == 1) {
			SetLocked(false); 
		} else {
			SetLocked( PlayerPrefs.GetInt("Location" + levelNumber,0) == 0 );
		}
	}
	
	public void LoadLevel()
	{
		Time.timeScale = 1f;
		// TrafficManager reads levelCurrent after the load to choose this level's waypoint paths.
		PlayerPrefs.SetInt("levelCurrent", levelNumber);
		Debug.Log("<color=yellow><b><i>Уровень " + levelNumber.ToString() + " загружен</i></b></color>");
		SceneManager.LoadScene("Game");
	}

	public void SetStars(int n) {
		// -1 means locked. The flag arrays are indexed by levelNumber-1, so they need at least
		// levelNumber entries.
		if (n == -1) {
			starsBack.SetActive(false);
			needInfo.SetActive(false);
			buyLevel.SetActive(false);
			if (needInfoFlags[levelNumber-1]) {
				needInfo.SetActive(true);
			}
			if (buyLevelFlags[levelNumber-1]) {
				buyLevel.SetActive(true);
			}
			GetComponent<Image>().sprite = spriteButtonLocked;
			for(int i=0; i < 3; i++) {
				starsOpened[i].SetActive(false);
				starsLocked[i].SetActive(false);
			}
			GetComponent<Button>().enabled = false;
			textLevelNumber.text = string.Empty;
		} else { 
			locker.GetComponent<Image>().enabled = false;
			needInfo.SetActive(false);
			buyLevel.SetActive(false);
			GetComponent<Image> ().sprite = spriteButtonOpened;
			// Example: n = 2 hides locked stars 0 and 1, shows opened stars 0 and 1, and hides
			// opened star 2, while locked star 2 is left as it was.
			for (int i = 0; i <= n-1; i++) {
				starsLocked[i].SetActive(false);
			}
			for(int i=0; i < n; i++) {
				starsOpened[i].SetActive(true);
			}
			for(int i=n; i < 3; i++) {
				starsOpened[i].SetActive(false);
			}
			textLevelNumber.text = levelNumber.ToString();
		}
	}

	public void SetLocked(bool locked) {
		if (locked) {
			starsBack.SetActive(false);
			needInfo.SetActive(false);
			buyLevel.SetActive(true);
			GetComponent<Image>().sprite = spriteButtonLocked;
			GetComponent<Button>().enabled = false;
			locker.gameObject.SetActive( true );
			textLevelNumber.text = string.Empty;
		} else {
			starsBack.SetActive(false);
			needInfo.SetActive(false);
			buyLevel.SetActive(false);
			GetComponent<Image>().sprite = spriteButtonOpened;
			GetComponent<Button>().enabled = true;
			locker.gameObject.SetActive( false );
		}
	}

	public void btnBuy() {
		// A cost of -1 marks a level that cannot be bought.
		if (this.cost == -1) {
			return;
		}
		// Nothing happens when money is short. On success the unlock flag is saved, so Start shows
		// the level as open next time.
		if(SavingsManager.Scores >= this.cost) {
			SavingsManager.Scores -= this.cost;
			this.SetLocked(false);
			PlayerPrefs.SetInt("Location" + levelNumber, 1);
		}
	}
}
