using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterSingleton 
{
	//instance of class
	private static GameCenterSingleton instance;

	//identifies retrieved achievements
	public IAchievement[] achievements;

	public string[] achievementsAllID = new string[75];
	public string[] achievementsAllTITLE = new string[75]; 

	//singleton pattern for accessing the class
	public static GameCenterSingleton Instance {
		get {
			//create instance if it doesn't exist
			if (instance == null) {
				instance = new GameCenterSingleton ();
#if UNITY_GAME_CENTER || UNITY_IOS
				if (Application.platform != RuntimePlatform.OSXEditor) {
					GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);
				}
#endif
			}

			//return instance
			return instance;
		}
	}

	public string getTitle(string id) {
		int i = 0;
		foreach (string achievementId in achievementsAllID) {
			if (achievementId == id) {
				return achievementsAllTITLE[i];
			}
			i++;
		}
		return string.Empty;
	}

	public void SyncAchievements() 
	{
		//load achievements
		LoadAchievements();

		// Sync all available game center achievements locally, as well as local progress, score, etc.
		int completedCount = 0;
		achievementsAllTITLE = new string[] {
			"Let's Save the World!",
			"I'll Be Here",
			"Clowns Over My Death",
			"Over Here, Stranger",
			"Baby Steps",
			"The ShibShib Kid",
			"A Fistful of ShibShibs",
			"ShibShib Hero",
			"Pyromancer",
			"Bomber Man",
			"Cryogenic",
			"Playing the Fiddle",
			"Laugh and Grow Fat",
			"Ice, Ice, Baby",
			"Burn the Rope",
			"Sorry, No Rupees",
			"Foot Ninja",
			"First Blood",
			"You Fight Like a Cow",
			"Where's My Crowbar?",
			"Hail to the King, Baby",
			"Mansaf Time",
			"Nashmi",
			"1.5 Ouch",
			"Phoenician",
			"Um el Dunia",
			"Ramesses",
			"It's Hot in Here",
			"Ya Zol",
			"Abu 3antar",
			"Cradle of Civilization",
			"Seven Stars",
			"Sheikh",
			"Actionha",
			"Aramco Executive",
			"Q8 City",
			"Burgundy Champion",
			"Lion of the Atlas",
			"Play it, Sam",
			"Paradise Lost",
			"So Long & Thanks for the Qat",
			"Sharing the Love",
			"Overachiever",
			"Look at Me!",
			"Social Butterfly",
			"Social Media Guru",
			"Sixpack",
			"Master of Unlocking",
			"Enemy Known",
			"ShibShibs of Destiny",
			"Angry ShibShib",
			"Lumberjack",
			"Stoner",
			"Silent Bomber",
			"Cool Guys Don't Look",
			"Tuna Salad",
			"Charred Bones & Cooked Meat",
			"Ice Cold Assassin",
			"Garbage Collector",
			"Death is Only the Beginning",
			"I Said No Onions Nor Tomatoes!",
			"Taking Out the Trash",
			"Lighting the Fuse",
			"Vegetarian",
			"Spoony Bard",
			"ShibShib of the Colossus",
			"Fight in the Shade",
			"Menace to society",
			"AllYourBaseAreBelongToUs",
			"In Another Castle",
			"History Abhors a ShibShib",
			"Disingenuous Assertion",
			"Resistance is not Futile",
			"Dancing on Arrakis",
			"Won the War of the Worlds"
		};
		achievementsAllID = new string[] {
			"com.Jalbemex.Achievements.start_game",
			"intro",
			"credits",
			"buy",
			"1_shibshib",
			"10_shibshib",
			"100_shibshib",
			"1000_shibshib",
			"1_fire",
			"1_bomb",
			"1_ice",
			"100_fire",
			"100_bomb",
			"100_ice",
			"burn_rope",
			"argheela",
			"500_fruit",
			"1_alien",
			"10_alien",
			"100_alien",
			"1000_alien",
			"fin_1",
			"full_1",
			"fin_2",
			"full_2",
			"fin_3",
			"full_3",
			"fin_4",
			"full_4",
			"fin_5",
			"full_5",
			"fin_6",
			"full_6",
			"fin_7",
			"full_7",
			"fin_8",
			"full_8",
			"fin_9",
			"full_9",
			"fin_10",
			"full_10",
			"1_fb",
			"5_fb",
			"1_tw",
			"5_tw",
			"fb_tw",
			"sixpack",
			"unlocking",
			"known",
			"SUIKO",
			"1_4_shib",
			"500_wood",
			"500_stone",
			"100_TNT",
			"100_gas",
			"50_fish",
			"1000_burn",
			"25_freeze",
			"1_cat",
			"coffin",
			"sp_1_6",
			"alien_trash",
			"light_fuse",
			"veggie",
			"1_bullet",
			"SOTC",
			"shade",
			"street",
			"AYB",
			"finish",
			"LOK",
			"alien_female",
			"alien_general",
			"arrakis",
			"fin_all"
		};
		foreach (string id in achievementsAllID)
		{
			if (PlayerPrefs.GetFloat(id, 0) > 0)
			{
				if (!IsAchievementStarted(id))
				{
					ReportAchievementProgress(id, PlayerPrefs.GetFloat(id, 0));
				}
				else if (PlayerPrefs.GetFloat(id, 0) > GetAchievement(id).percentCompleted && !IsAchievementComplete(id))
				{
					ReportAchievementProgress(id, PlayerPrefs.GetFloat(id, 0));
				}
				else if (IsAchievementComplete(id))
				{
					completedCount++;
				}
			}
		}
		Debug.Log("FINISHED PART A");
		if (completedCount == 74)
		{
			string id = "fin_all";
			PlayerPrefs.SetFloat(id, 100);
			if (IsUserAuthenticated() && !IsAchievementComplete(id))
			{
				ReportAchievementProgress(id, 100);
			}
		}
	}

	public void SyncScores()
	{
#if UNITY_GAME_CENTER || UNITY_IOS
		string lb_id = "com.quaravel.shibshibwar.Leaderboards.All";
		int total = 0;
		for (int l = 0; l <= 9; l++)
		{
			for (int i = 1; i <= 12; i++)
			{
				string key = "HIGH_SCORE_" + (l + 1).ToString() + "_" +i.ToString();
				total += PersistentStore.GetInstance("shibshib").GetInt(key);
			}
		}
		
		if (total > 0)
		{
			ILeaderboard lb = Social.CreateLeaderboard();
			lb.id = lb_id;
			if (lb.localUserScore.value < total)
			{
				Social.ReportScore (total, "com.quaravel.shibshibwar.Leaderboards.All", success => {
					Debug.Log(success ? "Reported score successfully" : "Failed to report score");
				});
			}
		}     

		for (int z = 0; z <= 9; z++)
		{
			int countryTotal = 0;
			for (int i = 1; i <= 12; i++)
			{
				string key = "HIGH_SCORE_" + (z + 1).ToString() + "_" +i.ToString();
				countryTotal += PersistentStore.GetInstance("shibshib").GetInt(key);
			}
			switch(z + 1) {
				case 1:
					lb_id = "com.quaravel.shibshibwar.Leaderboards.Jordan";
					break;
				case 2:
					lb_id = "com.quaravel.shibshibwar.Leaderboards.Lebanon";
					break;
				case 3:
					lb_id = "com.quaravel.shibshibwar.Leaderboards.Egypt";
					break;
				case 4:
					lb_id = "com.quaravel.shibshibwar.Leaderboards.Sudan";
					break;
				case 5:
					lb_id = "com.quaravel.shibshibwar.Leaderboards.Syria";
					break;
				case 6:
					lb_id = "com.quaravel.shibshibwar.Leaderboards.UAE";
					break;
				case 7:
					lb_id = "com.quaravel.shibshibwar.Leaderboards.SaudiArabia";
					break;
				case 8:
					lb_id = "com.quaravel.shibshibwar.Leaderboards.Kuwait";
					break;
				case 9:
					lb_id = "com.quaravel.shibshibwar.Leaderboards.Morocco";
					break;
				case 10:
					lb_id = "com.quaravel.shibshibwar.Leaderboards.Yemen";
					break;
			}
			if (countryTotal > 0) 
			{
				ILeaderboard countryLeaderboard = Social.CreateLeaderboard();
				countryLeaderboard.id = lb_id;
				if (countryLeaderboard.localUserScore.value < countryTotal)
				{
					Social.ReportScore (countryTotal, lb_id, success => {
						Debug.Log(success ? "Reported score to leaderboard successfully" : "Failed to report score");
					});
				}
			}
		}
#endif
	}

	//method for initializing game center
	public void Initialize () {
#if UNITY_GAME_CENTER || UNITY_IOS
		if (!IsUserAuthenticated ()) {
			Social.localUser.Authenticate(ProcessAuthentication);	
		}
#endif
	}

	public bool IsUserAuthenticated() {
		if (Social.localUser.authenticated) {
			return true;
		}
		return false;
	}

	//method for showing achievement UI
	public void ShowAchievementUI () {
#if UNITY_GAME_CENTER || UNITY_IOS
		//if authenticated...
		if (IsUserAuthenticated()) {
			//show achievements banner
			Social.ShowAchievementsUI();
		}
#endif
	}

	public void ShowLeaderboardUI () {
#if UNITY_GAME_CENTER || UNITY_IOS
		if (IsUserAuthenticated()) {
			//show leaderboard banner
			Social.ShowLeaderboardUI();
		}
#endif
	}

	public bool AddAchievementProgress(string achievementID, float percentageToAdd) {
		IAchievement achievement = GetAchievement(achievementID);

		//update the achievement progress if it exists
		if (achievement != null) {
			return ReportAchievementProgress(achievementID, (float)(achievement.percentCompleted) + percentageToAdd);
		}
		//report progress if achievement doesn't exist
		else {
			return ReportAchievementProgress(achievementID, percentageToAdd);
		}
	}

	public bool ReportAchievementProgress(string achievementID, float progressCompleted)	{
#if UNITY_GAME_CENTER || UNITY_IOS
		if (IsUserAuthenticated()) {
			bool reported = false;
			Social.ReportProgress(achievementID, progressCompleted, success => reported = success);
			return reported;
		}
#endif
		return false;
	}

	//method for resetting acheivements
	public void ResetAchievements () {
#if UNITY_GAME_CENTER || UNITY_IOS
		//reset achievements
		GameCenterPlatform.ResetAllAchievements (ResetAchievementsHandler);
#endif
	}

	//load all of the achievement progress
	private void LoadAchievements () {
#if UNITY_GAME_CENTER || UNITY_IOS
		Social.LoadAchievements(ProcessLoadedAchievements);
#endif
	}

	private void LoadAchievementsAll () {
	}

	//callback for game center authentication
	private void ProcessAuthentication (bool success) {
#if UNITY_GAME_CENTER || UNITY_IOS
		//if successfully authenticated...
		if (success) {
			LoadAchievements ();
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);
		} else {
			Debug.Log("Failed to authenticate");
		}
#endif
	}

	private void onRatePopUpClose2(CEvent e){
		IOSDialog dispatcher = e.dispatcher as IOSDialog;
		dispatcher.removeEventListner("complete", onRatePopUpClose2);  
		
		IOSDialogResult dialogResult = (IOSDialogResult)e.data;
		if(dialogResult == IOSDialogResult.RESULT_OK){
		}
	}

	private void ProcessLoadedAchievements2 (IAchievement[] achievements) {
	}

	private void ProcessLoadedAchievements (IAchievement[] achievements) {
		//if there are any pre-existing achievements, clear them
		if (this.achievements != null)
		{
			this.achievements = null;
		}

		//if there are no available achievements...
		if (achievements.Length == 0) {
			return;
		}

		//otherwise, retrieve them
		this.achievements = achievements;
	}

	//method to seek whether or not specified achievement is already done
	public bool IsAchievementComplete (string achievementID) {
		if (achievements != null)
		{
			foreach (IAchievement achievement in achievements)
			{
				if (achievement.id == achievementID && achievement.completed)
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool IsAchievementStarted (string achievementID)
	{
		if (achievements != null)
		{
			foreach (IAchievement achievement in achievements)
			{
				if (achievement.id == achievementID)
				{
					return true;
				}
			}
		}
		return false;
	}

	public double getAchProgress (string achievementID) 
	{
		if (achievements != null)
		{
			foreach (IAchievement achievement in achievements)
			{
				if (achievement.id == achievementID)
				{
					return achievement.percentCompleted;
				}
			}
		}
		return 0;
	}

	//method to gather specified achievement
	private IAchievement GetAchievement (string achievementID) {
		if (achievements != null)
		{
			foreach (IAchievement achievement in achievements)
			{
				if (achievement.id == achievementID)
				{
					return achievement;
				}
			}
		}

		return null;
	}

	//callback for achievement reset
	private void ResetAchievementsHandler (bool status) {
		//if achievemnts successfully resetted...
		if (status) {
			//clear existing achievements
			if (achievements != null)
				achievements = null;

			//and reload them
			LoadAchievements();
			Debug.Log("Achievements successfully resetted!");
		}
		else {
			Debug.Log("Achievements reset failure!");
		}
	}
}
