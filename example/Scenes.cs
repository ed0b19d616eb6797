/*
 * Builds each scene's objects in code when Host loads it. Register hands Host a builder for
 * Loading, Menu and Game, and each builder creates GameObjects, adds components and fills their
 * fields the way a saved scene would. Small helpers make positioned or hidden child objects,
 * single-component objects, index-built arrays, sliders and trigger colliders, while Set writes
 * private fields by reflection. Objects from Host.Prefab serve as templates: the stations one is
 * copied with Object.Instantiate and also handed to respawn.
 */
using System.Collections.Generic;
using System.Reflection;
using Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes that Unity would load, made in code and registered by name: "Loading", "Menu" and
/// "Game". Sprites, clips and models are blank placeholders.
/// </summary>
public static class Scenes {

	public static void Register() {
		// This must run before the first LoadScene, because LoadScene accepts only names Host
		// already has; an unregistered name is logged and the current scene stays.
		Host.Scene("Loading", Loading);
		Host.Scene("Menu", Menu);
		Host.Scene("Game", Game);
	}

	/// <summary>
	/// The parameters go x, z, then y, so Obj("wp", route, 4, 710) sits at x 4, z 710 and height 0;
	/// most callers give only ground positions.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float z = 0, float y = 0) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Hidden(string name, GameObject parent = null) {
		GameObject g = Obj(name, parent);
		// Everything later made under this object is inactive in the hierarchy too, so Program's
		// click and texts skip it until it is activated.
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// Each call makes a new object named name that holds just this one component.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component {
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Fills the array in index order, so make(i) can name or place item i from its index.
	/// </summary>
	static T[] Many<T>(int count, System.Func<int, T> make) {
		T[] items = new T[count];
		for (int i = 0; i < count; i++) items[i] = make(i);
		return items;
	}

	static Slider NewSlider(string name, GameObject parent, float min, float max) {
		Slider s = Add<Slider>(name, parent);
		s.minValue = min;
		s.maxValue = max;
		// The value starts at the minimum, so the acceleration sliders start at -2.5 and the
		// fourth upgrade slider starts at 1.
		s.value = min;
		return s;
	}

	static Collider Trigger(GameObject g, float radius) {
		Collider c = g.AddComponent<Collider>();
		c.isTrigger = true;
		c.radius = radius;
		return c;
	}

	static Sprite Art(string name) { return new Sprite { name = name }; }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	// What the inspector sets in private [SerializeField] fields.
	static void Set(object target, string field, object value) {
		// A name the runtime type doesn't declare, including a private field of a base class,
		// makes GetField return null, so SetValue throws while the scene is being built.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	static void Loading() {
		Add<tgFakeLoading>("Loading").fakeLoadingTime = 1;
		Add<Image>("LoadingBar").gameObject.AddComponent<tgBar>();
	}

	static GameObject NewLevelButton(string name, GameObject parent, int level, int cost) {
		GameObject g = Obj(name, parent);
		g.AddComponent<Image>();
		g.AddComponent<Button>();
		LevelButton b = g.AddComponent<LevelButton>();
		b.levelNumber = level;
		b.cost = cost;
		b.textLevelNumber = Add<Text>("Number", g);
		b.textLevelNumber.text = level.ToString();
		b.spriteButtonOpened = Art("LevelOpened");
		b.spriteButtonLocked = Art("LevelLocked");
		b.locker = Add<Image>("Locker", g);
		b.needInfo = Obj("NeedInfo", g);
		b.buyLevel = Obj("BuyLevel", g);
		b.starsBack = Obj("StarsBack", g);
		b.starsOpened = Many(3, i => Obj("StarOpened" + i, g));
		b.starsLocked = Many(3, i => Obj("StarLocked" + i, g));
		b.needInfoFlags = new bool[] { false, false, false, true, true, true };
		b.buyLevelFlags = new bool[] { false, true, true, true, true, true };
		return g;
	}

	/// <summary>
	/// Engine, brakes and maxSpeed each get five levels, with costs doubling from 100 to 1600.
	/// Carriages start at level 1 of 3, with costs of 500, 1000 and 2000, while the other three
	/// stay at level 0.
	/// </summary>
	static TrainParams NewTrain(string name, int price, bool owned) {
		TrainParams t = new TrainParams { name = name, price = price, sprite = Art(name), isOwned = owned };
		// TrainParameter is a class, so p is the same object that t holds and the settings land in
		// t.
		foreach (TrainParameter p in new TrainParameter[] { t.engine, t.brakes, t.maxSpeed }) {
			p.maxLevel = 5;
			p.upgradeCost = new int[] { 100, 200, 400, 800, 1600 };
		}
		t.carriages.currentLevel = 1;
		t.carriages.maxLevel = 3;
		t.carriages.upgradeCost = new int[] { 500, 1000, 2000 };
		return t;
	}

	static void Menu() {
		GameObject canvas = Obj("Canvas");
		Camera cam = Add<Camera>("Main Camera");
		MenuManager mm = Add<MenuManager>("MenuManager");
		mm.cameraMain = cam;
		mm.cameraAudioListener = cam.gameObject.AddComponent<AudioListener>();
		mm.soundEffects = Add<AudioSource>("SoundEffects");
		mm.music = Add<AudioSource>("Music");
		mm.popupMainMenu = Obj("PopupMainMenu", canvas);
		mm.popupLevels = Hidden("PopupLevels", canvas);
		mm.popupOptions = Hidden("PopupOptions", canvas);
		mm.textLoading = Hidden("TextLoading", canvas);
		mm.textLoadingLevel = Hidden("TextLoadingLevel", canvas);
		mm.iapMessage = Hidden("IapMessage", canvas);
		mm.iapMessageGold = Hidden("IapMessageGold", canvas);
		mm.textScores = Add<Text>("TextScores", mm.popupMainMenu);
		mm.textCrystals = Add<Text>("TextCrystals", mm.popupMainMenu);
		mm.panelLevels = Obj("PanelLevels", mm.popupLevels);
		// The grid layout and the swipe both sit on the one panelLevels object, and the level
		// button is built as its child.
		mm.panelLevel = mm.panelLevels.AddComponent<GridLayoutGroup>();
		mm.panelLevelSwipe = mm.panelLevels.AddComponent<SwipePanelLevel>();
		mm.levelButton = NewLevelButton("btnLevel1", mm.panelLevels, 1, 1000);
		mm.controlTypeImage = Many(2, i => Add<Image>("ControlType" + i, mm.popupOptions));
		mm.imageSoundButton = Add<Image>("BtnSound", mm.popupOptions);
		mm.soundEnabled = Art("SoundOn");
		mm.soundDisabled = Art("SoundOff");
		mm.soundSlider = NewSlider("SoundSlider", mm.popupOptions, 0, 1);

		// Each counter kind gets its own text, named for instance "CounterMoney" and "CounterXp".
		foreach (CounterType type in new CounterType[] { CounterType.Money, CounterType.Crystals, CounterType.Xp }) {
			Add<Text>("Counter" + type, mm.popupMainMenu).gameObject.AddComponent<CounterUpdater>().counterType = type;
		}
		DailyReward daily = Add<DailyReward>("DailyReward", mm.popupMainMenu);
		daily.dayImages = Many(7, i => Add<Image>("Day" + i, daily.gameObject));
		foreach (Image day in daily.dayImages) day.sprite = Art(day.name);
		daily.todayImage = Add<Image>("Today", daily.gameObject);
		Obj("PanelTop", canvas);
		// Built without Obj so that it gets a RectTransform. It sits 100 below the canvas centre,
		// and its sizeDelta makes it 200 shorter than its anchors span.
		GameObject panelMain = new GameObject("PanelMain", typeof(RectTransform));
		panelMain.transform.SetParent(canvas.transform);
		panelMain.transform.localPosition = new Vector3(0, -100, 0);
		panelMain.GetComponent<RectTransform>().sizeDelta = new Vector2(0, -200);
		Add<MainMenuView>("MainMenuView").showTopPanel = false;
		Add<Text>("Hint", mm.popupMainMenu).gameObject.AddComponent<TextHider>().GetComponent<Text>().text = "Choose a level";
		GameObject stand = Obj("TrainsStand");
		GameObject positions = Obj("TrainsPosGroup", stand);
		// Three train positions along x, at 0, 10 and 20.
		for (int i = 0; i < 3; i++) Obj("TrainPos" + i, positions, i * 10);
		stand.AddComponent<FirstTrain>();

		GameObject garage = Obj("Garage", mm.popupMainMenu);
		ShopManager shop = garage.AddComponent<ShopManager>();
		Set(shop, "segmentDisabled", Art("SegmentDisabled"));
		Set(shop, "segmentOn", Art("SegmentOn"));
		Set(shop, "segmentOff", Art("SegmentOff"));
		foreach (string part in new string[] { "engine", "brake", "speed", "carriage" }) {
			// "engine" becomes "Engine", which gives objects such as EngineCells and the fields
			// engineCellsParent, upgradeEngineButton and engineCostText.
			string Part = char.ToUpper(part[0]) + part.Substring(1);
			GameObject cells = Obj(Part + "Cells", garage);
			for (int i = 0; i < 5; i++) Add<Image>("Cell" + i, cells);
			Set(shop, part + "CellsParent", cells.transform);
			Set(shop, "upgrade" + Part + "Button", Obj("Upgrade" + Part, garage));
			Set(shop, part + "CostText", Add<Text>(Part + "Cost", garage));
		}
		Set(shop, "trainNameText", Add<Text>("TrainName", garage));
		Set(shop, "trainInfo", Add<Text>("TrainInfo", garage));
		Set(shop, "trainPriceText", Add<Text>("TrainPrice", garage));
		Set(shop, "trainImage", Add<Image>("TrainImage", garage));
		Set(shop, "buyTrainButton", Obj("BuyTrain", garage));
		GameObject carriagesMenu = Obj("Carriages", garage);
		GameObject[] carriages = Many(3, i => Obj("Carriage" + i, carriagesMenu));
		Set(shop, "carriagesMenu", carriagesMenu);
		Set(shop, "carriages", carriages);
		// Each carriage i holds its own buy button, cost text and info text, so index i is the
		// same across these three arrays and carriages.
		Set(shop, "buyCapacityButtons", Many(3, i => Obj("BuyCapacity" + i, carriages[i])));
		Set(shop, "costCapacityText", Many(3, i => Add<Text>("CapacityCost" + i, carriages[i])));
		Set(shop, "infoCapacityText", Many(3, i => Add<Text>("CapacityInfo" + i, carriages[i])));
		Set(shop, "nextTrainButton", Obj("NextTrain", garage));
		Set(shop, "prevTrainButton", Obj("PrevTrain", garage));
		Set(shop, "rewardedLevel", NewLevelButton("RewardedLevel", garage, 2, -1).GetComponent<LevelButton>());
		// The first train is free and owned; the other two cost 3000 and 8000 and start unowned.
		Set(shop, "trains", new TrainParams[] { NewTrain("Standart Train", 0, true), NewTrain("Sky Train", 3000, false), NewTrain("Modern Train", 8000, false) });

		GameObject popup = Hidden("TrainSelectPopup", canvas);
		TrainSelect select = popup.AddComponent<TrainSelect>();
		select.Score = Add<Text>("SelectScore", popup);
		select.trains = Many(4, i => Hidden("TrainModel" + i, popup));
		select.panels = new GameObject[0];
		select.title = new GameObject[0];
		select.TrainNameText = Add<Text>("SelectTrainName", popup);
		select.TrainCost = Add<Text>("SelectTrainCost", popup);
		select.buttonNext = Obj("SelectNext", popup);
		select.buttonPrev = Obj("SelectPrev", popup);
		select.Play = Obj("SelectPlay", popup);
		select.Buy = Obj("SelectBuy", popup);
		// The fourth slider runs from 1 to 5 and starts at 1, like carriages, which NewTrain
		// starts at level 1; the other three run from 0 to 5.
		select.sliders = Many(4, i => NewSlider("Upgrade" + i, popup, i == 3 ? 1 : 0, 5));
		select.money = Many(4, i => Add<Text>("UpgradeCost" + i, popup));
		select.buybutton = Many(4, i => Obj("BuyUpgrade" + i, popup));
		select.Tartgetparent = Obj("Wagons", popup).transform;
		select.TrainsList = new List<TrainList>();
		// The wagon row is a template object handed to TrainSelect as TVagonPrefab, with its
		// count, cost and buy parts as children.
		GameObject row = Host.Prefab("WagonRow");
		TrainList wagon = row.AddComponent<TrainList>();
		wagon.Col = Add<Text>("Col", row);
		wagon.Cost = Add<Text>("Cost", row);
		wagon.Buybtn = Obj("Buy", row);
		select.TVagonPrefab = row;
	}

	/// <summary>
	/// Each model gets an "End" child with enddistance, placed at endZ along the car. A car made
	/// with zero models, such as a link, gets no End.
	/// </summary>
	static trainCar NewCar(string name, Train train, int indexer, int models, float endZ) {
		GameObject g = Obj(name);
		trainCar car = g.AddComponent<trainCar>();
		car.trainScr = train;
		car.indexer = indexer;
		car.TrainObj = Obj(name + "Body", g);
		car.trains = Many(models, i => Obj(name + "Model" + i, g));
		foreach (GameObject model in car.trains) Obj("End", model, 0, endZ).AddComponent<enddistance>();
		return car;
	}

	static GameObject Activator(GameObject station, string name, float z, bool deactivator, bool next) {
		GameObject g = Obj(name, station, 0, z);
		Trigger(g, 2);
		StationActivator2 a = g.AddComponent<StationActivator2>();
		Set(a, "station", station.GetComponent<Station>());
		Set(a, "deactivator", deactivator);
		Set(a, "nextStationActivator", next);
		return g;
	}

	static void Game() {
		GameObject canvas = Obj("Canvas");
		Camera cam = Add<Camera>("Main Camera");
		AudioListener listener = cam.gameObject.AddComponent<AudioListener>();

		// The route: out along x = 0, a turn, back along x = 8 and round to the start. The engine
		// never heads for the last point.
		GameObject route = Obj("Route");
		List<Transform> path = new List<Transform>();
		// The route is 71 points out at x 0 from z 0 to 700, a turn point at x 4 and z 710, then
		// 71 points back at x 8, then x 4 at z -10 and a closing point at the origin: 145 in all.
		for (int z = 0; z <= 700; z += 10) path.Add(Obj("wp", route, 0, z).transform);
		path.Add(Obj("wp", route, 4, 710).transform);
		for (int z = 700; z >= 0; z -= 10) path.Add(Obj("wp", route, 8, z).transform);
		path.Add(Obj("wp", route, 4, -10).transform);
		path.Add(Obj("wp", route, 0, 0).transform);
		// The modulo makes index 143 face index 0 rather than the last point, and index 144 is
		// never turned.
		for (int i = 0; i < path.Count - 1; i++) path[i].LookAt(path[(i + 1) % (path.Count - 1)]);

		Train train = Add<Train>("Train");
		train.gameObject.AddComponent<AudioSource>();
		train.path = path.ToArray();
		// The train starts full, with its current capacity equal to its capacity of 20.
		train.Capacity = 20;
		train.CurrCapacity = 20;

		// The engine has three models, each with its End 3 ahead, while the following cars have
		// theirs 3 behind.
		trainCar engine = NewCar("Engine", train, 0, 3, 3);
		engine.engine = true;
		engine.MainEngine = true;
		engine.target = engine.gameObject;
		engine.audiobrakes = Add<AudioSource>("BrakeSound", engine.gameObject);
		engine.audiost = Add<AudioSource>("StartSound", engine.gameObject);
		train.trainCar = engine;
		GameObject head = Obj("PLAYER", engine.gameObject);
		head.tag = "BusHead";
		head.AddComponent<Collider>().radius = 1;
		for (int i = 0; i < 2; i++) {
			// Two doors on the left side at z 0 and 2, each with a spawn point further out at x -3
			// beside it.
			Obj("Door" + i, engine.gameObject, -1.5f, i * 2).AddComponent<Animation>().gameObject.tag = "Door";
			Obj("Spawn" + i, engine.gameObject, -3, i * 2).tag = "spawn";
		}
		// With the x, z, y order, CabinView sits 2 up in the engine, and OutsideView sits at x 6,
		// z 8 and height 4.
		Transform[] views = { Obj("CabinView", engine.gameObject, 0, 0, 2).transform, Obj("OutsideView", engine.gameObject, 6, 8, 4).transform };

		GameObject[] cars = new GameObject[5];
		GameObject[] links = new GameObject[5];
		cars[0] = engine.gameObject;
		GameObject previous = engine.gameObject;
		// The chain alternates Link0, Car1, Link1 and so on up to Car4 and Link4. Each target is
		// the object just built, so Link0 follows the engine and Car1 follows Link0. A car's
		// indexer is i and a link's is i + 1.
		for (int i = 0; i < 5; i++) {
			if (i > 0) {
				trainCar car = NewCar("Car" + i, train, i, 3, -3);
				car.target = previous;
				cars[i] = previous = car.gameObject;
			}
			trainCar link = NewCar("Link" + i, train, i + 1, 0, 0);
			link.IsBonusTrain = true;
			link.target = previous;
			links[i] = previous = link.gameObject;
		}
		engine.bonustranform = links[0];
		// Only the engine stays active; the other cars and every link start inactive, and
		// InitScript holds both arrays.
		for (int i = 0; i < 5; i++) {
			if (i > 0) cars[i].SetActive(false);
			links[i].SetActive(false);
		}

		GameObject world = Host.Prefab("World");
		GameObject way = Obj("way1", world), wayR = Obj("wayR1", world);
		for (int i = 0; i < 7; i++) {
			// Two lanes of seven points, at x 30 and x 40, running from z 0 to 120.
			Obj("p" + i, way, 30, i * 20);
			Obj("p" + i, wayR, 40, i * 20);
		}
		// The four triggers at x -15 flank the two stations, 10 before and 10 after z 150 and z
		// 320.
		foreach (float z in new float[] { 140, 160, 310, 330 }) {
			GameObject point = Obj("botout", world, -15, z);
			point.tag = "botout";
			Trigger(point, 1);
		}
		InitScript init = Add<InitScript>("InitScript");
		init.World = new GameObject[] { world };
		init.Trains = cars;
		init.BonusTrain = links;

		GameObject people = Host.Prefab("peoples");
		people.AddComponent<NavMeshAgent>();
		people.AddComponent<Animator>();
		people.AddComponent<Collider>();
		people.AddComponent<botout>();
		Host.Resource("peoples", people);

		GameObject carBot = Host.Prefab("Car");
		carBot.AddComponent<CarBot>();
		Set(Add<TrafficManager>("TrafficManager"), "prefabs", new GameObject[] { carBot });

		GameObject stations = Host.Prefab("Stations");
		stations.tag = "Stations";
		// Activator positions are local to each station: for the one at z 150 they land at z 50,
		// 145, 175 and 210. Only NextStation is marked next, and only Leave is a deactivator.
		foreach (float z in new float[] { 150, 320 }) {
			GameObject station = Obj("Station" + z, stations, 0, z);
			station.AddComponent<Station>();
			GameObject waiting = Obj("People", station, -6);
			for (int i = 0; i < 3; i++) Obj("Person" + i, waiting, 0, i * 2);
			Obj("campos", station, -10, 0, 3).tag = "camst";
			Activator(station, "NextStation", -100, false, true);
			Activator(station, "Arrival", -5, false, false);
			Activator(station, "PastStop", 25, false, false);
			Activator(station, "Leave", 60, true, false);
		}
		// The copy goes into the scene, while the template itself stays as respawn's prefab.
		Object.Instantiate(stations);
		// A trigger of radius 2 at z 400, past both stations.
		respawn again = Obj("Respawn", null, 0, 400).AddComponent<respawn>();
		Trigger(again.gameObject, 2);
		again.prefab = stations;

		GameObject screen = Obj("GameScreen", canvas);
		GameObject cabin = Obj("Cabin", screen);
		GameObject cabinOut = Obj("CabinOut", screen);
		GameObject texts = Obj("Texts", screen);

		cupofspeed limit = Obj("SpeedZone", null, 4, 450).AddComponent<cupofspeed>();
		Trigger(limit.gameObject, 4);
		// The entries match limitimage by index, and 300 with NoLimit matches Train's default
		// speedmax of 300.
		limit.speedmax = new float[] { 300, 40, 60 };
		limit.limitimage = new Sprite[] { Art("NoLimit"), Art("Limit40"), Art("Limit60") };
		limit.time = 10;
		limit.engine = Add<Image>("SpeedSign", screen);
		limit.engine.enabled = false;

		Control c = Add<Control>("Control");
		c.gameObject.AddComponent<AudioSource>();
		c.sound_door = Clip("door");
		c.Butt = Clip("button");
		c.ad = Clip("announcement");
		c.ad1 = Clip("announcement1");
		c.Toot = Clip("horn");
		c.doorclose = Clip("doorclose");
		c.music = Add<AudioSource>("Music");
		c.snd1 = Add<AudioSource>("Sounds");
		c.screenFader = Add<ScreenFader>("ScreenFader");
		c.Cabin = cabin;
		c.cabinOut = cabinOut;
		c.cam = cam;
		c.center = engine.gameObject;
		c.dist = Obj("Dist");
		c.trainCar = engine;
		c.Speed = Add<Text>("Speed", texts);
		c.Capacity = Add<Text>("Capacity", texts);
		c.scoreText = Add<Text>("Score", screen);
		c.scoreTextpenalty = Add<Text>("Penalty", screen);
		c.scoreTextadd = Add<Text>("ScoreChange", screen);
		c.CapacityChange = Add<Text>("CapacityChange", screen);
		c.SemaforAtt = Add<Text>("SemaforAtt", screen);
		c.SpeedLimit = Add<Text>("SpeedLimit", screen);
		c.openDoor = Add<Image>("BtnDoor", cabin);
		c.sprite_open = Art("DoorOpen");
		c.sprite_close = Art("DoorClose");
		c.opedDoorsInCabin = Obj("OpenDoors", cabin);
		c.closeDoorsInCabin = Hidden("CloseDoors", cabin);
		c.btnDoorsOutCabin = Obj("BtnDoorsOut", cabinOut);
		// The cabin and outside views each get their own pair of sliders, with the same ranges:
		// acceleration runs from -2.5 to 2.5, and the brake from 0 to 2.5.
		c.AccelerationSlider = NewSlider("Acceleration", cabin, -2.5f, 2.5f);
		c.BreackSlider = NewSlider("Brake", cabin, 0, 2.5f);
		c.AccelerationSliderOUT = NewSlider("AccelerationOut", cabinOut, -2.5f, 2.5f);
		c.BreackSliderOUT = NewSlider("BrakeOut", cabinOut, 0, 2.5f);
		c.cabinImage = Add<Image>("CabinImage", cabin);
		c.cabinSprite = Many(3, i => Art("Cabin" + i));
		c.remainingDistanceText = new GameObject[] { Add<Text>("RemainingDistance", cabin).gameObject, Add<Text>("RemainingDistanceOut", cabinOut).gameObject };
		c.GameScreen = screen;
		c.PauseScreen = Hidden("PauseScreen", canvas);
		c.MoneyEarnScreen = Hidden("MoneyEarnScreen", canvas);
		// Both private fields are filled by reflection: the two views built on the engine and the
		// camera button.
		Set(c, "camPositions", views);
		Set(c, "camButton", Obj("BtnCamera", screen));
		GameObject scoreAdd = Host.Prefab("ScoreAdd");
		scoreAdd.AddComponent<Text>();
		scoreAdd.AddComponent<Destroyer>().life = 1;
		c.scoreAddPrefab = scoreAdd;
		c.scoreAddParent = Obj("ScoreAdds", screen).transform;

		GameManager gm = Add<GameManager>("GameManager");
		gm.popupPause = Hidden("PopupPause", canvas);
		gm.popupPause.AddComponent<ShowAdsEverySecondOnEnable>();
		gm.popupWin = Hidden("PopupWin", canvas);
		gm.popupLose = Hidden("PopupLose", canvas);
		gm.popupShop = Hidden("PopupShop", canvas);
		gm.starsEnabled = Many(3, i => Obj("StarOn" + i, gm.popupWin));
		gm.starsDisabled = Many(3, i => Obj("StarOff" + i, gm.popupWin));
		gm.textScores = Add<Text>("WinScores", gm.popupWin);
		gm.cameraMain = cam;
		gm.cameraAudioListener = listener;
		gm.soundEffects = Add<AudioSource>("ClickSound");
		// GameManager and Control share one music source.
		gm.music = c.music;
		foreach (CounterType type in new CounterType[] { CounterType.Money, CounterType.Crystals, CounterType.Xp }) {
			Add<Text>("Counter" + type, screen).gameObject.AddComponent<CounterUpdater>().counterType = type;
		}

		GameObject shadow = Obj("TextsShadow", screen);
		Add<Text>("SpeedShadow", shadow);
		Add<Text>("CapacityShadow", shadow);
		shadow.AddComponent<TextDuplicator>().from = texts;
		Add<WorldInit>("WorldInit").prefabs = new GameObject[] { Host.Prefab("Lights"), null };
		Add<initiate>("Initiate").prefab = Host.Prefab("Sky");
		Set(Add<TestActivator>("TestActivator"), "testGameObjects", new GameObject[] { Obj("TestPanel", canvas) });
	}
}
