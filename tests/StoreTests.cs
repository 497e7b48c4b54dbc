/*
 * Exercises the store's gun and ship panels and the energy system, reading both the saved
 * preferences and the on-screen texts, bar scales and shown panels. Most tests start from a new
 * player's save (300 cash, 20 coins, energy 50, per the defaults test) and trace each purchase
 * against it, so the expected numbers are differences from those values. OpenStore is the usual
 * entry point; the price and limit tests instead call the store script and PreferenceManager
 * directly.
 */
using System;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// A null panel leaves the store on its first page, where StorePlay and StoreBack are tapped.
    /// </summary>
    static void OpenStore(string panel)
    {
        Load("Menus");
        Tap("Store");
        if (panel != null) Tap(panel);
    }

    [Fact] // Title, lock, price, selected mark, bars and costs follow the gun shown.
    public void BrowsingGunsShowsEachGunsState()
    {
        // Adding 10 damage to gun 1 puts it halfway along its bar (0.5) with a next damage price
        // of 300, the same as step 1 of the price table test.
        PreferenceManager.upgradeGunDamage(1, 10);
        OpenStore("GunUpgrade");
        Assert.Equal("Air Gun", Text("GunTitle"));
        // The first gun starts unlocked and selected, and the left arrow is hidden at the first
        // gun.
        Assert.True(Shown("SelectedSprite") && !Shown("LockSprite") && !Shown("GunLeft"));
        Assert.Equal(0.5f, Scale("DamageBar").x);
        Assert.Equal("300", Text("DamageCost"));
        Tap("GunRight");
        Assert.Equal("Rifle", Text("GunTitle"));
        Assert.True(Shown("LockSprite") && !Shown("SelectedSprite") && Shown("GunLeft"));
        Assert.True(Shown("GunModel2") && !Shown("GunModel1"));
        Assert.Equal("30", Text("GunPrice"));
        // Gun 2 has no damage upgrades, so its bar is empty and its damage price is its own base,
        // 250.
        Assert.Equal(0f, Get<NewStoreScript>().gunDamageBar.transform.localScale.x);
        Assert.Equal("250", Get<NewStoreScript>().txtGunDamageCost.text);
        Tap("GunRight");
        Tap("GunRight");
        Assert.Equal("Heavy Gun", Text("GunTitle"));
        Assert.Equal("100", Text("GunPrice"));
        // Three right taps reach the fourth gun, where the right arrow is hidden; three left taps
        // return to the first gun with its bar unchanged.
        Assert.False(Shown("GunRight"));
        Tap("GunLeft");
        Tap("GunLeft");
        Tap("GunLeft");
        Assert.Equal("Air Gun", Text("GunTitle"));
        Assert.Equal(0.5f, Scale("DamageBar").x);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // Too few coins opens the gems shop; enough buys the gun, which can then be selected.
    public void BuyingAndSelectingAGun()
    {
        OpenStore("GunUpgrade");
        Tap("GunRight");
        // Gun 2 costs 30 coins, and the new player's 20 are too few, so the tap opens the gems
        // shop and the gun stays locked.
        Assert.True(Tap("BuyGun"));
        Assert.True(Shown("GemsShop") && !Shown("CashShop"));
        Assert.False(PreferenceManager.getIsGunUnLocked(2));
        PreferenceManager.incrementPlayerCoins(20);
        // With 40 coins the purchase goes through: 40 - 30 = 10, both saved and shown.
        Tap("BuyGun");
        Assert.True(PreferenceManager.getIsGunUnLocked(2));
        Assert.Equal(10, PreferenceManager.getPlayerCoins());
        Assert.Equal("10", Text("Coins"));
        Assert.False(Shown("LockSprite"));
        Assert.True(Tap("SelectGun"));
        Assert.Equal(2, PreferenceManager.getSelectedGun());
        Assert.True(Shown("SelectedSprite"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // Upgrades spend cash and move bars and costs; too little cash opens the cash shop; full shows its mark.
    public void UpgradingAGun()
    {
        OpenStore("GunUpgrade");
        // 300 cash less the base damage price 150 leaves 150; one tap fills a quarter of the bar
        // and raises the next price to 225.
        Tap("UpgradeDamage");
        Assert.Equal(150, PreferenceManager.getPlayerCash());
        Assert.Equal("150", Text("Cash"));
        Assert.Equal(0.25f, Scale("DamageBar").x);
        Assert.Equal("225", Text("DamageCost"));
        // Capacity's base price is 167 (see the price table test), more than the 150 left, so the
        // cash shop opens and capacity stays at 10.
        Tap("UpgradeCapacity");
        Assert.True(Shown("CashShop"));
        Assert.Equal(10, PreferenceManager.getGunCapacity(1));
        PreferenceManager.incrementPlayerCash(1000);
        // After adding 1000 cash, 1150 - 167 = 983; capacity goes from 10 to 15 of 30, a quarter
        // of its bar.
        Tap("UpgradeCapacity");
        Assert.Equal(15, PreferenceManager.getGunCapacity(1));
        Assert.Equal(0.25f, Scale("CapacityBar").x);
        Assert.Equal("15 / 30", Text("GunCapacity"));
        Assert.Equal(983, PreferenceManager.getPlayerCash());
        // Each damage tap moves the bar a quarter, so these three finish the range at 30, where
        // the upgrade button gives way to the fully upgraded mark.
        Tap("UpgradeDamage");
        Tap("UpgradeDamage");
        Tap("UpgradeDamage");
        Assert.Equal(30f, PreferenceManager.getGunDamage(1));
        Assert.True(Shown("DamageFullyUpgraded"));
        Assert.False(Shown("UpgradeDamage"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // The store opens on the saved upgrades: the fully upgraded mark and the stability bar.
    public void StoreOpensOnTheSavedUpgrades()
    {
        // Damage raised 20 puts gun 1 at full; four stability upgrades take stability from 10 to
        // 6, half of its 8-step range down to 2.
        PreferenceManager.upgradeGunDamage(1, 20);
        for (int i = 0; i < 4; i++) PreferenceManager.upgradeShipStability();
        OpenStore("GunUpgrade");
        Assert.True(Shown("DamageFullyUpgraded"));
        // The test expects Tap to report false, since the upgrade button is hidden at full.
        Assert.False(Tap("UpgradeDamage"));
        Assert.Equal(0.5f, Get<NewStoreScript>().shipStabilityBar.transform.localScale.x);
    }

    [Fact] // Health (cash), invulnerability (coins) and stability (cash) upgrades with level texts and costs.
    public void UpgradingTheShip()
    {
        OpenStore("ShipUpgrade");
        // A new player's opening prices: health 700 cash, shield 13 coins, stability 200 cash,
        // with health and shield both at level 1.
        Assert.Equal(new[] { "1", "700", "1", "13", "200" }, new[] { Text("HealthLevel"), Text("HealthCost"), Text("ShieldLevel"), Text("ShieldCost"), Text("StabilityCost") });
        // 700 is more than the 300 cash, so the cash shop opens and health stays at 100.
        Tap("UpgradeHealth");
        Assert.True(Shown("CashShop"));
        Assert.Equal(100, PreferenceManager.getPlayeHealth());
        // The shield is paid in coins: 20 - 13 = 7, and its next level costs 15.
        Tap("UpgradeShield");
        Assert.Equal(7, PreferenceManager.getPlayerCoins());
        Assert.Equal(new[] { "2", "15" }, new[] { Text("ShieldLevel"), Text("ShieldCost") });
        // Stability falls from 10 to 9, one of 8 steps (0.125 of the bar); cash drops 300 - 200 =
        // 100 and the next price is 263.
        Tap("UpgradeStability");
        Assert.Equal(9, PreferenceManager.getShipStability());
        Assert.Equal(100, PreferenceManager.getPlayerCash());
        Assert.Equal("263", Text("StabilityCost"));
        Assert.Equal(0.125f, Scale("StabilityBar").x);
        // With 800 cash the health upgrade goes through: health 100 to 110, cash back to 100, and
        // level 2 costs double, 1400.
        PreferenceManager.incrementPlayerCash(700);
        Tap("UpgradeHealth");
        Assert.Equal(110, PreferenceManager.getPlayeHealth());
        Assert.Equal(new[] { "2", "1400", "100" }, new[] { Text("HealthLevel"), Text("HealthCost"), Text("Cash") });
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // The energy warning (Cancel, Yes for 10 coins or the gems shop), Play into the level, Back.
    public void PlayNeedsEnergyAndLoadsTheLevel()
    {
        OpenStore(null);
        Tap("StoreBack");
        Assert.False(Shown("StorePlay"));
        Assert.True(Shown("Play"));
        Tap("Store");
        Energy.Load();
        Energy.GetInstance().CurrentEnergy = 0;
        // Stamping the time as now keeps any refill from adding energy back before the warning is
        // checked.
        Energy.GetInstance().LastTimeStampTicks = DateTime.Now.Ticks;
        Energy.Save();
        Tap("StorePlay");
        Assert.True(Shown("EnergyWarning"));
        Tap("EnergyCancel");
        Assert.False(Shown("EnergyWarning"));
        // 20 - 15 leaves 5 coins, fewer than the 10 that Yes costs, so Yes opens the gems shop and
        // energy stays empty.
        PreferenceManager.decrementPlayerCoins(15);
        Tap("StorePlay");
        Tap("EnergyYes");
        Assert.True(Shown("GemsShop"));
        Assert.False(EnergyHandler.Instance.isEnergyAvailable());
        // At 15 coins, Yes spends 10, leaving 5, and refills energy to full.
        PreferenceManager.incrementPlayerCoins(10);
        Tap("StorePlay");
        Tap("EnergyYes");
        Assert.False(Shown("EnergyWarning"));
        Assert.Equal(5, PreferenceManager.getPlayerCoins());
        Assert.Equal(1f, EnergyHandler.Instance.getEnergyInPercent());
        // Playing spends 10 of the 50 energy, leaving 40 saved once the level scene has loaded.
        Tap("StorePlay");
        Engine.Wait(1);
        Assert.Equal(Scenes.Level, Application.loadedLevelName);
        Assert.Equal(40, PlayerPrefs.GetInt("CurrentEnergy"));
        Assert.True(Shown("HudItems"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // Energy spent per level is saved and shown by the top bar in the next scene.
    public void EnergySpentOnPlayShowsInTheLevel()
    {
        OpenStore(null);
        // The bar is current energy over 50: full is 1 here, and 40 / 50 = 0.8 once in the level.
        Assert.Equal(1f, Scale("EnergyBar").x);
        Tap("StorePlay");
        Engine.Wait(1);
        Assert.Equal(Scenes.Level, Application.loadedLevelName);
        Assert.Equal(40, PlayerPrefs.GetInt("CurrentEnergy"));
        Assert.Equal(0.8f, Scale("EnergyBar").x);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory] // Energy refills 2 a full minute since the saved time stamp, up to full.
    [InlineData(0.5, 40)]
    [InlineData(3.5, 46)]
    [InlineData(60, 50)]
    public void EnergyRefillsOverTimeUpToFull(double minutes, int energy)
    {
        Load("Menus");
        // Spending one level's energy first takes it from 50 to 40, so the refill has room to
        // show.
        EnergyHandler.Instance.consumeEnergyForLevel();
        // Backdating the stamp sets the elapsed time: half a minute holds no full minute, so
        // energy stays 40; 3.5 minutes hold 3, giving 40 + 6 = 46; an hour would add far more than
        // the 10 missing, so energy stops at 50.
        PlayerPrefs.SetString("LastTimeStampTicks", (DateTime.Now - TimeSpan.FromMinutes(minutes)).Ticks.ToString());
        Engine.Step();
        Engine.Step();
        Assert.Equal(energy, PlayerPrefs.GetInt("CurrentEnergy"));
        Assert.Equal(energy / 50f, Scale("EnergyBar").x);
    }

    [Fact] // The damage, capacity, stability and health prices and the bars from base to full.
    public void StorePricesAndBarsFollowTheUpgrades()
    {
        OpenStore(null);
        NewStoreScript store = Get<NewStoreScript>();
        // Each row is one step of upgrades, giving the damage, capacity, stability and health
        // prices; damage rises 150 a step and health 700, while capacity and stability rise by
        // uneven amounts.
        int[][] prices = { new[] { 150, 167, 200, 700 }, new[] { 300, 234, 450, 1400 }, new[] { 450, 300, 700, 2100 } };
        for (int step = 0; step < 3; step++)
        {
            if (step > 0)
            {
                // Each step adds half of each range: damage and capacity 10 of their 20, stability
                // 4 of its 8 steps, so the bars read 0, 0.5 and 1.
                PreferenceManager.upgradeGunDamage(1, 10);
                PreferenceManager.upgradeGunCapacity(1, 10);
                for (int i = 0; i < 4; i++) PreferenceManager.upgradeShipStability();
                PreferenceManager.UpdatePlayerHealth(10);
            }
            // The upgrades above change only saved preferences; these calls bring the bars in line
            // with them before the scales are read.
            store.updateDamageBar(1);
            store.updateCapacityBar(1);
            store.updateShipStabilityBar();
            Assert.Equal(prices[step], new[] { store.getGunDamagePrice(1), store.getGunCapacityPrice(1), store.getShipStabilityPrice(), store.getHealthCost() });
            Assert.Equal(new Vector3(step / 2f, 1, 1), store.gunDamageBar.transform.localScale);
            Assert.Equal(new Vector3(step / 2f, 1, 1), store.gunCapacityBar.transform.localScale);
            Assert.Equal(new Vector3(step / 2f, 1, 1), store.shipStabilityBar.transform.localScale);
        }
    }

    [Theory] // The invulnerability price steps by 2, 3 or 4 coins a level.
    [InlineData(1, 13)]
    [InlineData(6, 29)]
    [InlineData(12, 59)]
    public void InvulnerabilityPriceStepsWithItsLevel(int level, int price)
    {
        // The level starts at 1, so raising it by level - 1 lands on the level under test.
        PreferenceManager.upgradeInvisiabilityLevel(level - 1);
        OpenStore("ShipUpgrade");
        Assert.Equal(price, Get<NewStoreScript>().getInvulCost());
        Assert.Equal(price.ToString(), Text("ShieldCost"));
    }

    [Fact] // A new player's saved state, and the upgrades stop at their limits.
    public void NewPlayerDefaultsAndUpgradeLimits()
    {
        // The defaults in order: level 1, cash 300, coins 20, health 100, power 100, gun 1
        // selected, stability 10, invulnerability level 1.
        Assert.Equal(new[] { 1, 300, 20, 100, 100, 1, 10, 1 }, new[] { PreferenceManager.getLevelNumber(), PreferenceManager.getPlayerCash(),
            PreferenceManager.getPlayerCoins(), PreferenceManager.getPlayeHealth(), PreferenceManager.getPlayePower(), PreferenceManager.getSelectedGun(),
            PreferenceManager.getShipStability(), PreferenceManager.getInvisiabilityLevel() });
        Assert.True(PreferenceManager.getIsGunUnLocked(1));
        Assert.False(PreferenceManager.getIsGunUnLocked(2) || PreferenceManager.getIsGunUnLocked(3) || PreferenceManager.getIsGunUnLocked(4));
        Assert.False(PreferenceManager.getGameTutorialShowin() || PreferenceManager.AdsRemoved || PreferenceManager.HasLogIn);
        Assert.Equal(1f, EnergyHandler.Instance.getEnergyInPercent());
        for (int id = 1; id <= 4; id++)
        {
            Assert.Equal(STATCONSTANTS.GunMinDamage[id - 1], PreferenceManager.getGunDamage(id));
            Assert.Equal(STATCONSTANTS.GunMinCapacity[id - 1], PreferenceManager.getGunCapacity(id));
            // Twenty steps are more than any gun's range needs, so each value must stop at its
            // maximum rather than pass it.
            for (int i = 0; i < 20; i++)
            {
                PreferenceManager.upgradeGunDamage(id, STATCONSTANTS.damageStep);
                PreferenceManager.upgradeGunCapacity(id, STATCONSTANTS.capacityStep);
            }
            Assert.Equal(STATCONSTANTS.GunMaxDamage[id - 1], PreferenceManager.getGunDamage(id));
            Assert.Equal(STATCONSTANTS.GunMaxCapacity[id - 1], PreferenceManager.getGunCapacity(id));
        }
        // Stability falls with each upgrade and stops at 2; reload time stops at 1, compared to
        // three decimal places.
        for (int i = 0; i < 20; i++)
        {
            PreferenceManager.upgradeShipStability();
            PreferenceManager.upgradeAirGunReloadTime1();
        }
        Assert.Equal(2, PreferenceManager.getShipStability());
        Assert.Equal(1f, PreferenceManager.getAirGunReloadTime1(), 3);
    }
}
