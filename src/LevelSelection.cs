/*
 * Level selection panel: on enable it slides into view, requests an interstitial so one is ready
 * later, and marks which of the 15 buttons is the current level from the saved level number. Back
 * hides it, and the level button opens the store.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour {

    public GameObject[] levels;
    int currentLevel;
    public float tweenTime;
    public LevelCompleteFailScript LevelScript;
    public GameObject CurrentLevelAnimatedSprite;
    public TopBarScript topBar;
    
    public NewStoreScript store;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        Constants.Current_Scene = Constants.Android_Scene.LEVELSELECT;
        AdManager.RequestAdMobInterstitial();
        if (Constants.LevelSwitchFromMenu)
        {
            LeanTween.moveLocalY(this.gameObject, -270, tweenTime).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            LeanTween.moveLocalY(this.gameObject, -270, tweenTime).setEase(LeanTweenType.easeOutBack);
        }
        
        currentLevel = PreferenceManager.getLevelNumber();
        // Wraps the stored level onto the 15 buttons: 17 becomes 2, and 15 and 30 are 15.
        currentLevel = (currentLevel > 15 ? --currentLevel % 15 + 1 : currentLevel);
        Debug.Log("Testing value:" + currentLevel);
        
        for (int i = 0; i < 15; i++)
        {
            // Here currentLevel is in 1..15, so currentLevel % 16 - 1 is its zero-based index.
            // With currentLevel 4, buttons 0-2 are hidden, button 3 gets the animated marker
            // placed on it and its own sprite made transparent, and 4-14 stay visible but cannot
            // be clicked. levels needs at least 15 entries.
            if (i < currentLevel % 16 - 1)
            {
                levels[i].collider.enabled = false;
                levels[i].SetActive(false);
            }
            else if (i == currentLevel % 16 - 1)
            {
                levels[i].collider.enabled = true;
                CurrentLevelAnimatedSprite.transform.parent = transform;
                levels[i].gameObject.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
                CurrentLevelAnimatedSprite.SetActive(true);
                CurrentLevelAnimatedSprite.transform.position = levels[i].transform.position;
            }
            else if (i > currentLevel % 16 - 1)
            {
                levels[i].collider.enabled = false;
            }          
        }

    }

    public void onBack()
    {
        this.gameObject.SetActive(false);
        // The return position depends on whether the panel was opened from the main menu or from
        // the result screen, as recorded in the flag that MainMenu and LevelCompleteFailScript
        // set.
        if (Constants.LevelSwitchFromMenu)
        {
            LeanTween.moveLocalY(this.gameObject, 538.4f, tweenTime).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            LeanTween.moveLocalY(this.gameObject, 270.4f, tweenTime).setEase(LeanTweenType.easeOutBack);
        }
    }

    public void onLevelButton()
    {
        store.gameObject.SetActive(true);
    }

}
