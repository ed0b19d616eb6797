/*
 * Runs the train shop screen. It shows the selected train's name, price, sprite and four upgrade
 * bars, and sells trains, upgrades and carriage capacity for SavingsManager.Scores. Each button
 * handler loads the selected train through GetCurrentTrainParams, changes it, writes it back with
 * SavingsManager.WriteTrainInfo and calls UpdateShop to redraw. UpdateShop ends with
 * SaveLocalData, which copies every train's levels into Global.train. Start must run first,
 * because it builds the segment arrays and the ads counter that the other methods use.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {
    #region fields

    #region sprites

    [SerializeField, Header("GUI")]
    private Sprite segmentDisabled;
    [SerializeField]
    private Sprite segmentOn;
    [SerializeField]
    private Sprite segmentOff;

    #endregion

    [SerializeField, Space]
    private Transform engineCellsParent;
    /// <summary>
    /// Filled in Start with one Image per child of engineCellsParent, in sibling order; the brake,
    /// speed and carriage arrays are built the same way.
    /// </summary>
    private Image[] engineCells = null;
    [SerializeField]
    private GameObject upgradeEngineButton = null;
    [SerializeField]
    private Text engineCostText;

    [SerializeField]
    private Transform brakeCellsParent;
    private Image[] brakeCells = null;
    [SerializeField]
    private GameObject upgradeBrakeButton = null;
    [SerializeField]
    private Text brakeCostText;

    [SerializeField]
    private Transform speedCellsParent;
    private Image[] speedCells = null;
    [SerializeField]
    private GameObject upgradeSpeedButton = null;
    [SerializeField]
    private Text speedCostText;

    [SerializeField]
    private Transform carriageCellsParent;
    private Image[] carriageCells = null;
    [SerializeField]
    private GameObject upgradeCarriageButton = null;
    [SerializeField]
    private Text carriageCostText;

    [SerializeField, Space]
    private Text trainNameText;
    [SerializeField]
    private Text trainInfo;
    [SerializeField]
    private Text trainPriceText;
    [SerializeField]
    private Image trainImage;
    [SerializeField]
    private GameObject buyTrainButton;

    [SerializeField, Space]
    private GameObject carriagesMenu;
    [SerializeField]
    private GameObject[] carriages;
    [SerializeField]
    private GameObject[] buyCapacityButtons;
    [SerializeField]
    private Text[] costCapacityText;
    [SerializeField]
    private Text[] infoCapacityText;

    [SerializeField,Space]
    private GameObject nextTrainButton;
    [SerializeField]
    private GameObject prevTrainButton;

    [SerializeField, Space]
    private LevelButton rewardedLevel;

    #region trains

    [SerializeField, Header("Trains")]
    private TrainParams[] trains;

    #endregion

    /// <summary>
    /// Built in Start with a count of 3 and the ad Show method; each successful upgrade or capacity
    /// purchase calls Add on it.
    /// </summary>
    AdsCounter adsUpgradeCounter;

    private static ShopManager instance;
    /// <summary>
    /// Finds the shop in the scene on first access and caches it; Start also sets the cache.
    /// </summary>
    public static ShopManager Instance {
        get {
            if(instance == null) {
                instance = FindObjectOfType<ShopManager>();
            }
            return instance;
        }
    }

    #endregion


    void Start() {
        instance = FindObjectOfType<ShopManager>();

        // Every segment starts disabled so no stale sprite shows before UpdateShop sets the real
        // bar state.
        engineCells = new Image[engineCellsParent.childCount];
        for(int i = 0; i < engineCellsParent.childCount; i++) {
            engineCells[i] = engineCellsParent.GetChild(i).GetComponent<Image>();
            engineCells[i].sprite = segmentDisabled;
        }

        brakeCells = new Image[brakeCellsParent.childCount];
        for(int i = 0; i < brakeCellsParent.childCount; i++) {
            brakeCells[i] = brakeCellsParent.GetChild(i).GetComponent<Image>();
            brakeCells[i].sprite = segmentDisabled;
        }

        speedCells = new Image[speedCellsParent.childCount];
        for(int i = 0; i < speedCellsParent.childCount; i++) {
            speedCells[i] = speedCellsParent.GetChild(i).GetComponent<Image>();
            speedCells[i].sprite = segmentDisabled;
        }

        carriageCells = new Image[carriageCellsParent.childCount];
        for(int i = 0; i < carriageCellsParent.childCount; i++) {
            carriageCells[i] = carriageCellsParent.GetChild(i).GetComponent<Image>();
            carriageCells[i].sprite = segmentDisabled;
        }

        UpdateShop();
        adsUpgradeCounter = new AdsCounter(3, GBNHZshow.Instance.Show);
    }

    /// <summary>
    /// Redraws the shop for SavingsManager.CurrentTrain. Saved values (curTrainParams) decide
    /// ownership and current levels, while the inspector entry (localTrainParams) supplies max
    /// levels, price, sprite and upgrade costs.
    /// </summary>
    private void UpdateShop() {
        var curTrainParams = GetCurrentTrainParams();

        // The first train is always owned
        if(SavingsManager.CurrentTrain == 0 && !curTrainParams.isOwned) {
            curTrainParams.isOwned = true;
            SavingsManager.WriteTrainInfo(0, curTrainParams);
        }

        var localTrainParams = trains[SavingsManager.CurrentTrain];

        // Train is not bought
        buyTrainButton.SetActive(!curTrainParams.isOwned);

        // Button to upgrade engine
        upgradeEngineButton.SetActive(
            (curTrainParams.isOwned) &&
            (curTrainParams.engine.currentLevel < localTrainParams.engine.maxLevel)
        );
        // Each cost label follows the same rule as its button: shown only for an owned train whose
        // level is below the max.
        engineCostText.gameObject.SetActive(
            (curTrainParams.isOwned) &&
            (curTrainParams.engine.currentLevel < localTrainParams.engine.maxLevel)
        );

        // Button to upgrade brakes
        upgradeBrakeButton.SetActive(
            (curTrainParams.isOwned) &&
            (curTrainParams.brakes.currentLevel < localTrainParams.brakes.maxLevel)
        );
        brakeCostText.gameObject.SetActive(
            (curTrainParams.isOwned) &&
            (curTrainParams.brakes.currentLevel < localTrainParams.brakes.maxLevel)
        );

        // Button to upgrade max speed
        upgradeSpeedButton.SetActive(
            (curTrainParams.isOwned) &&
            (curTrainParams.maxSpeed.currentLevel < localTrainParams.maxSpeed.maxLevel)
        );
        speedCostText.gameObject.SetActive(
            (curTrainParams.isOwned) &&
            (curTrainParams.maxSpeed.currentLevel < localTrainParams.maxSpeed.maxLevel)
        );

        // Button to buy more carriages
        upgradeCarriageButton.SetActive(
            (curTrainParams.isOwned) &&
            (curTrainParams.carriages.currentLevel < localTrainParams.carriages.maxLevel)
        );
        carriageCostText.gameObject.SetActive(
            (curTrainParams.isOwned) &&
            (curTrainParams.carriages.currentLevel < localTrainParams.carriages.maxLevel)
        );

        trainNameText.text = curTrainParams.name;
        trainPriceText.text = localTrainParams.price.ToString();
        trainImage.sprite = localTrainParams.sprite;

        // Each bar is limited by its own cell count; engine level 2 with max 5 on 10 cells shows 2
        // on, 3 off and hides the last 5.
        SetBar(engineCells, curTrainParams.engine.currentLevel, localTrainParams.engine.maxLevel, engineCells.Length);
        SetBar(brakeCells, curTrainParams.brakes.currentLevel, localTrainParams.brakes.maxLevel, brakeCells.Length);
        SetBar(speedCells, curTrainParams.maxSpeed.currentLevel, localTrainParams.maxSpeed.maxLevel, speedCells.Length);
        // The carriage bar is capped at 3 cells whatever its cell count, matching the three
        // carriage slots below.
        SetBar(carriageCells, curTrainParams.carriages.currentLevel, localTrainParams.carriages.maxLevel, 3);

        // Cost text is written only while the matching button is active, so no price is looked up
        // for a parameter already at its max level.
        if(upgradeEngineButton.activeInHierarchy) {
            engineCostText.text = localTrainParams.engine.upgradeCost[localTrainParams.engine.currentLevel].ToString();
        }
        if(upgradeBrakeButton.activeInHierarchy) {
            brakeCostText.text = localTrainParams.brakes.upgradeCost[localTrainParams.brakes.currentLevel].ToString();
        }
        if(upgradeSpeedButton.activeInHierarchy) {
            speedCostText.text = localTrainParams.maxSpeed.upgradeCost[localTrainParams.maxSpeed.currentLevel].ToString();
        }
        if(upgradeCarriageButton.activeInHierarchy) {
            carriageCostText.text = localTrainParams.carriages.upgradeCost[localTrainParams.carriages.currentLevel].ToString();
        }

        #region carriages
        // Carriage slot k is shown once the carriage level exceeds k; level 2 shows slots 0 and 1
        // and hides slot 2.
        carriages[0].SetActive(curTrainParams.carriages.currentLevel > 0);
        carriages[1].SetActive(curTrainParams.carriages.currentLevel > 1);
        carriages[2].SetActive(curTrainParams.carriages.currentLevel > 2);

        // Price and info grow linearly with capacity: capacity 2 gives 100 + 50*2 = 200 and 10 +
        // 2*3 = 16. The buy button stays while capacity is 7 or less, so the last purchase lifts
        // it to 8.
        for(int i = 0; i < curTrainParams.carriages.currentLevel; i++) {
            costCapacityText[i].text = (100 + 50 * curTrainParams.carriagesCapacity[i]).ToString();
            infoCapacityText[i].text = (10 + curTrainParams.carriagesCapacity[i] * 3).ToString();
            buyCapacityButtons[i].SetActive(curTrainParams.carriagesCapacity[i] <= 7);
        }
        #endregion carriages

        // Next is hidden on the last train and previous on the first, matching the bounds
        // btnNextTrain and btnPrevTrain keep.
        if(SavingsManager.CurrentTrain >= (trains.Length - 1)) {
            nextTrainButton.SetActive(false);
        } else {
            nextTrainButton.SetActive(true);
        }
        if(SavingsManager.CurrentTrain < 1) {
            prevTrainButton.SetActive(false);
        } else {
            prevTrainButton.SetActive(true);
        }

        // Publishes the selected index and every train's levels to Global on each redraw.
        Global.TrainSelect = SavingsManager.CurrentTrain;

        SaveLocalData();
    }

    /// <summary>
    /// Cells below activated get segmentOn, cells below max get segmentOff, and cells from max up
    /// to maxCells are disabled and hidden; the second loop hides any cells past maxCells. With
    /// activated 1, max 3, maxCells 3 and 5 cells: cell 0 on, cells 1 and 2 off, cells 3 and 4
    /// hidden.
    /// </summary>
    private void SetBar(Image[] cells, int activated, int max, int maxCells) {
        int i = 0;
        for(; i < cells.Length && i < maxCells; i++) {
            cells[i].gameObject.SetActive(true);
            if(i < activated) {
                cells[i].sprite = segmentOn;
            } else if(i < max) {
                cells[i].sprite = segmentOff;
            } else {
                cells[i].sprite = segmentDisabled;
                cells[i].gameObject.SetActive(false);
            }
        }
        for(; i < cells.Length; i++) {
            cells[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Get the parameters for the train that is currently selected
    /// </summary>
    /// <returns>If they've ever been saved, the stored values.
    /// Otherwise, the defaults for that train</returns>
    private TrainParams GetCurrentTrainParams() {
        var trainParams = trains[SavingsManager.CurrentTrain];

        if(SavingsManager.IsTrainSaved(SavingsManager.CurrentTrain)) {
            SavingsManager.ReadTrainInfo(SavingsManager.CurrentTrain, ref trainParams);
        } else {
            // For first launch
            SavingsManager.WriteTrainInfo(SavingsManager.CurrentTrain, trainParams);
        }
        
        return trainParams;
    }


    /// <summary>
    /// For each train, reads its saved values or saves its defaults, then copies the levels into
    /// Global.train at the same index. vagoncount is the carriage level plus one, so carriage level
    /// 0 gives 1.
    /// </summary>
    public void SaveLocalData() {
        for(int i = 0; i < trains.Length; i++) {
            var trainParams = trains[i];

            if(SavingsManager.IsTrainSaved(i)) {
                SavingsManager.ReadTrainInfo(i, ref trainParams);
            } else {
                SavingsManager.WriteTrainInfo(i, trainParams);
            }
            
            Global.train[i].engine = trainParams.engine.currentLevel;
            Global.train[i].breakes = trainParams.brakes.currentLevel;
            Global.train[i].speed = trainParams.maxSpeed.currentLevel;
            Global.train[i].vagoncount = trainParams.carriages.currentLevel + 1;
        }
    }

    #region button actions

    /// <summary>
    /// id 0 is engine, 1 brakes, 2 max speed, 3 carriages; any other id logs an error and changes
    /// nothing. A successful upgrade subtracts the cost, raises the level, saves, redraws, then
    /// sends the analytics event and counts toward the ads counter.
    /// </summary>
    public void btnUpgrade(int id) {
        var trainParams = GetCurrentTrainParams();
        TrainParameter param;

        switch(id) {
            case 0:
                param = trainParams.engine;
                break;
            case 1:
                param = trainParams.brakes;
                break;
            case 2:
                param = trainParams.maxSpeed;
                break;
            case 3:
                param = trainParams.carriages;
                break;
            default:
                Debug.LogError("Откуда такой параметр?? [ " + id + " ]");
                return;
        }

        // Example: level 1 with upgradeCost {50, 120, 300} and 200 scores costs 120, leaving 80
        // scores and level 2.
        if(param.upgradeCost[param.currentLevel] <= SavingsManager.Scores) {
            SavingsManager.Scores -= param.upgradeCost[param.currentLevel];
            param.currentLevel++;
            SavingsManager.WriteTrainInfo(SavingsManager.CurrentTrain, trainParams);
            UpdateShop();

            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "UpgradeParameter");

            adsUpgradeCounter.Add();
        }
    }

    /// <summary>
    /// id is the carriage slot, the same index UpdateShop uses for the capacity labels and buttons.
    /// The charge uses the same 100 + 50 * capacity formula as the shown price; with too few scores
    /// nothing happens.
    /// </summary>
    public void btnUpgradeCapacity(int id) {
        var trainInfo = GetCurrentTrainParams();
        int price = 100 + 50 * trainInfo.carriagesCapacity[id];

        if(SavingsManager.Scores >= price) {
            SavingsManager.Scores -= price;
            trainInfo.carriagesCapacity[id]++;
            SavingsManager.WriteTrainInfo(SavingsManager.CurrentTrain, trainInfo);
            UpdateShop();

            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "UpgradeCapacity");

            adsUpgradeCounter.Add();
        }
    }

    /// <summary>
    /// Charges the train's price, marks it owned and saves it, then reports an event named with the
    /// Bus_ prefix and calls the ad Show method directly rather than through the counter.
    /// </summary>
    public void btnBuyTrain() {
        var curTrainParams = GetCurrentTrainParams();

        if(SavingsManager.Scores >= curTrainParams.price) {
            SavingsManager.Scores -= curTrainParams.price;
            curTrainParams.isOwned = true;
            SavingsManager.WriteTrainInfo(SavingsManager.CurrentTrain, curTrainParams);
            UpdateShop();

            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "Bus_" + curTrainParams.name);
            GBNHZshow.Instance.Show();
        }
    }

    /// <summary>
    /// Moves to the next train only while it is not the last; UpdateShop runs either way so the
    /// screen matches the stored index.
    /// </summary>
    public void btnNextTrain() {
        if(SavingsManager.CurrentTrain < (trains.Length - 1)) {
            SavingsManager.CurrentTrain++;
        }
        UpdateShop();
    }

    public void btnPrevTrain() {
        if(SavingsManager.CurrentTrain > 0) {
            SavingsManager.CurrentTrain--;
        }
        UpdateShop();
    }

    #endregion

    /// <summary>
    /// Records location 2 as bought through SavingsManager and unlocks the linked level button in
    /// the same step.
    /// </summary>
    public void UnlockRewardedLevel() {
        SavingsManager.BuyLocation(2);
        rewardedLevel.SetLocked(false);
    }
}
