/*
 * Links level completion and continue to the player and HUD. While enabled it listens to
 * EnemySpawnManager.OnLevelCompleted, where it freezes controls and advances the saved level, and
 * to LevelCompleteFailScript.OnContinuePressed, where it restarts the player.
 */
using UnityEngine;

public class LevelSwitchHandler : MonoBehaviour {

    public PlayerScript player;
    public HudScript hud;

    public Transform[] levelStartingPositions;
    public EnemySpawnManager[] levelSpawnManagers;

    private Transform currentStartPos;
    private EnemySpawnManager currentSpawnManager;

    private int moveCounter = 1;
	
    private void OnEnable()
    {
        EnemySpawnManager.OnLevelCompleted += OnLevelComplete;
        LevelCompleteFailScript.OnContinuePressed += onContinuePressed;
    }

    /// <summary>
    /// Both events are static and would keep calling this object after it is gone unless the
    /// handlers are removed here.
    /// </summary>
    private void OnDisable()
    {
        EnemySpawnManager.OnLevelCompleted -= OnLevelComplete;
        LevelCompleteFailScript.OnContinuePressed -= onContinuePressed;
    }

	// Use this for initialization
	void Start () {
	
	}

    public void startMovement()
    {
        // Always starts from index 0, and incrementCounter then moves to 1, or wraps to 0 when
        // there is only one spawn manager.
        moveCounter = 0;
        currentStartPos = levelStartingPositions[moveCounter %8];
        currentSpawnManager = levelSpawnManagers[moveCounter %8];
        player.directStart();
        incrementCounter();
    }

    // Update is called once per frame
    void Update() {

    }

    public void OnLevelComplete()
    {
        player.hideGuns();
        hud.resetPowers();
        PreferenceManager.setLevelNumber(PreferenceManager.getLevelNumber() + 1);

        player.controlScript.enabled = false;
        hud.lvlComplete();
    }

    

    private void incrementCounter()
    {
        moveCounter++;
        moveCounter = (moveCounter >= levelSpawnManagers.Length ? 0 : moveCounter);
    }

    private int getRandomStartingPosition()
    {
        return Random.Range(0, levelSpawnManagers.Length);
    }

    public void onContinuePressed() {
        player.directStart();
        player.controlScript.enabled = true;
    }

}
