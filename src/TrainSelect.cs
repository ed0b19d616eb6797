using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TrainSelect : MonoBehaviour {//скрипт Меню 
	
	public static int  adsCounter = 0;

	public Text Score;	//поинты
	public GameObject[] trains;
	public GameObject[] panels;
	public GameObject[] title;
	public Text TrainNameText;	//текст названия корабля
	public Text TrainCost;
	public GameObject buttonNext;	//кнопки переключения кораблей
	public GameObject buttonPrev;
	public GameObject Play;		//кнопки играть и купить
	public GameObject Buy;
//массив информации о том куплен ли тот или иной корабль
	public int[] trainmass;	
// ползунки(слайдеры) UI
	public Slider[] sliders;
//массив текста UI(стоимость каждой характеристики)
	public Text[] money;
//та же самая цена
	public float[] cost;	
// кнопки покупки характеристик(на начальных уровнях - да, на конечных - нет)
	public GameObject[] buybutton;	
//кэш внутриигровой валюты 
	public int scoreadd = 1000000;
	public int shipspent = 0;

	public Slider Health;
	public Slider Speed;
	public Slider CountGun;
	public Slider Agility;
	
	[Header("Магазин вагонов")]
	public Transform Tartgetparent;
	public List<TrainList> TrainsList;
	public GameObject TVagonPrefab;
	
	private static TrainSelect _instance = null;
	public static TrainSelect Instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType<TrainSelect>();
			}
			return _instance;
		}
	}
	
	private int[] trainCosts;
	private string[] trainNames;
	
	public bool IsAmazon;
	
	private int indexTrain;
	
	public void Start () {
		if(!PlayerPrefs.HasKey("Score")){
			PlayerPrefs.SetInt("Score",0);
		}
		
		trainCosts = new int[] {0, 3000, 8000, 17000, 20000};
		trainNames = new string[] {"Standart Train", "Sky Train", "Modern Train", "Miracle Train"};
		cost = new float[money.Length];
		
		trainmass = new int[trains.Length];

		// The shown train is reset to 0 on every start.
		PlayerPrefs.SetInt("Train", 0);//сохраняется в кеше о том, в каком корабле сейчас находишься
		
		scoreadd = PlayerPrefs.GetInt("Score",0);
		Score.text = scoreadd.ToString();
		
		for (int i = 0; i < sliders.Length; i++)
		{	//вызывается проверка слайдеров на value
			sliders[i].onValueChanged.AddListener( (float a) => 
				{ValueChangeCheck();}
			);
		}

		indexTrain = Global.TrainSelect;
		trains[indexTrain].SetActive(true);

		TrainCost.text = trainCosts[indexTrain].ToString();// отображение текста стоимости и имени корабля
		TrainNameText.text = trainNames[indexTrain];
		
		buttonNext.SetActive(true);
		buttonPrev.SetActive(true);
		if(indexTrain == 0) buttonPrev.SetActive(false);//первый корабль. Если мы на первом корабле, то нельзя перейти на предыдущий
		if(indexTrain == trains.Length - 1) buttonNext.SetActive(false);//если мы на последнем корабле - нельзя перейти дальше

		play();//таа функция отслеживающая что уже куплено. Если куплено, то мы видим кнопку играть
		mag();//функция отслеживющаа на сколько можно прокачать то или иное оружие. Если нельзя, то нет кнопки Buy для прокачки
	}
	
	public void Reward(){
		// Adds 500 to the saved score, not to the in-memory one.
		scoreadd = PlayerPrefs.GetInt("Score",0) + 500;
		Score.text = scoreadd.ToString();
		PlayerPrefs.SetInt("Score", scoreadd);
	}
	
	/// <summary>
	/// Loads saved stats for each ship and copies the current slider values onto every train.
	/// </summary>
	public void SaveLocalData (){//После ресета приложения сохраняет о том, что мы в этом корабле и прокачал его до такого то уровня
		for(int i =0; i < Global.ships.Length; i++){
			Global.ships[i].boom = PlayerPrefs.GetFloat("Svalue" + i + 0);
			Global.ships[i].damage = PlayerPrefs.GetFloat("Svalue" + i + 1);
			Global.ships[i].range = PlayerPrefs.GetFloat("Svalue" + i + 2);
			Global.ships[i].bullettime = PlayerPrefs.GetFloat("Svalue" + i + 3);
			
		}
		for(int i =0; i < trainmass.Length; i++){
			Global.train[i].speed = sliders[0].value;
			Global.train[i].engine = sliders[1].value;
			Global.train[i].breakes = sliders[2].value;
			// The vagon count is the slider value plus one, so a slider at 0 means one car.
			Global.train[i].vagoncount = (int)sliders[3].value + 1;
		}
	}
	
	/// <summary>
	/// Train 0 is always owned; others read their "store" flag, which defaults to not owned.
	/// </summary>
	private void LoadData()
	{
		for (int i = 1; i < trainmass.Length; i++)
		{
			trainmass[i] = PlayerPrefs.GetInt("store" + i, 0);
		}
		trainmass[0] = 1;
	}

	public void BuyShip()
	{
		if(PlayerPrefs.GetInt("Score",0) >= trainCosts[indexTrain])
		{
			PlayerPrefs.SetInt("Score",PlayerPrefs.GetInt("Score",0) - trainCosts[indexTrain]);
			scoreadd = PlayerPrefs.GetInt("Score",0);
			Score.text = scoreadd.ToString();
			LANRIDORFlurry.Instance.pSetEventKeyVal("BuyTrain", indexTrain.ToString());
			
			PlayerPrefs.SetInt("store" + Global.TrainSelect, 1);
			play();
			mag();
		}
	}

	/// <summary>
	/// Rebuilds the shop for Global.TrainSelect: buy/play state, saved slider values, wagon rows,
	/// then pushes stats to Global.
	/// </summary>
	public void play(){
	LoadData();
		for (int i = 0; i < trains.Length; i++){
			if (trainmass [i] == 1){//проверка купил ли мы корабль, если да, то мы можем его прокачать 
				if (i == Global.TrainSelect){
				Buy.SetActive(false);
					Play.SetActive(true);
				}
			}
		}
		//Если этот корабль не купли, то прокачку делать нельзя
		for (int i = 0; i < trainmass.Length; i++){//Если не куплено
			if (trainmass [i] == 0){
				if (i == Global.TrainSelect){
					for(int j = 0; j < sliders.Length;j++){
						sliders[j].interactable = false;
					}
					Buy.SetActive(true);
					Play.SetActive(false);
				}
		
			}
		}

		for(int i = 0; i < sliders.Length; i++)	sliders[i].value = PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + i);
		
		
		//Отображение Магазина вагонов
		if(TrainsList.Count > 0)
		{
			// Old rows are destroyed before rebuilding so repeated calls do not pile up
			// duplicates.
			for (int i = 0; i < TrainsList.Count; i++)	Destroy(TrainsList[i].gameObject);
		}
		TrainsList = new List<TrainList>();
		// One wagon row is made for each point on the last slider.
		for (int i = 0; i < sliders[sliders.Length-1].value; i++)
		{
			TrainsList.Add(Instantiate(TVagonPrefab).GetComponent<TrainList>());
			TrainsList[i].transform.parent = Tartgetparent;
			TrainsList[i].lvl = PlayerPrefs.GetInt("Trainlist" + i + Global.TrainSelect,0);
			TrainsList[i].index = i;
			TrainsList[i].cost = 250 * (1 + TrainsList[i].lvl);
			TrainsList[i].Cost.text = TrainsList[i].cost.ToString();
			TrainsList[i].Col.text = (5 + 3 * TrainsList[i].lvl).ToString();
			
			if(TrainsList[i].lvl >= 5){
				TrainsList[i].Buybtn.SetActive(false);
			}
			TrainsList[i].gameObject.transform.localScale = new Vector3(1,1,1);
		}


		//Появление кнопки покупки в слайдерах
		if(trainmass[Global.TrainSelect] == 1){
			for(int i = 0; i < sliders.Length; i++)
			{
				if(sliders[i].value < sliders[i].maxValue)
				{
					buybutton[i].SetActive(true);
				}
			}
			
		}
		else{
			for(int i = 0; i < sliders.Length; i++)
			{
				buybutton[i].SetActive(false);
				money[i].text = string.Empty;
			}
		}
		// This must run after the sliders are loaded, because it copies their values.
		SaveLocalData();
	}

	/// <summary>
	/// No bounds check on the index; it relies on buttonNext being hidden on the last train.
	/// </summary>
	public void Next(){	//Переключение кораблей в меню
		indexTrain++;// индекс корабля, который в меню. Был = 0, а мы нажали keybutton next -> = 1 и так далее
		TrainCost.text = trainCosts[indexTrain].ToString();//запрашиваем стоимость и имя корабля относительно того, на каком мы сейчас
		TrainNameText.text = trainNames[indexTrain];
		
		PlayerPrefs.SetInt("Train",indexTrain);//сохранили
		
		buttonPrev.SetActive(true);//так как мы можем перелистывать корабли, кнопка prev всегда появляется, если мы листнули на один вправо
		if(indexTrain == trains.Length - 1)
		{//если поск корабль, то кнопка next не появляется
			buttonNext.SetActive(false);
		}
		
		for(int i = 0; i < trains.Length; i++)	trains[i].SetActive(false);//см Start
		trains[indexTrain].SetActive(true);//см Start
		
		Play.SetActive(false);
		Buy.SetActive(true);
		
		Global.TrainSelect = indexTrain;
		Debug.Log(Global.TrainSelect);
		
		mag();
		play();

		for(int i = 0; i < sliders.Length; i++)	sliders[i].value = PlayerPrefs.GetFloat("Svalue" + indexTrain + i);
	}

	/// <summary>
	/// Saves slider value+1 as the new level; play() then reloads the slider from prefs.
	/// </summary>
	public void buyUP(int i)//покупка улучшения (кнопки на слайдерах) Это и есть прокачка
	{
		int cost = (int)this.cost[i];
			if(PlayerPrefs.GetInt("Score",0) >= cost)
			{
				PlayerPrefs.SetInt("Score",PlayerPrefs.GetInt("Score",0) - cost);
				PlayerPrefs.SetFloat("Svalue"+Global.TrainSelect+i, sliders[i].value + 1);
				scoreadd = PlayerPrefs.GetInt("Score",0);
				Score.text = scoreadd.ToString();
				play();
				mag();
				if(sliders[i].value == sliders[i].maxValue)	buybutton[i].SetActive(false);
				LANRIDORFlurry.Instance.pSetEventKeyVal("BuyUP", i.ToString());	
			}
	}

	public void Prev(){//см Next(). Просто выбирается предыдущий корабль. Остальное то же самое
		indexTrain--;
		TrainCost.text = trainCosts[indexTrain].ToString();
		TrainNameText.text = trainNames[indexTrain];		
		PlayerPrefs.SetInt("Train",indexTrain);
		
		buttonNext.SetActive(true);
		
		if(indexTrain == 0)
		{
			buttonPrev.SetActive(false);
		}
		
		for(int i = 0; i < trains.Length; i++)	trains[i].SetActive(false);
		Debug.Log("indexTrain = " + indexTrain);
		trains[indexTrain].SetActive(true);
		
		Play.SetActive(false);
		Buy.SetActive(true);
		
		Global.TrainSelect = indexTrain;
		Debug.Log(Global.TrainSelect);
		
		if(PlayerPrefs.GetInt("store") >= 0){
			mag();
		}
		
		play();

		for(int i = 0; i < sliders.Length; i++)	sliders[i].value = PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + i);
	}
	
	/// <summary>
	/// Loads each slider's saved level and prices its next upgrade.
	/// </summary>
	private void mag(){
	for(int i = 0; i < sliders.Length; i++)	sliders[i].value = PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + i);//запрашиваем сохраннённое значение улучшения слайдер (не цифрое значение, а кол-во палочек на нём)
		//Высчитывание цены покупки улучшения 
		for(int i = 0; i < money.Length; i++)
		{
			float res = 0;

			int sliderval = (int)PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + i) + 1;
				// The price is round(n^(0.25·n/1.5) × 100) with n = level+1; for example, level 0
				// gives 100.
				res += Mathf.Round(Mathf.Pow(Mathf.Pow(sliderval, 0.25f), sliderval / 1.5f) * 100);//используем математическую формулу для подсчёта стоимости улучшения
			
			cost[i] = res;//возвращаем цену улучшения, используя её в кнопке money
			if(sliders[i].value < sliders[i].maxValue)
			{//если некупленый объект
				buybutton[i].SetActive(true);//то появится кнопка его покупки
				money[i].text = res.ToString();//изменится значение кнопки
			}
			else
			{//если куплен, то ничего нет, так как улучшить корабль больше нельзя
				buybutton[i].SetActive(false);
				money[i].text = string.Empty;
			}
		}
	}

	public void ValueChangeCheck(){
		
	}
	
	public void GetMoney(){
		scoreadd = scoreadd + 1000;
		Score.text = scoreadd.ToString();
		PlayerPrefs.SetInt("Score", scoreadd);//сохраняем добавленное количество
	}


}
