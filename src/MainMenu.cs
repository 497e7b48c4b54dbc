/*
 * Main menu controller: on start it sets the scene state, requests menu ads and signs in through
 * Unity's Social API. Its button handlers open the level select or store panels and the
 * leaderboard or achievement views.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

    public GameObject StorePrefab;
    public GameObject SigIn_Btn;
    public GameObject LevelSelectScreen;
    // Use this for initialization
    void Start () {
        Constants.Current_Scene = Constants.Android_Scene.MENU;
        AdManager.ShowPHContent(AdManager.PH_MAINMENU);
        AdManager.ShowAdmobBanner();
        OnLoginPressed();

        // A returning signed-in player gets a second Authenticate, with OnAuthCB, after the one
        // OnLoginPressed just started; both success paths set HasLogIn, load achievements and hide
        // the sign-in button.
        if (PreferenceManager.HasLogIn == true)
        {
            Social.localUser.Authenticate(OnAuthCB);
        }

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnPlayButtonPressed()
    {
        // LevelSelection reads this flag to choose where its back button returns it.
        Constants.LevelSwitchFromMenu = true;
        LevelSelectScreen.gameObject.SetActive(true);
    }
    public void OnStoreButtonPressed()
    {
        Constants.StoreFromMenu = true;
        Constants.Current_Scene = Constants.Android_Scene.STORE;
        StorePrefab.SetActive(true);
    }


    public void OnLoginPressed()
    {
        // The result arrives later in this callback; on failure HasLogIn keeps its value and the
        // sign-in button stays visible.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Log In successfull with google play games");
                PreferenceManager.HasLogIn = true;
                Social.LoadAchievements(OnLoadAC);
                SigIn_Btn.SetActive(false);
            }
            else
            {
                Debug.Log("Failed to sign in with Google Play Games.");
            }
        });
    }

    public void OnLeaderBoardPressed()
    {
        PlayServicesManager.ShowLeaderboard();
    }

    public void OnAchievementsPressed()
    {
        PlayServicesManager.ShowAchievement();
    }

    private void OnAuthCB(bool result)
    {
        Debug.Log("GPGUI: Got Login Response: " + result);
        if(result)
        {
            PreferenceManager.HasLogIn = true;
            Social.LoadAchievements(OnLoadAC);
            SigIn_Btn.SetActive(false);
        }
    }

    public void OnLoadAC(UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
        Debug.Log("GPGUI: Loaded Achievements: " + achievements.Length);
    }

    void OnEnable() {
        Constants.Current_Scene = Constants.Android_Scene.MENU;
    }
}
