/*
 * Runs the store screen. On enable it refreshes the top bar totals, the shown gun's lock or buy
 * panel, its capacity and damage bars, its fully upgraded markers and the stability bar, then
 * subscribes the button handlers that OnDisable removes. Each purchase compares PreferenceManager
 * cash or coins with a cost computed from the stored stat. If there is enough, it deducts the
 * cost, saves the upgrade and redraws; if not, it opens the top bar's cash or gems view. Every
 * button handler does nothing while Constants.isEnergyBarTweening is set; tweenPlay sets that
 * flag, and startLevelCode clears it just before loading LoadingScene.
 */
using UnityEngine;

public class NewStoreScript : MonoBehaviour
{
    /// <summary>
    /// OnStorePlayPressed is raised just before the loading scene starts. OnGunUpgraded and
    /// OnShieldUpgraded are raised on a paid upgrade only while the store tutorial has not been
    /// shown, and only when they have listeners; the stability upgrade also raises OnGunUpgraded.
    /// </summary>
    public static event System.Action OnStorePlayPressed;
    public static event System.Action OnGunUpgraded;
    public static event System.Action OnShieldUpgraded;

    public TopBarScript topBar;
    public GameObject panelMain;
    public GameObject panelGunUpgrade;
    public GameObject panelShipUpgrade;

    public tk2dUIItem btnGunUpgrade;
    public tk2dUIItem btnShipUpgrade;

    public TextMesh txtHealthUpgradeCost;
    public TextMesh txtShieldUpgradeCost;
    public TextMesh txtHealthLvl;
    public TextMesh txtShieldLvl;


    public TextMesh txtGunUpgradeCost;
    public TextMesh txtGunPrice;
    public TextMesh txtGunDamageCost;
    public TextMesh txtGunCapacityCost;
    public TextMesh txtShipStabilityCost;
    public TextMesh txtGunTitle;


    public GameObject selectedSprite;
    public GameObject lockSprite;
    public GameObject gunUpgradeBarSprite;
    public GameObject gunDamageBar;
    public GameObject gunCapacityBar;
    public GameObject shipStabilityBar;
    public GameObject GunUpgradePanel;
    public GameObject GunBuyPanel;
    public GameObject GunsModelParent;
    public GameObject[] GunsModelArray;

    public tk2dUIItem btnBack;
    public tk2dUIItem btnGunLeft;
    public tk2dUIItem btnGunRight;
    public tk2dUIItem btnHealthUpgrade;
    public tk2dUIItem btnShieldUpgrade;
    public tk2dUIItem btnUpgradeStability;
    public tk2dUIItem btnUpgradeGunCapacity;
    public tk2dUIItem btnUpgradeGunDamage;
    public tk2dUIItem btnBuyGun;
    public tk2dUIItem btnPlay;
    public tk2dUIItem btnSelect;

    public GameObject fullyUpgradedCapacity;
    public GameObject fullyUpgradedDamage;
    public GameObject fullyUpgradedStability;
    public AudioSource upgradeSound;

    /// <summary>
    /// Zero-based index of the gun on display, used for GunsModelArray, gunNames and gunCoinPrice.
    /// PreferenceManager gun ids are one-based, which is why most calls pass gunMoveCounter + 1.
    /// The arrow handlers keep it between 0 and GunsModelArray.Length - 1.
    /// </summary>
    private int gunMoveCounter = 0;

    public GameObject EnergyWarningDialog;
    public TextMesh gunCapacity;

    

    void Awake()
    {
    }

    void OnEnable()
    {
        Constants.Current_Scene = Constants.Android_Scene.STORE;
        GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store");
        updateCashCoin();
        Constants.IsFirstTime = true;
        checkGunsUnlocked();
        updateHealthStabilityText();
        // checkGunsUnlocked has already drawn these bars. gunFullyUpgraded then swaps each gun
        // upgrade button for its maxed marker where the stored stat has reached its cap.
        updateCapacityBar(gunMoveCounter + 1);
        updateDamageBar(gunMoveCounter + 1);
        gunFullyUpgraded(gunMoveCounter + 1);
        updateShipStabilityBar();

        // Each += here has a matching -= in OnDisable, so turning the store off and on again does
        // not stack duplicate handlers on the buttons.
        btnGunUpgrade.OnClick += OnGunUpgradeClicked;
        btnShipUpgrade.OnClick += OnShipUpgradeClicked;
        btnBack.OnClick += onBackPressed;
        btnGunLeft.OnClick += onGunLeftPressed;
        btnGunRight.OnClick += onGunRightPressed;
        btnHealthUpgrade.OnClick += onHealthUpgradePressed;
        btnShieldUpgrade.OnClick += onShieldUpgradePressed;
        btnUpgradeGunCapacity.OnClick += onUpgradeGunCapacityPressed;
        btnUpgradeGunDamage.OnClick += onUpgradeGunDamagePressed;
        btnUpgradeStability.OnClick += OnStabilityPressed;
        btnBuyGun.OnClick += onBuyGunPressed;
        btnSelect.OnClick += onSelectGunPressed;
        btnPlay.OnClick += onPlayPressed;
    }

    void OnDisable()
    {
        btnBack.OnClick -= onBackPressed;
        btnGunLeft.OnClick -= onGunLeftPressed;
        btnGunRight.OnClick -= onGunRightPressed;
        btnHealthUpgrade.OnClick -= onHealthUpgradePressed;
        btnShieldUpgrade.OnClick -= onShieldUpgradePressed;
        btnUpgradeGunCapacity.OnClick -= onUpgradeGunCapacityPressed;
        btnUpgradeGunDamage.OnClick -= onUpgradeGunDamagePressed;
        btnUpgradeStability.OnClick -= OnStabilityPressed;
        btnBuyGun.OnClick -= onBuyGunPressed;
        btnSelect.OnClick -= onSelectGunPressed;
        btnPlay.OnClick -= onPlayPressed;
        btnGunUpgrade.OnClick -= OnGunUpgradeClicked;
        btnShipUpgrade.OnClick -= OnShipUpgradeClicked;
    }

    void OnGunUpgradeClicked()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Swaps the main panel for the gun upgrade panel and records the new scene in both
        // Current_Scene and prevScene.
        panelMain.SetActive(false);
        panelGunUpgrade.SetActive(true);
        Constants.Current_Scene = Constants.Android_Scene.STORE_GUNUPGRADE;
        Constants.prevScene = Constants.Android_Scene.STORE_GUNUPGRADE;
    }

    void OnShipUpgradeClicked()
    {
        if (Constants.isEnergyBarTweening)
            return;

        Constants.prevScene = Constants.Android_Scene.STORE_SHIPUPGRADE;
        Constants.Current_Scene = Constants.Android_Scene.STORE_SHIPUPGRADE;
        panelMain.SetActive(false);
        panelShipUpgrade.SetActive(true);
    }

    void onPlayPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        tweenPlay();
    }

    void onBackPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // The store object is turned off before the Menus scene loads, which also runs OnDisable
        // and unsubscribes the buttons.
        gameObject.SetActive(false);
        Constants.Current_Scene = Constants.Android_Scene.MENU;
        Application.LoadLevel("Menus");
    }

    void onGunLeftPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // At index 0 nothing happens. Otherwise the current model is hidden and the previous one
        // shown. Then checkGunsUnlocked redraws the lock, selection and bars for the new gun. The
        // left arrow hides on reaching the first gun, and the right arrow is shown again because
        // there is now a gun to its right.
        if (gunMoveCounter != 0)
        {
            GunsModelArray[gunMoveCounter].SetActive(false);
            gunMoveCounter--;
            GunsModelArray[gunMoveCounter].SetActive(true);
            checkGunsUnlocked();
            txtGunTitle.text = STATCONSTANTS.gunNames[gunMoveCounter];
            if (gunMoveCounter == 0)
            {
                btnGunLeft.gameObject.SetActive(false);
            }
            gunFullyUpgraded(gunMoveCounter + 1);
            btnGunRight.gameObject.SetActive(true);
        }
    }

    void onGunRightPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Mirrors the left arrow. For example, with four models, stepping from index 2 to 3 hides
        // the right arrow because 3 equals Length - 1.
        if (gunMoveCounter < GunsModelArray.Length - 1)
        {
            GunsModelArray[gunMoveCounter].SetActive(false);
            gunMoveCounter++;
            GunsModelArray[gunMoveCounter].SetActive(true);
            checkGunsUnlocked();
            txtGunTitle.text = STATCONSTANTS.gunNames[gunMoveCounter];  
            if (gunMoveCounter == GunsModelArray.Length - 1)
            {
                btnGunRight.gameObject.SetActive(false);
            }
            gunFullyUpgraded(gunMoveCounter + 1);
            btnGunLeft.gameObject.SetActive(true);
        }
    }

    void onHealthUpgradePressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Health is bought with cash in steps of 10. For example, at health 100 the cost is 700.
        // After buying, health is 110, the next cost is 1400 and the level text reads 2.
        int healthUpgradeCost = getHealthCost();
        if (PreferenceManager.getPlayerCash() >= healthUpgradeCost)
        {
            GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Upgrade:Health");
            PreferenceManager.UpdatePlayerHealth(10);
            PreferenceManager.decrementPlayerCash(healthUpgradeCost);
            updateHealthStabilityText();
            updateCashCoin();
            Methods.playSound(upgradeSound);
            PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_FIRST_UPGRADE_PLACEHOLDER");
        }
        else
        {
            // A shortfall in cash sets CashSelected to true before the top bar's cash view opens;
            // the coin-priced handlers set it to false instead.
            Constants.CashSelected = true;
            Constants.isFromCashBought = true;
            topBar.showCashDirect();
        }
    }

    void onShieldUpgradePressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // The shield level is bought with coins, one level at a time; getInvulCost sets the price
        // from the current level.
        int invulCost = getInvulCost();
        if (PreferenceManager.getPlayerCoins() >= invulCost)
        {
            // The tutorial event fires before the coins are spent and the level is saved.
            if (!PreferenceManager.getStoreTutorialShown() && OnShieldUpgraded != null)
                OnShieldUpgraded();

            GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Upgrade:Invulnerability");
            PreferenceManager.upgradeInvisiabilityLevel(1);
            PreferenceManager.decrementPlayerCoins(invulCost);
            updateHealthStabilityText();
            updateCashCoin();
            Methods.playSound(upgradeSound);
            PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_FIRST_UPGRADE_PLACEHOLDER");
        }
        else
        {
            Constants.CashSelected = false;
            Constants.isFromCashBought = true;
            topBar.showCashDirect();
        }
    }

    void onSelectGunPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Only an unlocked gun can be selected. Its one-based id is saved and the selected marker
        // is shown; checkGunsUnlocked hides that marker again when the player moves to another
        // gun.
        if (PreferenceManager.getIsGunUnLocked(gunMoveCounter + 1))
        {
            PreferenceManager.setSelectedGun(gunMoveCounter + 1);
            selectedSprite.SetActive(true);
        }
    }

    void onUpgradeGunCapacityPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // The price is read before the upgrade, so it reflects the current capacity. Cash is
        // deducted first, then the capacity grows by STATCONSTANTS.capacityStep. The bar and price
        // text are redrawn, and gunFullyUpgraded hides the button once the cap is reached.
        int gunUpgradeCost = getGunCapacityPrice(gunMoveCounter + 1);
        if (PreferenceManager.getPlayerCash() >= gunUpgradeCost)
        {
            if (!PreferenceManager.getStoreTutorialShown() && OnGunUpgraded != null)
                OnGunUpgraded();

            PreferenceManager.decrementPlayerCash(gunUpgradeCost);
            GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Upgrade:Gun" + (gunMoveCounter + 1).ToString());
            updateCashCoin();
            PreferenceManager.upgradeGunCapacity(gunMoveCounter + 1, STATCONSTANTS.capacityStep);
            updateCapacityBar(gunMoveCounter + 1);
            gunFullyUpgraded(gunMoveCounter + 1);
            Methods.playSound(upgradeSound);
            PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_FIRST_UPGRADE_PLACEHOLDER");
        }
        else
        {
            Constants.CashSelected = true;
            Constants.isFromCashBought = true;
            topBar.showCashDirect();
        }
    }

    void onUpgradeGunDamagePressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Same flow as the capacity upgrade, but for damage. The gun's damage grows by
        // STATCONSTANTS.damageStep and the damage bar and button are refreshed.
        int gunUpgradeCost = getGunDamagePrice(gunMoveCounter + 1);
        if (PreferenceManager.getPlayerCash() >= gunUpgradeCost)
        {
            if (!PreferenceManager.getStoreTutorialShown() && OnGunUpgraded != null)
                OnGunUpgraded();

            PreferenceManager.decrementPlayerCash(gunUpgradeCost);
            GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Upgrade:Gun" + (gunMoveCounter + 1).ToString());
            updateCashCoin();
            PreferenceManager.upgradeGunDamage(gunMoveCounter + 1, STATCONSTANTS.damageStep);
            updateDamageBar(gunMoveCounter + 1);
            gunFullyUpgraded(gunMoveCounter + 1);
            Methods.playSound(upgradeSound);
            PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_FIRST_UPGRADE_PLACEHOLDER");
        }
        else
        {
            Constants.CashSelected = true;
            Constants.isFromCashBought = true;
            topBar.showCashDirect();
        }
    }

    void OnStabilityPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Lower stability values count as further upgraded. stabilityFullyUpgraded treats a value
        // at or below ShipMinStability as maxed.
        int shipStabilityPrice = getShipStabilityPrice();
        if (PreferenceManager.getPlayerCash() >= shipStabilityPrice)
        {
            if (!PreferenceManager.getStoreTutorialShown() && OnGunUpgraded != null)
                OnGunUpgraded();

            PreferenceManager.decrementPlayerCash(shipStabilityPrice);
            GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Upgrade:Stability");
            updateCashCoin();
            PreferenceManager.upgradeShipStability();
            updateShipStabilityBar();
            stabilityFullyUpgraded();
            Methods.playSound(upgradeSound);
            PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_FIRST_UPGRADE_PLACEHOLDER");
        }
        else
        {
            Constants.CashSelected = true;
            Constants.isFromCashBought = true;
            topBar.showCashDirect();
        }
    }

    /// <summary>
    /// This method only ever hides the stability button; nothing in this class shows it again.
    /// </summary>
    void stabilityFullyUpgraded()
    {
        if (PreferenceManager.getShipStability() <= STATCONSTANTS.ShipMinStability)
        {
            fullyUpgradedStability.SetActive(true);
            btnUpgradeStability.gameObject.SetActive(false);
        }
    }

    void onBuyGunPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // The gun price in coins is read by the zero-based index, while the unlock is saved under
        // the one-based id. On success the buy panel and lock give way to the upgrade panel. The
        // all-guns achievement needs ids 2, 3 and 4 unlocked; id 1 is not checked. A shortfall
        // opens the gems view.
        if (PreferenceManager.getPlayerCoins() >= STATCONSTANTS.gunCoinPrice[gunMoveCounter])
        {
            GunBuyPanel.SetActive(false);
            lockSprite.SetActive(false);
            GunUpgradePanel.SetActive(true);
            PreferenceManager.setIsGunUnLocked(gunMoveCounter + 1, true);
            PreferenceManager.decrementPlayerCoins(STATCONSTANTS.gunCoinPrice[gunMoveCounter]);
            updateCashCoin();
            Methods.playSound(upgradeSound);
            if (PreferenceManager.getIsGunUnLocked(2) && PreferenceManager.getIsGunUnLocked(3) && PreferenceManager.getIsGunUnLocked(4))
            {
                PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_ALL_GUNS_UNLOCKED_PLACEHOLDER");
            }
            GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Buy:Gun" + (gunMoveCounter + 1).ToString());
        }
        else
        {
            Constants.CashSelected = false;
            Constants.isFromCashBought = true;
            topBar.showGemsDirect();
        }
    }

    public void updateCashCoin()
    {
        topBar.updateCashAndGems();
    }

    public void updateHealthStabilityText()
    {
        // The level shown is health / 10 - 9 with integer division, so health 100 shows 1 and
        // health 150 shows 6.
        txtHealthLvl.text = ((PreferenceManager.getPlayeHealth() / 10) - 9).ToString();
        txtShieldLvl.text = PreferenceManager.getInvisiabilityLevel().ToString();

        txtHealthUpgradeCost.text = getHealthCost().ToString();
        txtShieldUpgradeCost.text = getInvulCost().ToString();
        txtShipStabilityCost.text = getShipStabilityPrice().ToString();

        stabilityFullyUpgraded();
    }

    public void checkGunsUnlocked()
    {
        // A locked gun shows its coin price, the lock sprite and the buy panel. An unlocked gun
        // shows the upgrade panel instead.
        if (PreferenceManager.getIsGunUnLocked(gunMoveCounter + 1))
        {
            lockSprite.SetActive(false);
            GunBuyPanel.SetActive(false);
            GunUpgradePanel.SetActive(true);
        }
        else
        {
            txtGunPrice.text = STATCONSTANTS.gunCoinPrice[gunMoveCounter].ToString();
            lockSprite.SetActive(true);
            GunBuyPanel.SetActive(true);
            GunUpgradePanel.SetActive(false);
        }

        // The selected marker is shown only when the gun on display is the saved selection.
        if (gunMoveCounter + 1 == PreferenceManager.getSelectedGun())
        {
            selectedSprite.SetActive(true);
        }
        else
        {
            selectedSprite.SetActive(false);
        }

        updateCapacityBar(gunMoveCounter + 1);
        updateDamageBar(gunMoveCounter + 1);
    }

    public int getHealthCost()
    {
        // Price is 700 plus 700 for each full 10 health above 100. For example, health 130 gives
        // 700 + 3 * 700 = 2800. Integer division means health 105 still costs 700.
        return 700 + ((PreferenceManager.getPlayeHealth() - 100) / 10 * 700);
    }

    public int getInvulCost()
    {
        // Price is 11 plus the level times a tiered step. For example, level 5 gives 11 + 5 * 2 =
        // 21, level 6 gives 11 + 6 * 3 = 29, and level 12 gives 11 + 12 * 4 = 59.
        return 11 + (PreferenceManager.getInvisiabilityLevel() * getPowerCoinStep(PreferenceManager.getInvisiabilityLevel()));
    }

    int getPowerCoinStep(int powerLevel)
    {
        // The step is 2 below level 6, 3 from level 6 to 11, and 4 from level 12 up.
        if (powerLevel >= 12)
            return 4;
        else if (powerLevel >= 6)
            return 3;
        else
            return 2;
    }

    public float getReloadTime(int id)
    {
        // Ids outside 1 to 4 return -1.
        if (id == 1)
            return PreferenceManager.getAirGunReloadTime1();
        else if (id == 2)
            return PreferenceManager.getAirGunReloadTime2();
        else if (id == 3)
            return PreferenceManager.getAirGunReloadTime3();
        else if (id == 4)
            return PreferenceManager.getAirGunReloadTime4();
        else
            return -1;
    }


    public void upgradeReloadTime(int id)
    {
        // Ids outside 1 to 4 change nothing.
        if (id == 1)
            PreferenceManager.upgradeAirGunReloadTime1();
        if (id == 2)
            PreferenceManager.upgradeAirGunReloadTime2();
        if (id == 3)
            PreferenceManager.upgradeAirGunReloadTime3();
        if (id == 4)
            PreferenceManager.upgradeAirGunReloadTime4();
        
    }

    public void updateShipStabilityBar()
    {
        float shipStabilityMin = STATCONSTANTS.ShipBaseStability;
        float shipStabilityMax = STATCONSTANTS.ShipMinStability;
        // The bar is empty at ShipBaseStability and full at ShipMinStability. For example, with a
        // base of 10, a minimum of 2 and stability 6, the width is 1 - (2 - 6) / (2 - 10) = 0.5.
        float remappedAmount = 1 - (shipStabilityMax - PreferenceManager.getShipStability()) / (shipStabilityMax - shipStabilityMin);
        shipStabilityBar.transform.localScale = new Vector3(remappedAmount, 1, 1);

        txtShipStabilityCost.text = getShipStabilityPrice().ToString();
    }

    public void updateDamageBar(int id)
    {
        float gunMin = STATCONSTANTS.GunMinDamage[id - 1];
        float gunMax = STATCONSTANTS.GunMaxDamage[id - 1];
        float gunVal = PreferenceManager.getGunDamage(id);
        // The bar width is the damage's fraction of its min to max range. For example, min 10, max
        // 30 and damage 20 give 0.5.
        float remappedVal = (gunVal - gunMin)/ (gunMax - gunMin);
        gunDamageBar.transform.localScale = new Vector3(remappedVal, 1, 1);

        txtGunDamageCost.text = getGunDamagePrice(id).ToString();
    }

    public void updateCapacityBar(int id)
    {
        print("id : " + id);
        int gunMin = STATCONSTANTS.GunMinCapacity[id - 1];
        int gunMax = STATCONSTANTS.GunMaxCapacity[id - 1];
        int gunVal = PreferenceManager.getGunCapacity(id);
        gunCapacity.text = gunVal + " / " + gunMax;
        // The int difference is cast to float before dividing; otherwise a partly upgraded gun
        // would truncate to 0. For example, min 5, max 15 and capacity 10 give 0.5, and the text
        // reads "10 / 15".
        float remappedVal = (float)(gunVal - gunMin) / (gunMax - gunMin);
        gunCapacityBar.transform.localScale = new Vector3(remappedVal, 1, 1);

        txtGunCapacityCost.text = getGunCapacityPrice(id).ToString();
    }

    public int getGunUpgradePrice(int id)
    {
        // The price is the base plus the reload time already gained below GunMaxReloadTime, times
        // the step. The int cast truncates any fraction.
        return (int) (STATCONSTANTS.GunRateBasePrice[id - 1] +  ((STATCONSTANTS.GunMaxReloadTime[id - 1]  - getReloadTime(id)) * STATCONSTANTS.GunRatePriceStep[id - 1]));
    }

    public int getGunDamagePrice(int id)
    {
        float gunMin = STATCONSTANTS.GunMinDamage[id - 1];
        float gunMax = STATCONSTANTS.GunMaxDamage[id - 1];
        float gunVal = PreferenceManager.getGunDamage(id);
        float remappedVal = (gunVal - gunMin) / (gunMax - gunMin);
        // The price grows with how far the damage is through its range, then rounds up. For
        // example, base 100, step 50 and fraction 0.33 give 116.5, which rounds up to 117.
        float upgradePrice = Mathf.Ceil(STATCONSTANTS.GunDamageBasePrice[id - 1] + remappedVal * STATCONSTANTS.GunDamagePriceStep[id - 1]);
        return (int)upgradePrice;
    }

    public int getGunCapacityPrice(int id)
    {
        int gunMin = STATCONSTANTS.GunMinCapacity[id - 1];
        int gunMax = STATCONSTANTS.GunMaxCapacity[id - 1];
        int gunVal = PreferenceManager.getGunCapacity(id);
        // Capacity price uses capacity divided by max, not by the min to max range. For example,
        // capacity 10 of 20 with base 100 and step 50 gives 125.
        float remappedVal = (float)gunVal / gunMax;
        float upgradePrice = Mathf.Ceil(STATCONSTANTS.GunCapacityBasePrice[id - 1] + remappedVal * STATCONSTANTS.GunCapacityPriceStep[id - 1]);
        return (int)upgradePrice;
    }

    public int getGunReloadPrice(int id)
    {
        float reloadTimeMin = STATCONSTANTS.GunMaxReloadTime[id - 1];
        float reloadTimeMax = STATCONSTANTS.GunMinReloadTime[id - 1];
        float reloadTime = getReloadTime(id);
        // The Methods.getPercentage result is multiplied by 100 before the step is applied, and
        // the total is rounded up.
        float remappedAmount = 100 * Methods.getPercentage(reloadTimeMax, reloadTimeMin, reloadTime);
        float upgradePrice = Mathf.Ceil(STATCONSTANTS.GunRateBasePrice[id - 1] + remappedAmount * STATCONSTANTS.GunRatePriceStep[id - 1]);
        return (int)upgradePrice;
    }

    public int getShipStabilityPrice()
    {
        float shipStabilityMin = STATCONSTANTS.ShipBaseStability;
        float shipStabilityMax = STATCONSTANTS.ShipMinStability;
        float shipStability = PreferenceManager.getShipStability();
        // Same pattern as the reload price: the getPercentage result times 100, times the step,
        // plus the base, rounded up.
        float remappedAmount = Methods.getPercentage(shipStabilityMax, shipStabilityMin, shipStability);
        remappedAmount *= 100;
        float upgradePrice = Mathf.Ceil(STATCONSTANTS.ShipStabilityBasePrice + remappedAmount * STATCONSTANTS.ShipStabilityPriceStep);
        return (int)upgradePrice;
    }

    void gunFullyUpgraded(int id)
    {
        // Both states are set in each direction because the gun on display changes. A maxed gun
        // must not leave its marker showing when the next gun is not maxed.
        if (PreferenceManager.getGunCapacity(id) >= STATCONSTANTS.GunMaxCapacity[id - 1])
        {
            fullyUpgradedCapacity.SetActive(true);
            btnUpgradeGunCapacity.gameObject.SetActive(false);
        }
        else
        {
            fullyUpgradedCapacity.SetActive(false);
            btnUpgradeGunCapacity.gameObject.SetActive(true);
        }

        if (PreferenceManager.getGunDamage(id) >= STATCONSTANTS.GunMaxDamage[id - 1])
        {
            fullyUpgradedDamage.SetActive(true);
            btnUpgradeGunDamage.gameObject.SetActive(false);
        }
        else
        {
            fullyUpgradedDamage.SetActive(false);
            btnUpgradeGunDamage.gameObject.SetActive(true);
        }

        // The achievement checks run on every refresh, including when the player only browses
        // between guns.
        firstGunFullyUpgraded();

        fullyUpgradedAllGuns();
    }

    void tweenPlay()
    {
        // Without energy, the warning dialog opens and no tween starts.
        if (!EnergyHandler.Instance.isEnergyAvailable())
        {
            EnergyWarningDialog.SetActive(true);
            return;
        }
        
        // The flag is set before energy is consumed, so every button handler ignores presses until
        // startLevelCode clears it.
        Constants.isEnergyBarTweening = true;

        topBar.energyBarUpdate(false);

        EnergyHandler.Instance.consumeEnergyForLevel();

        Vector3 localScale = topBar.energyBar.transform.localScale;
        // The bar's y scale grows to 3 over 0.25 s, with one repeat. On completion it shrinks to
        // the new energy level.
        LeanTween.scale(topBar.energyBar, new Vector3(localScale.x, 3f, localScale.z), 0.25f).setRepeat(1).setLoopClamp().setOnComplete(reduceEnergyBar);
    }

    void reduceEnergyBar()
    {
        // The x scale comes from getEnergyInPercent after consumeEnergyForLevel has run, and y
        // goes back to 1. When this 0.5 s tween finishes, the level starts.
        Vector3 localScale = new Vector3(EnergyHandler.GetInstance().getEnergyInPercent(), 1f, 1f);
        LeanTween.scale(topBar.energyBar, localScale, 0.5f).setOnComplete(startLevelCode);
    }

    void startLevelCode()
    {
        // The flag is cleared and the bar update is restored before the scene change.
        Constants.isEnergyBarTweening = false;
        topBar.energyBarUpdate(true);

        if (OnStorePlayPressed != null)
            OnStorePlayPressed();
        Constants.Current_Scene = Constants.Android_Scene.LOADING;
        Application.LoadLevel("LoadingScene");
    }

    void EnergyWarningDialogYesButtonCallback()
    {
        // Refilling energy costs 10 coins. Without enough coins the gems view opens. The dialog
        // closes in both cases.
        if (PreferenceManager.getPlayerCoins() >= 10)
        {
            EnergyHandler.Instance.fillFullEnergy();
            PreferenceManager.decrementPlayerCoins(10);
            topBar.updateCashAndGems();
        }
        else
        {
            topBar.showGemsDirect();
        }
        EnergyWarningDialog.SetActive(false);
    }

    void EnergyWarningDialogCancelButtonCallback()
    {
        EnergyWarningDialog.SetActive(false);
    }

    void firstGunFullyUpgraded()
    {
        // Only gun id 1 is checked; it must have both capacity and damage at their caps.
        int gunID = 1;
        bool isCapacity = PreferenceManager.getGunCapacity(gunID) >= STATCONSTANTS.GunMaxCapacity[gunID - 1];
        bool isDamage = PreferenceManager.getGunDamage(gunID) >= STATCONSTANTS.GunMaxDamage[gunID - 1];

        if (isCapacity && isDamage)
        {
            PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_FIRST_GUN_FULLY_UPGRADED_PLACEHOLDER");
        }
    }

    void fullyUpgradedAllGuns()
    {
        bool ifGunMaxed = false;
        // Loops over ids 1 to 4 and stops at the first gun not fully upgraded, so the flag stays
        // true only if all four are maxed. For example, if gun 2 is short, the loop ends at i = 2
        // with false.
        for (int i = 1; i <= 4; i++)
        {
            bool isCapacity = PreferenceManager.getGunCapacity(i) >= STATCONSTANTS.GunMaxCapacity[i - 1];
            bool isDamage = PreferenceManager.getGunDamage(i) >= STATCONSTANTS.GunMaxDamage[i - 1];
            if (isCapacity && isDamage)
            {
                ifGunMaxed = true;
            }
            else
            {
                ifGunMaxed = false;
                break;
            }
        }

        if (ifGunMaxed)
        {
            PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_ALL_GUNS_FULLY_UPGRADED_PLACEHOLDER");
        }
    }
}
