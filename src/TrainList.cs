/*
 * Upgrades one wagon slot per click up to level 5, spending the score cached in TrainSelect and
 * saving the level under a key joining index and selected train.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainList : MonoBehaviour {
	public Text Col;
	public Text Cost;
	public float cost;
	
	public int lvl;
	public int index;
	
	public GameObject Buybtn;
	
	public void Load (){
		
	}
	
	public void OnClick(){
		if(PlayerPrefs.GetInt("Score",0) >= cost)
		{
			lvl++;
			TrainSelect.Instance.scoreadd -= (int)cost;
			
			// Price grows linearly: at level 2 it is 250 * 3 = 750, and the count label becomes 5
			// + 3 * 2 = 11.
			cost = 250 * (1 + lvl);
			TrainSelect.Instance.Score.text = TrainSelect.Instance.scoreadd.ToString();
			PlayerPrefs.SetInt("Score", TrainSelect.Instance.scoreadd);
			
			PlayerPrefs.SetInt("Trainlist" + index + Global.TrainSelect, lvl);
			
			Col.text = (5 + 3 * lvl).ToString();
			Cost.text = cost.ToString();
			
			if(lvl >= 5){
				Buybtn.SetActive(false);
			}
		}
	}
}
