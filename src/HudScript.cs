/*
 * Drives the in-game HUD. It reads stored values from PreferenceManager into text meshes and bar
 * scales, spends a power pool on the shield, airstrike and mine abilities, and spends coins to
 * refill health or power. While the component is enabled, static events from the player,
 * airstrike, sharks and store clear ability flags and refresh counts. The pause, game over, level
 * complete and store methods toggle the aim, crosshair, HUD items and panels, and pause or resume
 * play through Methods. Ability costs are set only by setPowerValues, which runs from updateHUD.
 */
using UnityEngine;
using System;

public class HudScript : MonoBehaviour 
{
	/// <summary>
	/// Raised only after the shield actually turns on, and only while the game tutorial is not
	/// marked as shown.
	/// </summary>
	public static event Action OnShieldPressed;
	public static event Action OnRefillBtnPressed;
	
	public tk2dCamera hudCamera;
	public PlayerScript player;
	public AirStrikeScript airstrike;
	public PowerMineScript mine;
	public GameObject distaceShot,headShot;
	public TextMesh txtCash,txtCoin,txtLvl,txtEnemyCount;
	public GameObject HealthBar,PowerBar;
	public LevelCompleteFailScript levelFailComplete;
	public NewStoreScript store;
	public GameObject hudItems,aim,TutorialPanel,pausePanel;
	/// <summary>
	/// Guard flags that stop the shield and airstrike from firing again until their completion
	/// events clear them. Mines have no such flag.
	/// </summary>
	private bool isShieldOn, isAirstrikeOn;
	/// <summary>
	/// Power pool measured in the same units as getPlayePower, which is the maximum. updatePowerBar
	/// scales the bar by the ratio of the two.
	/// </summary>
	private float currentPower;
	private int pAirstrikePower,pMinesPower,pInvulPower;

	public AudioSource plusBtnSound, airstrikeLaunchSound, minePlotSound;

	public GameObject gunReloadDialog, crossHair, sharkBite;
	private bool isSharkMarkActive;

	#region Event Subscribers
	/// <summary>
	/// Subscribing in OnEnable and removing in OnDisable keeps the static events from calling into
	/// a disabled HUD.
	/// </summary>
	void OnEnable()
	{
		PlayerScript.OnShieldDisaled += onShieldDisabled;
		PlayerScript.OnGameOver += gameOver;
		AirStrikeScript.OnAirstrikeComplete += OnAirStrikeComplete;
		BaseSharkScript.OnEnemyKilled += OnEnemyKilled;
		NewStoreScript.OnStorePlayPressed += onStoreClosed;
	}

	void OnDisable()
	{
		PlayerScript.OnShieldDisaled -= onShieldDisabled;
		PlayerScript.OnGameOver -= gameOver;
		AirStrikeScript.OnAirstrikeComplete -= OnAirStrikeComplete;
		BaseSharkScript.OnEnemyKilled -= OnEnemyKilled;
		NewStoreScript.OnStorePlayPressed -= onStoreClosed;
	}
	#endregion

	void Start () 
	{
		AdManager.showChartBoost();
		updatePowerCapacity();
	}

	private void setCurrentSceneValue()
	{
		Constants.Current_Scene=Constants.Android_Scene.GAMEPLAY;
	}

	/// <summary>
	/// Returns from the store to play. It resumes, clears the airstrike flag, refreshes player
	/// details, restores the aim, refills power to its maximum and restarts spawning.
	/// </summary>
	public void onStoreClosed()
	{
		Methods.resumeGame();
		Constants.Current_Scene=Constants.Android_Scene.GAMEPLAY;
		resetPowers();
		player.updatePlayerDetails();
		aim.SetActive(true);
		crossHair.SetActive(true);
		updatePowerCapacity();
		player.spawnManager.startSpawning();
	}

	public void updateHUD()
	{
		UpdateEnemyCount();
		Methods.UpdateText(txtLvl,"Level:"+PreferenceManager.getLevelNumber());
		UpdateCoin();
		UpdateCash();
		setPowerValues();
	}

	private void updatePowerCapacity()
	{
		// Sets the pool to its full maximum, so the bar scale reads 1.
		currentPower=PreferenceManager.getPlayePower();
		updatePowerBar();
	}


	public void OnPausePressed()
	{
		Methods.pauseGame();
	}

	public void OnResumePressed()
	{
		Methods.resumeGame();
	}

	#region POWER HUD BTNS
	public void OnInvulPressed()
	{
		// Example: with 100 power, a maximum of 100 and a cost of 33, the shield leaves 67 power
		// and the bar scales to 0.67.
		if(currentPower>=pInvulPower && !isShieldOn)
		{
			currentPower-=pInvulPower;
			updatePowerBar();
			player.enableShield();
			isShieldOn=true;
			Methods.playSound(plusBtnSound);

			if(!PreferenceManager.getGameTutorialShowin() && OnShieldPressed!=null)
				OnShieldPressed();
		}

	}

	public void OnAirStrikePressed()
	{

		if(currentPower>=pAirstrikePower && !isAirstrikeOn)
		{
			currentPower-=pAirstrikePower;
			updatePowerBar();
			airstrike.launchStrike();
			isAirstrikeOn=true;
			Methods.playSound(airstrikeLaunchSound);

		}

	}
	public void OnMinesPressed()
	{
		// Mines can be dropped again and again, as long as power stays at or above their cost.
		if(currentPower>=pMinesPower)
		{
			currentPower-=pMinesPower;
			updatePowerBar();
			mine.deployMines();

			Methods.playSound(minePlotSound);
		}

	}
	public void On3()
	{
	}
	#endregion 
	public void OnHealthBtnPressed()
	{
		// Costs one coin and sets health to 100, but only when health is below that.
		if(PreferenceManager.getPlayerCoins()>=1 && player.getHealth() < 100f)
		{
			PreferenceManager.decrementPlayerCoins(1);
			player.setHealth(100f);
			updateHealthBar(100f);
			UpdateCoin();

			Methods.playSound(plusBtnSound);
		}

	}
	public void OnPowerUpBtnPressed()
	{
		Debug.Log ("Pressed");
		// Power is set to 100 no matter what the stored maximum is.
		if(PreferenceManager.getPlayerCoins()>=1 && currentPower < 100f)
		{
			currentPower=100;
			PreferenceManager.decrementPlayerCoins(1);
			updatePowerBar();
			UpdateCoin();

			Methods.playSound(plusBtnSound);

			if(!PreferenceManager.getGameTutorialShowin() && OnRefillBtnPressed!=null)
				OnRefillBtnPressed();
		}

	}
	void OnEnemyKilled()
	{
		UpdateEnemyCount();
	}

	void UpdateEnemyCount()
	{
		Methods.UpdateText(txtEnemyCount,LMC.g_enemyUnitsRemaining.ToString());
	}

	void UpdateCoin()
	{
		Methods.UpdateText(txtCoin,PreferenceManager.getPlayerCoins().ToString());
	}
	void UpdateCash()
	{
		Methods.UpdateText(txtCash,PreferenceManager.getPlayerCash().ToString());
	}

	void OnAirStrikeComplete()
	{
		isAirstrikeOn=false;
	}
	void onShieldDisabled()
	{
		isShieldOn=false;
	}
	void updatePowerBar()
	{
		// The Y scale is current power over maximum power. For example, 66 of 99 gives about
		// 0.667.
		PowerBar.transform.localScale=new Vector3(1f,currentPower/PreferenceManager.getPlayePower(),1f);
	}
	public void updateHealthBar(float currentHealth)
	{
		HealthBar.transform.localScale=new Vector3(1f,currentHealth/PreferenceManager.getPlayeHealth(),1f);
	}

	/// <summary>
	/// Each ability cost steps up with its upgrade level. Levels 7 to 12 cost 66, levels above 12
	/// cost 99, and lower levels cost 33. For example, level 6 costs 33 and level 13 costs 99.
	/// </summary>
	private void setPowerValues()
	{

		if(PreferenceManager.getAirStrikeLevel()>12)
		{
			pAirstrikePower=99;
		}else if (PreferenceManager.getAirStrikeLevel()>6)
		{
			pAirstrikePower=66;
		}else
		{
			pAirstrikePower=33;
		}
		
		if(PreferenceManager.getInvisiabilityLevel()>12)
		{
			pInvulPower=99;
		}else if (PreferenceManager.getInvisiabilityLevel()>6)
		{
			pInvulPower=66;
		}else
		{
			pInvulPower=33;
		}
		
		if(PreferenceManager.getMinesLevel()>12)
		{
			pMinesPower=99;
		}else if (PreferenceManager.getMinesLevel()>6)
		{
			pMinesPower=66;
		}else
		{
			pMinesPower=33;
		}

		}

	public void resetPowers()
	{
		isAirstrikeOn = false;
	}

	private void gameOver()
	{
		// Game over pauses play and sets Constants.isGameOver true, then shows the same result
		// panel that lvlComplete shows. lvlComplete sets the flag false and does not pause.
		player.hitSprite.gameObject.SetActive(false);
		Methods.pauseGame();
		Constants.isGameOver=true;
		hudItems.SetActive(false);
		aim.SetActive(false);
		crossHair.SetActive(false);
		levelFailComplete.gameObject.SetActive(true);
	}
	public void lvlComplete()
	{
		player.hitSprite.gameObject.SetActive(false);
		Constants.isGameOver=false;
		hudItems.SetActive(false);
		aim.SetActive(false);
		crossHair.SetActive(false);
		levelFailComplete.gameObject.SetActive(true);
	}
	public void disableLvlComplete()
	{
		levelFailComplete.gameObject.SetActive(false);
		aim.SetActive(true);
		crossHair.SetActive(true);
	}
	public void showStore()
	{
		// Marks the store as opened from gameplay rather than from the menu.
		Constants.StoreFromMenu=false;
		Constants.Current_Scene=Constants.Android_Scene.STORE;
		aim.SetActive(false);
		crossHair.SetActive(false);
		store.gameObject.SetActive(true);
	}


	public void ShowDistanceShot()
	{
	}
	public void ShowHeadShot()
	{
	}
	void onDistanceTextShowComplete()
	{
		LeanTween.scale(distaceShot,new Vector2(1f,1f),.4f);
		distaceShot.SetActive(false);

	}
	void onHeadTextShowComplete()
	{
		LeanTween.scale(headShot,new Vector2(1f,1f),.4f);
		headShot.SetActive(false);
	}

	public void onBackPause()
	{

		aim.SetActive(false);
		crossHair.SetActive(false);
		Methods.pauseGame();
		hudItems.SetActive(false);
		pausePanel.SetActive(true);
		player.hitSprite.gameObject.SetActive(false);
	}
	public void onPauseYes()
	{
		// Shows an interstitial ad and resumes play before loading the Menus scene.
		AdManager.ShowAdmobInterstitial();
		Methods.resumeGame();
		Application.LoadLevel("Menus");
	}
	public void onPauseNo()
	{
		// A pending shark-bite overlay is shown again when leaving the pause panel.
		if(isSharkMarkActive)
		{
			isSharkMarkActive = false;
			sharkBite.SetActive(true);
		}

		aim.SetActive(true);
		crossHair.SetActive(true);
		Methods.resumeGame();
		disableEnableHudCamera();
		// HUD items stay hidden if the pause was opened over the store.
		if(!store.gameObject.activeSelf)
			hudItems.SetActive(true);
		pausePanel.SetActive(false);
	}

	public void disableEnableHudCamera()
	{
		// Toggles the tk2d camera off and on, then adds the HUDLayer bit to its culling mask so
		// the HUD layer renders.
		hudCamera.enabled=false;
		hudCamera.enabled=true;  
		hudCamera.camera.cullingMask |= 1 << LayerMask.NameToLayer("HUDLayer");
	}

}
