/*
 * Static wrapper over Unity's Social API for leaderboards and achievements. Score and achievement
 * reports return silently when the local user is not authenticated, while the Show methods call
 * through regardless. Results arrive asynchronously in callbacks that only log them.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class PlayServicesManager
{
	public const string LEADERBOARD_ID_LEVEL = "YOUR_LEADERBOARD_ID_LEVEL";
	public const string LEADERBOARD_ID_XP = "YOUR_LEADERBOARD_ID_XP";

	public const string ACHIEVEMENT_FIRST_KILL = "YOUR_ACHIEVEMENT_ID_FIRST_KILL";
	public const string ACHIEVEMENT_FIVE_KILL = "YOUR_ACHIEVEMENT_ID_FIVE_KILL";
	public const string ACHIEVEMENT_TEN_KILL = "YOUR_ACHIEVEMENT_ID_TEN_KILL";
	public const string ACHIEVEMENT_FIFTY_KILL = "YOUR_ACHIEVEMENT_ID_FIFTY_KILL";

	public const string ACHIEVEMENT_FIRST_UPGRADE = "YOUR_ACHIEVEMENT_ID_FIRST_UPGRADE";
	public const string ACHIEVEMENT_FULLY_UPGRADE_FIRST_GUN = "YOUR_ACHIEVEMENT_ID_FULLY_UPGRADE_FIRST_GUN";
	public const string ACHIEVEMENT_BOUGHT_ALL_GUNS = "YOUR_ACHIEVEMENT_ID_BOUGHT_ALL_GUNS";
	public const string ACHIEVEMENT_FULLY_UPGRADE_ALL_GUNS = "YOUR_ACHIEVEMENT_ID_FULLY_UPGRADE_ALL_GUNS";

	public const string ACHIEVEMENT_TWO_BOSSES = "YOUR_ACHIEVEMENT_ID_TWO_BOSSES";
	public const string ACHIEVEMENT_FIVE_BOSSES = "YOUR_ACHIEVEMENT_ID_FIVE_BOSSES";
	public const string ACHIEVEMENT_TEN_BOSSES = "YOUR_ACHIEVEMENT_ID_TEN_BOSSES";
	public const string ACHIEVEMENT_TWENTY_BOSSES = "YOUR_ACHIEVEMENT_ID_TWENTY_BOSSES";



	public static void SubmitScore(int score, string leaderboardId){

		if(!Social.localUser.authenticated)
			return;

		// OnSubmitScore receives whether the report succeeded and only logs it.
		Social.ReportScore(score, leaderboardId, OnSubmitScore);

	}

	private static void OnSubmitScore(bool result){

		Debug.Log("GPGUI: OnSubmitScore: " + result);
	}


	public static void ShowLeaderboard(){
		Social.ShowLeaderboardUI();
	}


	public static void UnlockAchievement(string achievementId){

		if(!Social.localUser.authenticated)
			return;
		
		// Progress of 100 marks the achievement fully unlocked in a single report.
		Social.ReportProgress(achievementId, 100.0f, OnUnlockAC);

	}

	public static void OnUnlockAC(bool result){
		Debug.Log ("OnUnlockAC " + result);
	}

	public static void ShowAchievement(){
		Social.ShowAchievementsUI();
	}
}
