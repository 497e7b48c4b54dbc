// The game's scenes, built in code from the game's own components the way the editor wired them. Art is
// a blank placeholder: an object with a tk2dSprite where a sprite stands, a TextMesh where a text does, a
// BoxCollider where a tap or a hit needs one.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Every builder creates objects through Make, which parents them without moving them and fixes
/// their active state at creation. Roots made inactive, such as the store, level map, result panel
/// and prefabs, stay hidden until game code activates them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The same constant is both the registration key and the scene LoadingScreen loads, so the two
    /// cannot drift apart.
    /// </summary>
    public const string Level = "GamePlay";

    /// <summary>
    /// The loading scene holds a single object whose LoadingScreen loads Level as soon as it
    /// starts.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Menus"] = BuildMenus;
        Engine.Scenes["LoadingScene"] = () => Make("Loading").AddComponent<LoadingScreen>();
        Engine.Scenes[Level] = BuildLevel;
    }

    /// <summary>
    /// The store is built before the level map, because the map takes its NewStoreScript from the
    /// store object. Both share the one top bar made here. The map gets no result panel in this
    /// scene.
    /// </summary>
    static void BuildMenus()
    {
        // Setting the tag through the component sets it on the component's GameObject.
        Make("UpsightManager").AddComponent<UpsightAdmanager>().tag = "UpsightManager";
        TopBarScript topBar = BuildTopBar();
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        Transform ui = menu.transform;
        menu.StorePrefab = BuildStore(topBar).gameObject;
        menu.LevelSelectScreen = BuildLevelMap(topBar, menu.StorePrefab.GetComponent<NewStoreScript>(), null).gameObject;
        // Each handler string must name a method of MainMenu, since Button looks it up on the
        // target's type.
        Button("Play", ui, menu, "OnPlayButtonPressed");
        Button("Store", ui, menu, "OnStoreButtonPressed");
        // The Login button is also kept in SigIn_Btn so the menu can reach its GameObject.
        menu.SigIn_Btn = Button("Login", ui, menu, "OnLoginPressed").gameObject;
        Button("Leaderboard", ui, menu, "OnLeaderBoardPressed");
        Button("Achievements", ui, menu, "OnAchievementsPressed");
    }

    static TopBarScript BuildTopBar()
    {
        TopBarScript bar = Make("TopBar").AddComponent<TopBarScript>();
        Transform t = bar.transform;
        // The bar sits at height 1000 in world space, far above the level's origin.
        t.position = new Vector3(0, 1000, 0);
        bar.txtCash = Text("Cash", t);
        bar.txtCoins = Text("Coins", t);
        bar.txtXpLevel = Text("XpLevel", t);
        bar.energyBar = Sprite("EnergyBar", t);
        // The shop panel starts inactive, so the cash and gems shops parented under it are hidden
        // in the hierarchy until the panel is turned on.
        bar.shopPanel = Sprite("ShopPanel", t, false);
        bar.cashShop = Sprite("CashShop", bar.shopPanel.transform);
        bar.gemsShop = Sprite("GemsShop", bar.shopPanel.transform);
        return bar;
    }

    /// <summary>
    /// The map root is inactive. result is null when called from the menus and is the level's
    /// result panel when called from BuildLevel.
    /// </summary>
    static LevelSelection BuildLevelMap(TopBarScript topBar, NewStoreScript store, LevelCompleteFailScript result)
    {
        LevelSelection map = Make("LevelMap", null, false).AddComponent<LevelSelection>();
        map.topBar = topBar;
        map.store = store;
        map.LevelScript = result;
        map.tweenTime = 0.5f;
        map.levels = new GameObject[15];
        // Fifteen buttons, Level1 to Level15, sit 60 units apart along x, so Level15 is at x 840.
        // Every one of them calls onLevelButton on the map.
        for (int i = 0; i < 15; i++)
        {
            tk2dUIItem button = Button("Level" + (i + 1), map.transform, map, "onLevelButton");
            button.gameObject.AddComponent<tk2dSprite>();
            button.transform.localPosition = new Vector3(i * 60, 0, 0);
            map.levels[i] = button.gameObject;
        }
        // The current-level marker starts inactive.
        map.CurrentLevelAnimatedSprite = Sprite("CurrentLevelMarker", map.transform, false);
        Button("LevelMapBack", map.transform, map, "onBack");
        return map;
    }

    static NewStoreScript BuildStore(TopBarScript topBar)
    {
        // The store root is inactive and placed at height 1000, like the top bar.
        NewStoreScript store = Make("Store", null, false).AddComponent<NewStoreScript>();
        Transform t = store.transform;
        t.position = new Vector3(0, 1000, 0);
        store.topBar = topBar;
        store.upgradeSound = store.gameObject.AddComponent<AudioSource>();
        // Buttons made without a target and handler get no click handler here; they are only
        // stored in the store's fields.
        store.btnBack = Button("StoreBack", t);
        store.btnPlay = Button("StorePlay", t);
        store.panelMain = Make("StoreMain", t);
        store.btnGunUpgrade = Button("GunUpgrade", store.panelMain.transform);
        store.btnShipUpgrade = Button("ShipUpgrade", store.panelMain.transform);

        // Only StoreMain starts active. The gun and ship panels start inactive.
        store.panelGunUpgrade = Make("GunPanel", t, false);
        Transform gun = store.panelGunUpgrade.transform;
        // The title starts as the first gun's name, matching GunModel1, the only model made active
        // below.
        store.txtGunTitle = Text("GunTitle", gun, STATCONSTANTS.gunNames[0]);
        store.btnGunLeft = Button("GunLeft", gun);
        // The left arrow starts hidden while the first gun, index 0, is the one shown.
        store.btnGunLeft.gameObject.SetActive(false);
        store.btnGunRight = Button("GunRight", gun);
        store.GunsModelArray = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // i == 0 is true only for the first model, so exactly one gun model starts active.
            store.GunsModelArray[i] = Sprite("GunModel" + (i + 1), gun, i == 0);
        }
        store.lockSprite = Sprite("LockSprite", gun);
        store.selectedSprite = Sprite("SelectedSprite", gun);
        store.GunBuyPanel = Make("GunBuyPanel", gun);
        store.btnBuyGun = Button("BuyGun", store.GunBuyPanel.transform);
        store.txtGunPrice = Text("GunPrice", store.GunBuyPanel.transform);
        store.GunUpgradePanel = Make("GunUpgradePanel", gun);
        Transform up = store.GunUpgradePanel.transform;
        store.btnSelect = Button("SelectGun", up);
        store.btnUpgradeGunDamage = Button("UpgradeDamage", up);
        store.btnUpgradeGunCapacity = Button("UpgradeCapacity", up);
        store.txtGunDamageCost = Text("DamageCost", up);
        store.txtGunCapacityCost = Text("CapacityCost", up);
        store.gunCapacity = Text("GunCapacity", up);
        store.gunDamageBar = Sprite("DamageBar", up);
        store.gunCapacityBar = Sprite("CapacityBar", up);
        store.fullyUpgradedDamage = Sprite("DamageFullyUpgraded", up, false);
        store.fullyUpgradedCapacity = Sprite("CapacityFullyUpgraded", up, false);

        store.panelShipUpgrade = Make("ShipPanel", t, false);
        Transform ship = store.panelShipUpgrade.transform;
        store.btnHealthUpgrade = Button("UpgradeHealth", ship);
        store.btnShieldUpgrade = Button("UpgradeShield", ship);
        store.btnUpgradeStability = Button("UpgradeStability", ship);
        store.txtHealthLvl = Text("HealthLevel", ship);
        store.txtHealthUpgradeCost = Text("HealthCost", ship);
        store.txtShieldLvl = Text("ShieldLevel", ship);
        store.txtShieldUpgradeCost = Text("ShieldCost", ship);
        store.txtShipStabilityCost = Text("StabilityCost", ship);
        store.shipStabilityBar = Sprite("StabilityBar", ship);
        // The stability bar starts at zero width along x.
        store.shipStabilityBar.transform.localScale = new Vector3(0, 1, 1);
        store.fullyUpgradedStability = Sprite("StabilityFullyUpgraded", ship, false);

        store.EnergyWarningDialog = Make("EnergyWarning", t, false);
        Text("EnergyWarningText", store.EnergyWarningDialog.transform, "Not enough energy. Refill for 10 coins?");
        // These two dialog buttons call the store's own callbacks by name.
        Button("EnergyYes", store.EnergyWarningDialog.transform, store, "EnergyWarningDialogYesButtonCallback");
        Button("EnergyCancel", store.EnergyWarningDialog.transform, store, "EnergyWarningDialogCancelButtonCallback");
        return store;
    }

    /// <summary>
    /// The level scene builds its own top bar and store rather than reusing the menu's. The boat,
    /// player and camera come first, because the spawner, HUD and result panel all hold references
    /// to the player.
    /// </summary>
    static void BuildLevel()
    {
        Make("UpsightManager").AddComponent<UpsightAdmanager>().tag = "UpsightManager";
        TopBarScript topBar = BuildTopBar();
        NewStoreScript store = BuildStore(topBar);

        GameObject boat = Make("Boat");
        boat.AddComponent<Renderer>();
        // The player is a child of the boat. Its "Player" tag is what Methods.getPlayer searches
        // for.
        PlayerScript player = Make("Player", boat.transform).AddComponent<PlayerScript>();
        player.tag = "Player";
        player.topBar = topBar;
        player.timer = player.gameObject.AddComponent<TimerScript>();
        player.hitSprite = Sprite("HitSprite", player.transform, false);
        player.guns = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            player.guns[i] = Sprite("Gun" + (i + 1), player.transform, false);
        }
        GameObject cam = Make("MainCamera", player.transform);
        // Camera.main returns the camera tagged "MainCamera", which is how Program.Show finds this
        // one.
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 2, 0);
        cam.AddComponent<Camera>();
        player.controlScript = cam.AddComponent<SimpleSmoothMouseLook>();
        // The bullet is an inactive template with its own collider. SimpleSmoothMouseLook holds it
        // as bulletPrefab.
        GameObject bullet = Make("Bullet", null, false);
        bullet.AddComponent<BoxCollider>();
        player.controlScript.bulletPrefab = bullet.AddComponent<Bullet>();

        EnemySpawnManager spawner = Make("SpawnManager").AddComponent<EnemySpawnManager>();
        spawner.tag = "SpawnManager";
        spawner.levelCompleteOrBossShowDelay = 2;
        spawner.SharkSpawnPointParent = Make("SpawnPoints");
        // The five spawn points sit 90 units out at -40, -20, 0, 20 and 40 degrees. The four
        // tutorial points sit 70 units out at -30, -10, 10 and 30 degrees. The boss point is
        // straight ahead at 120 units.
        for (int i = 0; i < 5; i++)
        {
            Point("SpawnPoint" + i, spawner.SharkSpawnPointParent.transform, -40 + 20 * i, 90);
        }
        spawner.tutorialPoints = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            spawner.tutorialPoints[i] = Point("TutorialPoint" + i, spawner.transform, -30 + 20 * i, 70).gameObject;
        }
        spawner.bossSpawnPoint = Point("BossSpawnPoint", spawner.transform, 0, 120);
        // Each prefab gets its movement pattern and speed here: gray 8 straight, green 8 wave,
        // orange 9 circle, black 11 straight, boss 10.
        spawner.graySharkPrefab = Shark<GraySharkScript>("GrayShark", SharkMovementScript.MovementType.Straight, 8);
        spawner.greenSharkPrefab = Shark<GreenSharkScript>("GreenShark", SharkMovementScript.MovementType.Wave, 8);
        spawner.orangeSharkPrefab = Shark<OrangeSharkScript>("OrangeShark", SharkMovementScript.MovementType.Circle, 9);
        spawner.blackSharkPrefab = Shark<BlackSharkScript>("BlackShark", SharkMovementScript.MovementType.Straight, 11);
        spawner.bossPrefab = Shark<BossSharkScript>("BossShark", SharkMovementScript.MovementType.Boss, 10);
        player.spawnManager = spawner;

        // The "Hud" tag is what Constants.getHud searches for. The HUD sits at height 1000 and
        // carries its own Camera plus a tk2dCamera.
        HudScript hud = Make("Hud").AddComponent<HudScript>();
        hud.tag = "Hud";
        hud.transform.position = new Vector3(0, 1000, 0);
        hud.gameObject.AddComponent<Camera>();
        hud.hudCamera = hud.gameObject.AddComponent<tk2dCamera>();
        hud.player = player;
        // The player and the HUD hold references to each other, so both must exist before either
        // link is set.
        player.hud = hud;
        hud.store = store;
        hud.airstrike = Make("AirStrike").AddComponent<AirStrikeScript>();
        hud.mine = Make("Mines").AddComponent<PowerMineScript>();
        hud.plusBtnSound = hud.gameObject.AddComponent<AudioSource>();
        hud.airstrikeLaunchSound = hud.gameObject.AddComponent<AudioSource>();
        hud.minePlotSound = hud.gameObject.AddComponent<AudioSource>();
        hud.hudItems = Make("HudItems", hud.transform);
        Transform items = hud.hudItems.transform;
        hud.txtLvl = Text("HudLevel", items);
        hud.txtCash = Text("HudCash", items);
        hud.txtCoin = Text("HudCoins", items);
        hud.txtEnemyCount = Text("SharksLeft", items);
        hud.HealthBar = Sprite("HealthBar", items);
        hud.PowerBar = Sprite("PowerBar", items);
        // Every HUD button calls a HudScript method by name.
        Button("Pause", items, hud, "OnPausePressed");
        Button("Resume", items, hud, "OnResumePressed");
        Button("Back", items, hud, "onBackPause");
        Button("Shield", items, hud, "OnInvulPressed");
        Button("AirStrike", items, hud, "OnAirStrikePressed");
        Button("Mines", items, hud, "OnMinesPressed");
        Button("HealthRefill", items, hud, "OnHealthBtnPressed");
        Button("PowerRefill", items, hud, "OnPowerUpBtnPressed");
        Button("HudStore", items, hud, "showStore");
        hud.aim = Sprite("Aim", hud.transform);
        hud.crossHair = Sprite("CrossHair", hud.transform);
        // The pause panel starts inactive.
        hud.pausePanel = Make("PausePanel", hud.transform, false);
        Text("PauseText", hud.pausePanel.transform, "Quit to the menu?");
        Button("PauseYes", hud.pausePanel.transform, hud, "onPauseYes");
        Button("PauseNo", hud.pausePanel.transform, hud, "onPauseNo");

        // The result panel and the level map refer to each other. The result is built first, and
        // the map, which is handed the result, is attached to it afterwards.
        LevelCompleteFailScript result = BuildResult(hud, player, topBar);
        hud.levelFailComplete = result;
        result.LevelSelectionPanel = BuildLevelMap(topBar, store, result).gameObject;

        // The level has exactly one start position (the boat) and one spawner.
        LevelSwitchHandler levels = Make("LevelSwitchHandler").AddComponent<LevelSwitchHandler>();
        levels.player = player;
        levels.hud = hud;
        levels.levelStartingPositions = new Transform[] { boat.transform };
        levels.levelSpawnManagers = new EnemySpawnManager[] { spawner };
        // LevelStart goes on the same object, because its Start reads LevelSwitchHandler with
        // GetComponent.
        levels.gameObject.AddComponent<LevelStart>();
    }

    static LevelCompleteFailScript BuildResult(HudScript hud, PlayerScript player, TopBarScript topBar)
    {
        // The result root is inactive and placed at height 2000.
        LevelCompleteFailScript result = Make("Result", null, false).AddComponent<LevelCompleteFailScript>();
        result.transform.position = new Vector3(0, 2000, 0);
        result.hud = hud;
        result.player = player;
        result.failSound = result.gameObject.AddComponent<AudioSource>();
        result.completeSound = result.gameObject.AddComponent<AudioSource>();
        result.OtherRoot = Make("ResultPanel", result.transform);
        Transform t = result.OtherRoot.transform;
        result.WinText = Text("WinText", t, "Level complete").gameObject;
        result.FailText = Text("FailText", t, "Level failed").gameObject;
        result.txtLevel = Text("ResultLevel", t);
        result.txtScore = Text("Score", t);
        result.txtHeadshots = Text("Headshots", t);
        result.CashText = Text("CashWon", t);
        result.CoinsText = Text("CoinsWon", t);
        result.StatsPanel = Make("StatsPanel", t);
        result.MissionCount = Make("MissionCount", t);
        result.HeadshotCount = Make("HeadshotCount", t);
        result.ScoreCount = Make("ScoreCount", t);
        result.CoinImage = Sprite("CoinImage", t);
        result.CashImage = Sprite("CashImage", t);
        result.CoinValueText = Make("CoinValueText", t);
        result.CashValueText = Make("CashValueText", t);
        // medalParent and MedalsRoot are the same object. The same holds for btnRetry and
        // Retry_Button, and for btnContinue and Continue_Btn. All three medals start inactive.
        result.medalParent = result.MedalsRoot = Make("Medals", t, false);
        result.GoldMedal = Sprite("GoldMedal", result.MedalsRoot.transform, false);
        result.SilverMedal = Sprite("SilverMedal", result.MedalsRoot.transform, false);
        result.BrawnsMedal = Sprite("BronzeMedal", result.MedalsRoot.transform, false);
        result.btnRetry = result.Retry_Button = Button("Retry", t, result, "OnRetry").gameObject;
        result.btnContinue = result.Continue_Btn = Button("Next", t, result, "OnNext").gameObject;
        result.Home_Btn = Button("Home", t, result, "OnHome").gameObject;
        Button("LevelSelect", t, result, "onLevelSelection");
        result.rateUs = Make("RateUs", result.transform, false).AddComponent<RateUsScript>();
        Text("RateUsText", result.rateUs.transform, "Enjoying the game? Rate us!");
        return result;
    }

    // A shark prefab: an inactive template with its body and head colliders, animation, health bar,
    // sounds, target sprite and movement.
    static T Shark<T>(string name, SharkMovementScript.MovementType type, float speed) where T : BaseSharkScript
    {
        // The template is inactive, so the shark does not act until copies of it are spawned.
        GameObject go = Make(name, null, false);
        bool boss = type == SharkMovementScript.MovementType.Boss;
        BoxCollider body = go.AddComponent<BoxCollider>();
        // The boss body is twice the size of a normal shark's on every axis.
        body.size = boss ? new Vector3(6, 4, 16) : new Vector3(3, 2, 8);
        T shark = go.AddComponent<T>();
        shark.bodyCollider = body;
        shark.anim = go.AddComponent<SharkAnimScript>();
        shark.recycleDelay = 2;
        shark.swimSound = go.AddComponent<AudioSource>();
        shark.biteSound = go.AddComponent<AudioSource>();
        shark.deathSound = go.AddComponent<AudioSource>();
        shark.flyBySound = go.AddComponent<AudioSource>();
        shark.particles = Make("Blood", go.transform, false).AddComponent<ParticleSystem>();
        shark.healthScript = Sprite("SharkHealthBar", go.transform).AddComponent<HealthScript>();
        shark.healthScript.enabled = false; // off until the first hit, as a respawned shark's
        shark.targetSprite = Sprite("Target", go.transform, false);
        GameObject head = Make("Head", go.transform);
        // The head sits 4 units forward on a normal shark and 7 on the boss. Bullet.OnTriggerEnter
        // looks on the collider's parent to reach the shark, which is why a hit here still counts.
        head.transform.localPosition = new Vector3(0, 0, boss ? 7 : 4);
        shark.headCollider = head.AddComponent<BoxCollider>();
        shark.headCollider.size = new Vector3(3, 3, 3);
        SharkMovementScript move = go.AddComponent<SharkMovementScript>();
        shark.movement = move;
        move.baseShark = shark;
        move.head = head;
        move.upperJaw = Make("UpperJaw", head.transform).AddComponent<OpenMouthUpperJaw>();
        move.lowerJaw = Make("LowerJaw", head.transform).AddComponent<OpenMouthLowerJaw>();
        move.Movement = type;
        move.movementSpeed = speed;
        // Only the boss has different hit damage, hit distance and return distance. The circle,
        // jump and kill distances are the same for every kind.
        move.hitDamage = boss ? 20 : 10;
        move.hitDistance = boss ? 15 : 8;
        move.returnDistnace = boss ? 60 : 40;
        move.circlStopDistance = 25;
        move.circleSpeed = 20;
        move.jumpAtDistance = 25;
        move.killDistance = 6;
        // Only the boss script receives the jaw transforms.
        BossSharkScript bossScript = shark as BossSharkScript;
        if (bossScript != null)
        {
            move.bossScript = bossScript;
            bossScript.UpperJaw = move.upperJaw.transform;
            bossScript.LowerJaw = move.lowerJaw.transform;
        }
        return shark;
    }

    /// <summary>
    /// The world position is set after parenting, so the parent's placement does not move the
    /// point. At 0 degrees the point lies on +z. At -40 degrees and 90 units it lands at about x
    /// -57.9, z 68.9.
    /// </summary>
    static Transform Point(string name, Transform parent, float degrees, float distance)
    {
        Transform t = Make(name, parent).transform;
        t.position = Quaternion.Euler(0, degrees, 0) * new Vector3(0, 0, distance);
        return t;
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays is false, so the new object keeps zero local offsets under its
        // parent. A null parent leaves it at the scene root.
        go.transform.SetParent(parent, false);
        // An object made inactive also hides all children added to it later.
        go.SetActive(active);
        return go;
    }

    static GameObject Sprite(string name, Transform parent, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<tk2dSprite>();
        return go;
    }

    static TextMesh Text(string name, Transform parent, string text = "")
    {
        TextMesh mesh = Make(name, parent).AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    // A button; with a target, its click calls that handler, as the editor wired it.
    static tk2dUIItem Button(string name, Transform parent, MonoBehaviour target = null, string handler = null)
    {
        GameObject go = Make(name, parent);
        // The collider is what makes the item tappable. Program.Tap and Program.Show both consider
        // it.
        go.AddComponent<BoxCollider>();
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        if (handler != null)
        {
            // NonPublic lets private handlers be found. The lookup happens once, when the button
            // is built, not on each click.
            MethodInfo m = target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Handlers are called with no arguments. DoNotWrapExceptions lets a handler's own
            // exception surface instead of a TargetInvocationException, which is what Program.Tap
            // logs.
            item.OnClick += () => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
        return item;
    }
}

// The loading screen: leads into the level scene.
public class LoadingScreen : MonoBehaviour
{
    void Start()
    {
        Application.LoadLevel(Scenes.Level);
    }
}

// The level scene starts play when it loads.
public class LevelStart : MonoBehaviour
{
    void Start()
    {
        // The handler must be on the same GameObject, which BuildLevel guarantees.
        GetComponent<LevelSwitchHandler>().startMovement();
    }
}
