/*
 * Checks the garage (ShopManager) and the train-select popup (TrainSelect) in the menu scene: what
 * they display, what each purchase or upgrade takes from the money, which PlayerPrefs keys it
 * writes, and how the bought values reach Global.train and the game's Control. Money and saved
 * keys are set before the menu is opened because the panels read them when first shown. OpenGarage
 * and OpenTrainSelect run a frame after loading before anything is read. GBNHZshow.shown is read
 * before the actions and compared afterwards to count how many of them raise it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Play {

	static ShopManager OpenGarage() {
		Load("Menu");
		Frames(1);
		return Find<ShopManager>();
	}

	[Fact]
	public void TheGarageShowsTheTrainChargesForUpgradesAndHandsThemToTheGame() {
		SavingsManager.Scores = 10000;
		ShopManager shop = OpenGarage();
		Assert.Equal("Standart Train", TextOf("TrainName"));
		Assert.False(Named("BuyTrain").activeSelf);
		Assert.Equal("100", TextOf("EngineCost"));
		Assert.True(Named("Carriage0").activeSelf);
		Assert.False(Named("Carriage1").activeSelf);
		Assert.Equal("10", TextOf("CapacityInfo0"));
		Assert.Equal(2, Global.train[0].vagoncount);

		// Engine and carriage upgrades must leave this counter unchanged, while a capacity upgrade
		// and a train purchase each raise it by one.
		int ads = GBNHZshow.shown;
		// An engine upgrade from level 0 costs 100 (10000 to 9900), saves Train0engine = 1, shows
		// 200 as the next cost, lights the first cell and sets Global.train[0].engine to 1.
		shop.btnUpgrade(0);
		Assert.Equal(9900, SavingsManager.Scores);
		Assert.Equal(1, PlayerPrefs.GetInt("Train0engine"));
		Assert.Equal("200", TextOf("EngineCost"));
		Assert.Equal(Field(shop, "segmentOn"), Named("EngineCells").transform.GetChild(0).GetComponent<Image>().sprite);
		Assert.Equal(1f, Global.train[0].engine);
		// Index 3 buys a carriage for 1000 (9900 to 8900), shows Carriage1 and raises vagoncount
		// from 2 to 3.
		shop.btnUpgrade(3);
		Assert.Equal(8900, SavingsManager.Scores);
		Assert.True(Named("Carriage1").activeSelf);
		Assert.Equal(3, Global.train[0].vagoncount);
		Assert.Equal(ads, GBNHZshow.shown);
		// Capacity of carriage 0 costs 100 here and raises the shown capacity from 10 to 13.
		shop.btnUpgradeCapacity(0);
		Assert.Equal(8800, SavingsManager.Scores);
		Assert.Equal("13", TextOf("CapacityInfo0"));
		Assert.Equal(1, PlayerPrefs.GetInt("Train0capacity0"));
		Assert.Equal(ads + 1, GBNHZshow.shown);

		// The next train is not owned, so its 3000 price and buy button show and the upgrades are
		// hidden. Buying it leaves 8800 - 3000 = 5800 and selects it as TrainSelect 1.
		shop.btnNextTrain();
		Assert.Equal("Sky Train", TextOf("TrainName"));
		Assert.Equal("3000", TextOf("TrainPrice"));
		Assert.True(Named("BuyTrain").activeSelf);
		Assert.False(Named("UpgradeEngine").activeSelf);
		shop.btnBuyTrain();
		Assert.Equal(5800, SavingsManager.Scores);
		Assert.Equal(ads + 2, GBNHZshow.shown);
		Assert.False(Named("BuyTrain").activeSelf);
		Assert.Equal(1, Global.TrainSelect);
		// Back at train 0, the first, the previous-train button is hidden.
		shop.btnPrevTrain();
		Assert.Equal(0, Global.TrainSelect);
		Assert.False(Named("PrevTrain").activeSelf);
	}

	[Fact]
	public void ABoughtMaxSpeedLevelRaisesTheEnginePowerOfTheDrive() {
		SavingsManager.Scores = 5000;
		ShopManager shop = OpenGarage();
		// After two index 2 upgrades, the game's enginepower is expected to be 0.08 + 2/80,
		// compared to five decimals.
		shop.btnUpgrade(2);
		shop.btnUpgrade(2);
		Find<MenuManager>().btnLevel(1);
		Frames(2);
		Assert.Equal(0.08f + 2 / 80f, Control.control.enginepower, 5);
	}

	[Fact]
	public void AnUpgradeEndsAtItsMaxLevelAndNeedsTheWholeCost() {
		SaveFirstTrain(1);
		// At the saved engine level 5, the button and cost are hidden. 150 is not enough for a
		// carriage, so money and carriage count stay the same.
		PlayerPrefs.SetInt("Train0engine", 5);
		SavingsManager.Scores = 150;
		ShopManager shop = OpenGarage();
		Assert.False(Named("UpgradeEngine").activeSelf);
		Assert.False(Named("EngineCost").activeSelf);
		shop.btnUpgrade(3);
		Assert.Equal(150, SavingsManager.Scores);
		Assert.Equal(1, PlayerPrefs.GetInt("Train0carriages"));
	}

	[Fact]
	public void CapacityCostsMoreWithEachLevelAndEndsPastSeven() {
		SaveFirstTrain(1);
		// Capacity values fit 10 + 3 per level and costs fit 100 + 50 per level: level 2 shows 16
		// and costs 200, leaving 50, and the next cost is 250, which the second press cannot pay.
		PlayerPrefs.SetInt("Train0capacity0", 2);
		PlayerPrefs.SetInt("Train1owned", 1);
		PlayerPrefs.SetInt("Train1carriages", 1);
		SavingsManager.Scores = 250;
		ShopManager shop = OpenGarage();
		Assert.Equal("200", TextOf("CapacityCost0"));
		Assert.Equal("16", TextOf("CapacityInfo0"));
		shop.btnUpgradeCapacity(0);
		Assert.Equal(50, SavingsManager.Scores);
		Assert.Equal("250", TextOf("CapacityCost0"));
		shop.btnUpgradeCapacity(0);
		Assert.Equal(50, SavingsManager.Scores);
		Assert.Equal(3, PlayerPrefs.GetInt("Train0capacity0"));
		// Level 8 is written directly and the panel is re-read by switching trains. The buy button
		// is hidden past seven, but train 1, at level 0, still shows it.
		PlayerPrefs.SetInt("Train0capacity0", 8);
		shop.btnNextTrain();
		shop.btnPrevTrain();
		Assert.False(Named("BuyCapacity0").activeSelf);
		shop.btnNextTrain();
		Assert.True(Named("BuyCapacity0").activeSelf);
	}

	/// <summary>
	/// The popup is activated and a frame run so its scripts fill the texts before they are read.
	/// </summary>
	static TrainSelect OpenTrainSelect() {
		Load("Menu");
		Frames(1);
		Named("TrainSelectPopup").SetActive(true);
		Frames(1);
		return Find<TrainSelect>();
	}

	[Fact]
	public void TrainSelectShowsTrainsAndBuysTrainsUpgradesAndWagons() {
		TrainSelect select = OpenTrainSelect();
		Assert.Equal("Standart Train", TextOf("SelectTrainName"));
		Assert.Equal("0", TextOf("SelectTrainCost"));
		Assert.True(Named("SelectPlay").activeSelf);
		Assert.False(Named("SelectPrev").activeSelf);
		Assert.Equal("100", TextOf("UpgradeCost0"));
		// The standard train has exactly one wagon entry, costing 250 with capacity 5.
		TrainList wagon = select.TrainsList.Single();
		Assert.Equal("250", wagon.Cost.text);
		Assert.Equal("5", wagon.Col.text);

		// GetMoney adds 1000 to the empty Score key. buyUP(0) then spends 100, saves Svalue00 = 1,
		// moves the slider and shows 126 as the next cost.
		select.GetMoney();
		Assert.Equal(1000, PlayerPrefs.GetInt("Score"));
		Assert.Equal("1000", TextOf("SelectScore"));
		select.buyUP(0);
		Assert.Equal(900, PlayerPrefs.GetInt("Score"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("Svalue00"));
		Assert.Equal(1f, select.sliders[0].value);
		Assert.Equal("126", TextOf("UpgradeCost0"));
		// Reward adds 500 (900 to 1400). After a frame TrainsList is fetched again instead of
		// reusing the earlier entry, and its click spends 250, saves Trainlist00 = 1 and shows
		// cost 500 and capacity 8.
		select.Reward();
		Assert.Equal(1400, PlayerPrefs.GetInt("Score"));
		Frames(1);
		wagon = select.TrainsList.Single();
		wagon.OnClick();
		Assert.Equal(1150, PlayerPrefs.GetInt("Score"));
		Assert.Equal(1, PlayerPrefs.GetInt("Trainlist00"));
		Assert.Equal("500", wagon.Cost.text);
		Assert.Equal("8", wagon.Col.text);

		select.Next();
		Assert.Equal("Sky Train", TextOf("SelectTrainName"));
		Assert.Equal("3000", TextOf("SelectTrainCost"));
		Assert.True(Named("SelectBuy").activeSelf);
		// Score is forced to 5000 so the 3000 purchase leaves 2000 and stores store1 = 1.
		PlayerPrefs.SetInt("Score", 5000);
		select.BuyShip();
		Assert.Equal(2000, PlayerPrefs.GetInt("Score"));
		Assert.Equal(1, PlayerPrefs.GetInt("store1"));
		Assert.True(Named("SelectPlay").activeSelf);
		select.Prev();
		Assert.Equal("Standart Train", TextOf("SelectTrainName"));
	}

	[Fact]
	public void TrainSelectPricesGrowWithTheLevelAndEndAtTheTop() {
		// Saved level 2 shows cost 173, after 100 at level 0 and 126 at level 1. Level 5 is the
		// top: empty cost text and a hidden buy button.
		PlayerPrefs.SetFloat("Svalue01", 2);
		PlayerPrefs.SetFloat("Svalue02", 5);
		OpenTrainSelect();
		Assert.Equal("173", TextOf("UpgradeCost1"));
		Assert.Equal("", TextOf("UpgradeCost2"));
		Assert.False(Named("BuyUpgrade2").activeSelf);
	}
}
