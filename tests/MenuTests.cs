/*
 * Drives the loading and menu scenes through Play's frame stepping and checks what they store in
 * PlayerPrefs and show on screen. It covers the defaults written on first load, level buttons with
 * their stars, locks and purchases, the start and level buttons that load Game, and the sound,
 * control and money settings. Each test starts with PlayerPrefs cleared by the Play constructor,
 * so keys set before Load act as saved progress that the menu reads on its first frames. Popups
 * are activated and a frame run before their state is asserted.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {

	[Fact]
	public void TheLoadingScreenLoadsTheMenuAfterItsTime() {
		Load("Loading");
		// Load already ran one frame, so the loading scene must still be up after 41 frames and
		// the menu loaded by 61.
		Frames(40);
		Assert.Equal("Loading", Application.loadedLevelName);
		Frames(20);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheMenuWritesDefaultsClonesTheLevelButtonsAndShowsStarsAndLocks() {
		// Level 2's saved -1 is expected to become 0 because level 1 has stars, while level 3,
		// with no key, is expected to read -1.
		PlayerPrefs.SetInt("levelStars1", 2);
		PlayerPrefs.SetInt("levelStars2", -1);
		SavingsManager.Scores = 700;
		Load("Menu");
		MenuManager menu = Find<MenuManager>();
		Assert.Equal(1f, PlayerPrefs.GetFloat("sound"));
		// Six levels are expected by default, matching the six buttons numbered 1 to 6, the last
		// named btnLevel6.
		Assert.Equal(6, PlayerPrefs.GetInt("levelMax"));
		Assert.Equal(0, PlayerPrefs.GetInt("levelStars2"));
		Assert.Equal(-1, PlayerPrefs.GetInt("levelStars3"));
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, menu.levelButtons.Select(b => b.levelNumber));
		Assert.Equal("btnLevel6", menu.levelButtons[5].name);
		Assert.Equal(2, menu.panelLevel.constraintCount);
		Assert.False(menu.panelLevelSwipe.enabled);
		Assert.Equal(menu.soundEnabled, menu.imageSoundButton.sprite);
		Assert.Equal(1f, menu.controlTypeImage[0].color.a);
		Assert.Equal(0.25f, menu.controlTypeImage[1].color.a);

		// Stars and locks are checked only after the levels popup is active, a frame has run and
		// LoadLevelButtons refreshes them.
		menu.popupLevels.SetActive(true);
		Frames(1);
		menu.LoadLevelButtons();
		LevelButton first = menu.levelButtons[0], third = menu.levelButtons[2];
		// Level 1 has 2 stars: starsOpened[1] is on and starsOpened[2] is off, so star objects are
		// indexed from 0.
		Assert.True(first.starsOpened[1].activeSelf);
		Assert.False(first.starsOpened[2].activeSelf);
		// Locked level 3 shows no number, uses the locked sprite, has its Button disabled and
		// shows its buy object.
		Assert.Equal("", third.textLevelNumber.text);
		Assert.Equal(third.spriteButtonLocked, third.GetComponent<Image>().sprite);
		Assert.False(third.GetComponent<Button>().enabled);
		Assert.True(third.buyLevel.activeSelf);
		Assert.Equal("700", TextOf("CounterMoney"));
	}

	[Fact]
	public void StarsOpenOnlyTheNextLevelAndNoKeyPastTheLast() {
		// Level 2 has 0 stars, so level 3 stays -1, and stars on level 6, the last, must not
		// create a levelStars7 key.
		PlayerPrefs.SetInt("levelStars1", 3);
		PlayerPrefs.SetInt("levelStars2", 0);
		PlayerPrefs.SetInt("levelStars3", -1);
		PlayerPrefs.SetInt("levelStars6", 1);
		Load("Menu");
		Assert.Equal(0, PlayerPrefs.GetInt("levelStars2"));
		Assert.Equal(-1, PlayerPrefs.GetInt("levelStars3"));
		Assert.False(PlayerPrefs.HasKey("levelStars7"));
	}

	[Fact]
	public void StartOpensTheLevelsAndTheChosenLevelLoadsTheGame() {
		Load("Menu");
		MenuManager menu = Find<MenuManager>();
		menu.btnStart();
		Assert.True(menu.popupLevels.activeSelf);
		Assert.False(menu.popupMainMenu.activeSelf);
		// btnLevel stores the chosen number in levelCurrent and shows the loading text, and Game
		// is loaded one frame later.
		menu.btnLevel(2);
		Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
		Assert.True(menu.textLoadingLevel.activeSelf);
		Frames(1);
		Assert.Equal("Game", Application.loadedLevelName);

		Load("Menu");
		// Button index 3 is level 4.
		Find<MenuManager>().levelButtons[3].LoadLevel();
		Assert.Equal(4, PlayerPrefs.GetInt("levelCurrent"));
		Frames(1);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void WithOneLevelStartLoadsItAtOnce() {
		Load("Menu");
		// levelMax is lowered after Load and read when Start is pressed, so with one level the
		// press loads level 1 directly.
		PlayerPrefs.SetInt("levelMax", 1);
		Find<MenuManager>().btnStart();
		Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
		Frames(1);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	/// <summary>
	/// A fresh menu is loaded on each call, so later calls see only what PlayerPrefs kept. Level is
	/// 1-based.
	/// </summary>
	static LevelButton OpenLevels(int level) {
		Load("Menu");
		MenuManager menu = Find<MenuManager>();
		menu.popupLevels.SetActive(true);
		Frames(1);
		return menu.levelButtons[level - 1];
	}

	[Fact]
	public void ABoughtLevelStaysOpenWhenTheMenuLoadsAgain() {
		// The test expects level 2 to cost 1000, so 1500 leaves 500, and the purchase must survive
		// a reload while level 3 stays locked.
		SavingsManager.Scores = 1500;
		LevelButton second = OpenLevels(2);
		Assert.False(second.GetComponent<Button>().enabled);
		second.btnBuy();
		Assert.Equal(500, SavingsManager.Scores);
		Assert.True(second.GetComponent<Button>().enabled);
		Assert.True(OpenLevels(2).GetComponent<Button>().enabled);
		Assert.False(OpenLevels(3).GetComponent<Button>().enabled);

		// rewardedLevel is read by reflection, and UnlockRewardedLevel must store Location2 = 1
		// and enable that button.
		LevelButton rewarded = (LevelButton)Field(Find<ShopManager>(), "rewardedLevel");
		Find<ShopManager>().UnlockRewardedLevel();
		Assert.Equal(1, PlayerPrefs.GetInt("Location2"));
		Assert.True(rewarded.GetComponent<Button>().enabled);
	}

	[Fact]
	public void ALevelIsNotBoughtWithoutTheWholeCostNorAtCostMinusOne() {
		// 900 is below level 2's cost, so nothing is deducted and the button stays disabled.
		SavingsManager.Scores = 900;
		LevelButton second = OpenLevels(2);
		second.btnBuy();
		Assert.Equal(900, SavingsManager.Scores);
		Assert.False(second.GetComponent<Button>().enabled);

		SavingsManager.Scores = 5000;
		LevelButton rewarded = (LevelButton)Field(Find<ShopManager>(), "rewardedLevel");
		// Even with 5000, btnBuy on the rewarded level deducts nothing and writes no Location2
		// key.
		rewarded.btnBuy();
		Assert.Equal(5000, SavingsManager.Scores);
		Assert.False(PlayerPrefs.HasKey("Location2"));
	}

	[Fact]
	public void SoundFollowsButtonAndSliderAndTheOtherSettingsAreKept() {
		Load("Menu");
		MenuManager menu = Find<MenuManager>();
		// Three frames let the menu apply its saved sound settings before the first checks.
		Frames(3);
		Assert.True(menu.cameraAudioListener.enabled);
		Assert.Equal(1f, menu.soundSlider.value);
		// A missing soundOnOff key reads 0, so the first press leaves the sound on.
		menu.btnSoundOnOff();
		Frames(2);
		Assert.True(menu.cameraAudioListener.enabled);
		menu.btnSoundOnOff();
		Frames(2);
		// Turning the sound off disables the listener, shows the disabled sprite and sets the
		// slider to 0. Turning it back on restores 1.
		Assert.False(menu.cameraAudioListener.enabled);
		Assert.Equal(menu.soundDisabled, menu.imageSoundButton.sprite);
		Assert.Equal(0, menu.soundSlider.value);
		menu.btnSoundOnOff();
		Frames(2);
		Assert.True(menu.cameraAudioListener.enabled);
		Assert.Equal(menu.soundEnabled, menu.imageSoundButton.sprite);
		Assert.Equal(1f, menu.soundSlider.value);
		// Moving the slider to 0 alone disables the listener. A non-zero value followed by
		// SaveSoundValue enables it again and keeps 0.8.
		menu.soundSlider.value = 0f;
		Frames(2);
		Assert.False(menu.cameraAudioListener.enabled);
		menu.soundSlider.value = 0.8f;
		menu.SaveSoundValue();
		Frames(2);
		Assert.True(menu.cameraAudioListener.enabled);
		Assert.Equal(0.8f, menu.soundSlider.value);

		// The chosen control image gets full alpha, the other is dimmed to 0.25, and the index is
		// saved under controlType.
		menu.SetControlType(1);
		Assert.Equal(1f, menu.controlTypeImage[1].color.a);
		Assert.Equal(0.25f, menu.controlTypeImage[0].color.a);
		Assert.Equal(1, PlayerPrefs.GetInt("controlType"));
		menu.btnFreeMoney(300);
		Assert.Equal(300, SavingsManager.Scores);
		// Logged captures console output, and these calls must write the expected text there.
		Assert.Contains("OpenURL game://store", Logged(() => menu.OpenGameURL("game://store")));
		Assert.Contains("Application.Quit", Logged(menu.btnQuit));
	}
}
