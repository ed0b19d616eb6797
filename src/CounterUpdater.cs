/*
 * Shows one counter (money, crystals or xp) in the attached Text every frame, reading from the
 * GameManager when one exists in the scene and otherwise from the MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterUpdater : MonoBehaviour {

	public CounterType counterType;

	MenuManager mm;
	GameManager gm;
	bool isGame;
	Text text;

	// Use this for initialization
	void Start () {
		mm = FindObjectOfType<MenuManager>();
		gm = FindObjectOfType<GameManager>();
		// The source is fixed once in Start, so a manager that appears later is not picked up.
		if (gm != null) {
			isGame = true;
		}
		text = GetComponent<Text> ();
	
	}
	
	// Update is called once per frame
	void Update () {
		switch (counterType) {
		case CounterType.Money:
			text.text = (isGame ? gm.scores : mm.scores).ToString ();
			break;
		case CounterType.Crystals:
			text.text = (isGame ? gm.crystals : mm.crystals).ToString ();
			break;
		case CounterType.Xp:
			text.text = (isGame ? gm.xp : mm.xp).ToString ();
			break;
		} 
	
	}
}
