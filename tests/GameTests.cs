/*
 * Plays the game scripts frame by frame on the Host engine and checks the train, cars, stations,
 * traffic, passengers, score and level flow. Each test sets any saved values first, starts the
 * game and runs whole Host frames. It then moves sliders by name or calls button handlers
 * directly, and asserts on transforms, UI texts, statics such as Control.Stantion and
 * SavingsManager.Scores, and PlayerPrefs. Drive and StopAtTheFirstStation chain the common opening
 * steps. Host gives each frame a fixed time step, so frame counts stand for fixed spans of game
 * time, and a scene load asked for by a button completes only at the end of a frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play {

	/// <summary>
	/// Ten frames after starting give every script its Start and early updates before the throttle
	/// moves; the tests use -1.5 to creep towards a station and -2.5 to brake.
	/// </summary>
	static Control Drive(float throttle) {
		StartGame();
		Frames(10);
		Slide("Acceleration", throttle);
		return Control.control;
	}

	// Slowly to the first station, and stopped there.
	static Control StopAtTheFirstStation() {
		Control control = Drive(-1.5f);
		Until(() => Control.Stantion);
		// At the station the AccelerationOut slider, not Acceleration, brakes the train; the
		// station tests below use it the same way.
		Slide("AccelerationOut", -2.5f);
		Until(() => Speed == 0);
		return control;
	}

	[Fact]
	public void TheEngineShowsItsModelAndTheBoughtCarriagesChainBehindIt() {
		SaveFirstTrain(1);
		PlayerPrefs.SetInt("Train0capacity0", 2);
		StartGame();
		Frames(10);
		trainCar engine = Control.control.trainCar;
		// The engine is expected to start at the second point of the route, path[1].
		Assert.Equal(Train.Instance.path[1].position, engine.transform.position);
		Assert.True(engine.trains[0].activeSelf);
		Assert.False(engine.trains[1].activeSelf);
		// With one bought carriage, Car1 and Car4 show while Car2 and Car3 stay hidden.
		Assert.Equal(new[] { true, false, false, true }, new[] { "Car1", "Car2", "Car3", "Car4" }.Select(n => Named(n).activeSelf));
		Assert.True(Named("Link4").GetComponent<trainCar>().end);
		foreach (string car in new[] { "Link0", "Car1", "Link1", "Car4" }) {
			trainCar c = Named(car).GetComponent<trainCar>();
			// Each link and car keeps 3 units, within 0.01, from the target it follows.
			Assert.InRange(Vector3.Distance(c.transform.position, c.target.transform.position), 2.99f, 3.01f);
		}
		// 36 is 20 plus 16 from the one carriage; Car4 is active but adds nothing, as the next
		// test also shows.
		Assert.Equal(20 + 16, Train.Instance.Capacity);
	}

	[Fact]
	public void OnlyCarsOneToThreeAddCapacity() {
		SaveFirstTrain(3);
		PlayerPrefs.SetInt("Train0capacity1", 1);
		StartGame();
		Frames(20);
		Assert.True(new[] { "Car1", "Car2", "Car3", "Car4" }.All(n => Named(n).activeSelf));
		// 53 is 20 plus one term each for Car1 to Car3; Car4 adds none, although it is active.
		Assert.Equal(20 + 10 + 13 + 10, Train.Instance.Capacity);
	}

	// The last car trails the newest carriage, whose end it was placed at.
	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	public void TheLastCarTrailsTheLastBoughtCarriage(int carriages) {
		SaveFirstTrain(carriages);
		Drive(1f);
		Frames(600);
		string[] chain = { "Engine", "Car1", "Car2", "Car3" };
		// With one carriage the pair is Engine and Car1; with three it is Car2 and Car3. Car4 must
		// sit the same spacing behind the last one, within 0.01, and at a lower z, since the train
		// moves towards greater z.
		Vector3 before = Named(chain[carriages - 1]).transform.position, last = Named(chain[carriages]).transform.position;
		float spacing = Vector3.Distance(before, last);
		Assert.InRange(Vector3.Distance(last, Named("Car4").transform.position), spacing - 0.01f, spacing + 0.01f);
		Assert.True(Named("Car4").transform.position.z < last.z);
	}

	[Fact]
	public void TheSlidersDriveTheTrainAlongItsRouteWithTheCarsBehind() {
		Control control = Drive(1f);
		trainCar engine = control.trainCar;
		// Moving Acceleration is expected to carry the same value over to AccelerationSliderOUT.
		Assert.Equal(1f, control.AccelerationSliderOUT.value);
		Assert.False(Control.Butt_stop);
		Frames(100);
		Assert.InRange(control.accelerationT, -1.51f, -1.49f);
		Until(() => Speed > 20);
		// The speed text shows Speed truncated to an integer, so 20.7 shows as "20".
		Assert.Equal(((int)Speed).ToString(), TextOf("Speed"));
		Assert.True(engine.transform.position.z > 20);
		Assert.True(engine.audiost.isPlaying);
		trainCar car = Named("Car1").GetComponent<trainCar>();
		Assert.InRange(Vector3.Distance(car.transform.position, car.target.transform.position), 2.99f, 3.01f);
		// The first car trails its target by 3 units and lies more than 5 units behind the engine
		// along z.
		Assert.True(car.transform.position.z < engine.transform.position.z - 5);

		// -2.5 on the same slider is the brake: Butt_stop is set at once, and the brake sound
		// plays while Speed falls to zero.
		Slide("Acceleration", -2.5f);
		Assert.True(Control.Butt_stop);
		Until(() => Speed == 0);
		Assert.True(engine.audiobrakes.isPlaying);
	}

	[Fact]
	public void TheMusicKeepsPlayingWhileTheTrainCrawlsAndStopsWhenItMoves() {
		Control control = Drive(2.5f);
		Train.Instance.speedmax = 0.5f;
		Until(() => Speed > 0);
		// The loop's step advances one frame after each check, so the music is checked on 50
		// frames in a row while a speedmax of 0.5 keeps the train crawling.
		for (int i = 0; i < 50; i++, Frames(1)) Assert.True(control.music.isPlaying);
		Train.Instance.speedmax = 300;
		// Raising speedmax back to 300 lets Speed pass 1, and by then the music must have stopped.
		Until(() => Speed > 1);
		Assert.False(control.music.isPlaying);
	}

	[Fact]
	public void AtAStationTheDoorsOpenPassengersLeaveAndLeavingRestoresTheCamera() {
		SavingsManager.Scores = 5000;
		Control control = Drive(-1.5f);
		// OpenDoor while the train is still driving must leave the doors shut.
		control.OpenDoor();
		Assert.False(Control.Butt_door);
		Until(() => TextOf("RemainingDistance").StartsWith("Stop: "));
		Until(() => Control.Stantion);
		Frames(1);
		Assert.Equal("AT STATION", TextOf("RemainingDistanceOut"));
		Assert.True(Named("Person0").activeInHierarchy);
		// At the station the camera moves to the campos point; after leaving it returns to
		// CabinView.
		Assert.Equal(Named("campos").transform.position, control.cam.transform.position);
		Slide("AccelerationOut", -2.5f);
		Until(() => Speed == 0);

		control.OpenDoor();
		Assert.True(Control.Butt_door);
		Assert.True(control.traindoor[0].IsPlaying("busDoorOpen"));
		// Two passengers are copied, carrying the "(Clone)" suffix that Host.Clone adds to the
		// name.
		Assert.Equal(2, Host.Objects().Count(g => g.name == "peoples(Clone)"));
		Assert.True(Train.Instance.CurrCapacity < 20);
		control.CloseDoor();
		Assert.False(Control.Butt_door);
		Assert.True(control.traindoor[0].IsPlaying("busDoorClose"));
		Slide("AccelerationOut", -1.5f);
		Until(() => !Control.Stantion);
		Frames(1);
		Assert.Equal(Named("CabinView").transform.position, control.cam.transform.position);
		Assert.False(Named("Person0").activeInHierarchy);
		// Doors opened at a standstill and closed before leaving cost nothing: the score stays at
		// 5000, unlike in the two penalty tests below.
		Assert.Equal(5000, SavingsManager.Scores);
	}

	[Fact]
	public void MovingWithOpenDoorsCostsFiveHundredOnce() {
		SavingsManager.Scores = 5000;
		Control control = Drive(-1.5f);
		Until(() => Control.Stantion);
		control.OpenDoor();
		Until(() => SavingsManager.Scores < 5000);
		Assert.Equal("open door penalty", TextOf("Penalty"));
		control.StationActive();
		Until(() => !Control.Stantion);
		// The train keeps moving with open doors until it leaves, yet only one penalty is taken:
		// 5000 - 500 = 4500.
		Assert.Equal(4500, SavingsManager.Scores);
	}

	[Fact]
	public void LeavingAStationWithoutOpeningTheDoorsCostsAThousand() {
		SavingsManager.Scores = 5000;
		Drive(-1.5f);
		Until(() => Control.Stantion);
		Until(() => !Control.Stantion);
		// Passing straight through a station costs 1000: 5000 - 1000 = 4000.
		Assert.Equal(4000, SavingsManager.Scores);
		Assert.Equal("skipped station penalty", TextOf("Penalty"));
	}

	[Fact]
	public void ScoreAndLoadShowTheirChangesAndNeverGoBelowZero() {
		StartGame();
		Frames(10);
		Control.AddScore(200);
		Assert.Equal("Score: 200", TextOf("Score"));
		Assert.Equal(200, SavingsManager.Scores);
		Transform popups = Named("ScoreAdds").transform;
		Assert.Equal("+200", popups.GetChild(popups.childCount - 1).GetComponent<UnityEngine.UI.Text>().text);
		// From 200, -500 would give -300, so the score stops at 0, while the change text still
		// shows the full -500.
		Control.AddScore(-500);
		Assert.Equal(0, SavingsManager.Scores);
		Assert.Equal("penalty", TextOf("Penalty"));
		Assert.Equal("-500", TextOf("ScoreChange"));
		// After 160 frames the penalty text is gone and the change text has faded to an alpha of 0
		// or below.
		Frames(160);
		Assert.Null(TextOf("Penalty"));
		Assert.True(Named("ScoreChange").GetComponent<UnityEngine.UI.Text>().color.a <= 0);

		// From 20, +5 gives 25; -100 stops at 0 and shows " out-100" with its leading space, while
		// the total shown stays 30.
		Control.ChangeCapacity(5);
		Assert.Equal(25, Train.Instance.CurrCapacity);
		Assert.Equal("+5", TextOf("CapacityChange"));
		Control.ChangeCapacity(-100);
		Assert.Equal(0, Train.Instance.CurrCapacity);
		Assert.Equal(" out-100", TextOf("CapacityChange"));
		Assert.Equal("Capacity: 0 / 30", TextOf("Capacity"));
	}

	[Fact]
	public void TheCameraButtonTurnsBetweenViewsButNotAtAStation() {
		StartGame();
		Frames(10);
		Control control = Control.control;
		// CameraButton flips camN between 0 and 1, swapping Cabin for cabinOut; with
		// Control.Stantion set, it leaves camN at 0.
		control.CameraButton();
		Frames(1);
		Assert.Equal(1, control.camN);
		Assert.False(control.Cabin.activeSelf);
		Assert.True(control.cabinOut.activeSelf);
		Assert.Equal(Named("OutsideView").transform.position, control.cam.transform.position);
		control.CameraButton();
		Assert.Equal(0, control.camN);
		Assert.True(control.Cabin.activeSelf);
		Control.Stantion = true;
		control.CameraButton();
		Assert.Equal(0, control.camN);
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndTheOtherButtonsDoTheirPart() {
		Control control = Drive(2.5f);
		Frames(300);
		control.PauseCall(true);
		Assert.Equal(0, Time.timeScale);
		Assert.False(Train.Instance.GetComponent<AudioSource>().enabled);
		Vector3 at = control.trainCar.transform.position;
		// With timeScale 0 the Host gives deltaTime 0 and skips FixedUpdate, so the train must not
		// move over 50 frames; after Resume, five frames are enough to see it move.
		Frames(50);
		Assert.Equal(at, control.trainCar.transform.position);
		control.Resume();
		Assert.Equal(1, Time.timeScale);
		Assert.True(Train.Instance.GetComponent<AudioSource>().enabled);
		Assert.False(control.PauseScreen.activeSelf);
		Frames(5);
		Assert.NotEqual(at, control.trainCar.transform.position);

		int ads = GBNHZshow.shown;
		// The first two calls leave the shown count as it was, and the third raises it by one.
		control.PauseAds();
		control.PauseAds();
		Assert.Equal(ads, GBNHZshow.shown);
		control.PauseAds();
		Assert.Equal(ads + 1, GBNHZshow.shown);
		control.TootButton();
		Assert.Equal("horn", control.snd1.clip.name);
		Assert.True(control.snd1.isPlaying);

		control.ReplayButton();
		// The scene load runs at the end of a Host frame, so frames must pass before the new scene
		// and its new Control.control exist.
		Frames(2);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.NotSame(control, Control.control);
		Control.control.QuitButton();
		Frames(1);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ASpeedLimitIsShownThenHoldsTheTrainUntilTheSecondPass() {
		Drive(2.5f);
		cupofspeed zone = Find<cupofspeed>();
		Until(() => zone.go);
		// The limit is read from speedmax at the private random index, so the test follows
		// whichever value the zone picked.
		float limit = zone.speedmax[(int)Field(zone, "random")];
		Assert.Equal("Speed limit: " + limit + "km/h", Control.control.SpeedLimit.text);
		Assert.True(zone.engine.enabled);
		// Once the zone's time drops below 4, the engine component must switch off at least once
		// in the next 100 frames.
		Until(() => zone.time < 4);
		bool blinked = false;
		for (int i = 0; i < 100; i++, Frames(1)) blinked |= !zone.engine.enabled;
		Assert.True(blinked);
		Until(() => zone.time < 0);
		Frames(300);
		// After the countdown, speedmax equals the limit, and 300 frames later Speed lies between
		// limit - 1 and limit + 0.5; leaving the zone restores 300.
		Assert.Equal(limit, Train.Instance.speedmax);
		Assert.InRange(Speed, limit - 1, limit + 0.5f);
		Until(() => !zone.go);
		Assert.Equal(300, Train.Instance.speedmax);
		Assert.False(Control.control.SpeedLimit.enabled);
	}

	static CarBot[] Traffic() {
		// Host.Objects also returns inactive objects, so every CarBot in the scene is found, shown
		// or not.
		return Host.Objects().Select(g => g.GetComponent<CarBot>()).Where(c => c != null).ToArray();
	}

	[Fact]
	public void TrafficStartsOnEverySecondWaypointOfBothRoutesAndDrives() {
		StartGame();
		Frames(2);
		CarBot[] cars = Traffic();
		// Three cars per route, on waypoints 0, 2 and 4, give six cars; the first car's path
		// begins at way1's seventh child.
		Assert.Equal(new[] { 0, 2, 4, 0, 2, 4 }, cars.Select(c => c.currentWpIdx));
		Assert.Equal(cars[0].path[0].position, Named("way1").transform.GetChild(6).position);
		Vector3 next = cars[3].path[1].position;
		float before = Vector3.Distance(cars[3].transform.position, next);
		Frames(50);
		// Car 3 must close on its next waypoint within 50 frames and pass at least one waypoint
		// within the next 200.
		Assert.True(Vector3.Distance(cars[3].transform.position, next) < before);
		Frames(200);
		Assert.True(cars[3].currentWpIdx > 0);
	}

	[Fact]
	public void TrafficStopsAtMaxCount() {
		StartGame();
		// The field is set before any frame runs, so spawning stops at 4 of the six cars seen
		// above.
		SetField(Find<TrafficManager>(), "maxCount", 4);
		Frames(2);
		Assert.Equal(4, Traffic().Length);
	}

	[Fact]
	public void PeopleWalkToBotoutPointsWhileTheTrainStandsAndGoWhenItMoves() {
		Control control = StopAtTheFirstStation();
		control.OpenDoor();
		Frames(1);
		botout[] people = Host.Objects().Select(g => g.GetComponent<botout>()).Where(b => b != null).ToArray();
		Assert.Equal(2, people.Length);
		NavMeshAgent agent = people[0].GetComponent<NavMeshAgent>();
		float before = Vector3.Distance(agent.transform.position, agent.destination);
		Frames(20);
		Assert.True(Vector3.Distance(agent.transform.position, agent.destination) < before);
		// While walking, each passenger's Animator holds switch at 1.
		Assert.Equal(1, people[0].GetComponent<Animator>().GetInteger("switch"));
		// p == null uses Object's overloaded ==, which turns true once a passenger has been
		// destroyed.
		Until(() => people.Any(p => p == null), 9000);
		control.CloseDoor();
		Slide("AccelerationOut", -1.5f);
		Until(() => Speed >= 2);
		Frames(1);
		Assert.True(people.All(p => p == null));
	}

	[Fact]
	public void TheRespawnTriggerReplacesTheStations() {
		Drive(2.5f);
		// respawn.update is static, so it is cleared first; only this run's trigger can then set
		// it.
		respawn.update = false;
		GameObject stations = GameObject.FindGameObjectWithTag("Stations");
		Until(() => respawn.update);
		Frames(1);
		// The old Stations object has been destroyed, so the overloaded == reports it as null, and
		// exactly one new object carries the tag.
		Assert.True(stations == null);
		Assert.Single(GameObject.FindGameObjectsWithTag("Stations"));
	}

	[Fact]
	public void TheLevelFlowShowsPopupsStarsAndCountersAndLoadsScenes() {
		StartGame();
		Frames(2);
		GameManager game = Find<GameManager>();
		game.ButtonPause(true);
		Assert.Equal(0, Time.timeScale);
		Assert.True(game.popupPause.activeSelf);
		game.ButtonPause(false);
		Assert.Equal(1, Time.timeScale);
		Assert.False(game.popupPause.activeSelf);

		game.ScoresOnCurrentLevel = 250;
		game.Win();
		Assert.True(game.popupWin.activeSelf);
		// 250 earns two of the three stars, and the third shows as disabled; both levelStars1 and
		// Scores record the result.
		Assert.Equal(new[] { true, true, false }, game.starsEnabled.Select(s => s.activeSelf));
		Assert.True(game.starsDisabled[2].activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("levelStars1"));
		Assert.Equal(250, SavingsManager.Scores);
		game.Lose();
		Assert.True(game.popupLose.activeSelf);
		game.SoundPlay("ClickSound");
		Assert.True(game.soundEffects.isPlaying);
		game.crystals = 3;
		Time.timeScale = 1;
		Frames(1);
		// The counters show the level money, 250, and the 3 crystals set just above.
		Assert.Equal("250", TextOf("CounterMoney"));
		Assert.Equal("3", TextOf("CounterCrystals"));

		game.ButtonNextLevel();
		Frames(1);
		// Next level from level 1 stores a levelCurrent of 2 and reloads Game, which brings a new
		// GameManager.
		Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.NotSame(game, Find<GameManager>());
		Find<GameManager>().ButtonRestart();
		Frames(1);
		Assert.Equal("Game", Application.loadedLevelName);
		Find<GameManager>().ButtonMainMenu();
		Frames(1);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void StarsFollowTheLevelScoreAndTheBestIsKept() {
		StartGame();
		GameManager game = Find<GameManager>();
		game.ScoresOnCurrentLevel = 300;
		game.Win();
		Assert.True(game.starsEnabled[2].activeSelf);
		game.ScoresOnCurrentLevel = 199;
		game.Win();
		// 300 shows three stars and 199 shows one, yet levelStars1 keeps the best, 3, while the
		// saved scores add up: 300 + 199 = 499.
		Assert.Equal(new[] { true, false, false }, game.starsEnabled.Select(s => s.activeSelf));
		Assert.Equal(3, PlayerPrefs.GetInt("levelStars1"));
		Assert.Equal(499, PlayerPrefs.GetInt("scores"));
	}

	[Fact]
	public void NextLevelStaysAtTheLastLevel() {
		StartGame();
		PlayerPrefs.SetInt("levelCurrent", 6);
		Find<GameManager>().ButtonNextLevel();
		// At level 6 the next-level button leaves levelCurrent at 6.
		Assert.Equal(6, PlayerPrefs.GetInt("levelCurrent"));
	}
}
