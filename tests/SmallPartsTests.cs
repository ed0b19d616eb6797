/*
 * Checks smaller menu and game parts by their visible effects. In the menu it covers the daily
 * reward image, panel layout, a fading hint and the train position list. In the game it covers
 * spawned, copied, hidden and removed objects, a pause-driven counter and nearest-point lookup. It
 * also checks the loading bar's clamped fill. StartGame reaches the game through the menu's level
 * 1 button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallPartsTests : Play {

	[Fact]
	public void MenuPartsShowTheDayPlaceThePanelsFadeTheHintAndListTrainPositions() {
		Load("Menu");
		Frames(1);
		DailyReward daily = Find<DailyReward>();
		Assert.Equal(daily.dayImages[0].sprite, daily.todayImage.sprite);
		Assert.Null(GameObject.Find("PanelTop"));
		RectTransform main = Named("PanelMain").GetComponent<RectTransform>();
		Assert.Equal(Vector3.zero, main.localPosition);
		Assert.Equal(0, main.sizeDelta.y);
		Assert.Equal("Choose a level", TextOf("Hint"));
		// The hint shows "Choose a level" at first and must be empty 320 frames later.
		Frames(320);
		Assert.Equal("", TextOf("Hint"));
		Assert.Equal(4, FirstTrain.instance.trainsPositions.Length);
		Assert.Equal("TrainsPosGroup", FirstTrain.instance.trainsPositions[0].name);
	}

	[Fact]
	public void GamePartsSpawnCopyHideRemoveAndFindTheNearest() {
		StartGame();
		Frames(2);
		Assert.NotNull(GameObject.Find("Lights"));
		Assert.Null(Find<WorldInit>());
		Assert.NotNull(GameObject.Find("Sky(Clone)"));
		Assert.False(Named("TestPanel").activeSelf);
		Assert.Equal(TextOf("Capacity"), TextOf("CapacityShadow"));
		// The shadow copies the Capacity text and, one frame after the text is disabled, its
		// disabled state too.
		Control.control.Capacity.enabled = false;
		Frames(1);
		Assert.False(Named("CapacityShadow").GetComponent<Text>().enabled);

		// AddScore(10) adds two children under ScoreAdds, and all of them must be gone within 60
		// frames.
		Control.AddScore(10);
		Transform popups = Named("ScoreAdds").transform;
		Assert.Equal(2, popups.childCount);
		Frames(60);
		Assert.Equal(0, popups.childCount);

		int ads = GBNHZshow.shown;
		GameObject pause = Find<GameManager>().popupPause;
		// Three open and close cycles of the pause popup must raise GBNHZshow.shown by exactly
		// one.
		for (int i = 0; i < 3; i++) {
			pause.SetActive(true);
			pause.SetActive(false);
		}
		Assert.Equal(ads + 1, GBNHZshow.shown);

		GameObject[] points = GameObject.FindGameObjectsWithTag("botout");
		Control control = Control.control;
		// closedbot returns the target when it is one of the points, some point for the train car,
		// and null for an empty array.
		Assert.Same(points[2], control.closedbot(points, points[2]));
		Assert.Contains(control.closedbot(points, control.trainCar.gameObject), points);
		Assert.Null(control.closedbot(new GameObject[0], points[0]));
	}

	[Fact]
	public void TheLoadingBarKeepsItsValueWithinRange() {
		Load("Loading");
		tgBar bar = Find<tgBar>();
		Image fill = bar.GetComponent<Image>();
		// Fill is value / 100 clamped to 0..1: Set(25) gives 0.25, Add(200) gives 1 and Set(-5)
		// gives 0.
		bar.Set(25);
		Assert.Equal(0.25f, fill.fillAmount);
		bar.Add(200);
		Assert.Equal(1f, fill.fillAmount);
		bar.Set(-5);
		Assert.Equal(0f, fill.fillAmount);
	}
}
