using UnityEngine;

public class InitScript : MonoBehaviour {
	
	private static InitScript _instance;
	public static InitScript Instance{
		get{

			// Looked up once on first use, then cached.
			if(_instance==null){
				_instance=FindObjectOfType<InitScript>();
			}
			return _instance;
		}
	}

	public GameObject[] World;
	public GameObject[] Trains;
	public GameObject[] BonusTrain;

	private int line;
	private int level;

	private int train;

	public Transform[] endTrain;
//[a] номер линии,[b] номер обычного или бонусного уровня
	public int[,] LinesLevelsStarts;

	void Awake(){
		// One slot more than Trains. Replaces any array set in the inspector.
		endTrain=new Transform[Trains.Length+1];
		foreach(GameObject x in World){ 
			Instantiate(x);

		}
	}

/**
	 *
	 *Init Train (speed and train links) from Menu
	 **/	
	public void InitNextTrain(int i){

		Trains[i].SetActive(true);
		// Only trains 1-3 add capacity: 10 plus 3 per upgrade of index i-1. Two upgrades give +16.
		if(i>0 && i<4) Train.Instance.Capacity+=10+3*PlayerPrefs.GetInt("Train"+Global.TrainSelect+"capacity"+(i-1),0);

	}

	/**
	 *
	 *Init Train (speed and train links) from Menu
	 **/	
	public void InitNextBonusTrain(int i){

		BonusTrain[i].SetActive(true);
	}

}
