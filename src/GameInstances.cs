using System;
using System.Collections;
using UnityEngine;

public class GameInstances : MonoBehaviour
{
	public bool connectedToQuaravel = false;
	public bool dataSubmited = false;
	public static GameInstances instance;
	public int selectedCountry = 0;
	public string comingFrom;

	/// <summary>
	/// Shared store opened in Start. Every other method reads or writes scores, high scores and
	/// achievement flags through it, so Start must run before any of them.
	/// </summary>
	private PersistentStore localPersStore;

	private void Start()
	{
		// The store is opened first because CheckGameSecurity and the coroutine both read it
		// straight after.
		localPersStore = PersistentStore.GetInstance("shibshib");
		instance = this;
		// Keeps this object, its store and its retry coroutine alive across scene loads.
		DontDestroyOnLoad(gameObject);
		CheckGameSecurity();
		StartCoroutine(CheckInternetConnection());
	}

	private void Update()
	{
	}

	/// <summary>
	/// Checks the two PlayerPrefs error flags right away, then again every 30 seconds, for as long
	/// as the coroutine runs. It resubmits whichever flag equals 1.
	/// </summary>
	private IEnumerator CheckInternetConnection()
	{
		while (true)
		{
			if (PlayerPrefs.GetInt("ErrorSubmittingAchievement") == 1)
			{
				SubmitQuaravelAchievements();
			}
			if (PlayerPrefs.GetInt("ErrorSubmittingScore") == 1)
			{
				SubmitQuaravelScore();
			}
			yield return new WaitForSeconds(30f);
		}
	}

	private void SubmitQuaravelAchievements()
	{
		// Each threshold pairs by index with a name in achievementNames. Index k is also the achievement id
		// sent to both platforms.
		int[] achievementTotals = new int[10]
		{
			1,
			12,
			36,
			60,
			100,
			150,
			200,
			264,
			330,
			396
		};
		string[] achievementNames = new string[10]
		{
			"First ShibShib",
			"12 ShibShibs",
			"36 ShibShibs",
			"60 ShibShibs",
			"100 ShibShibs",
			"150 ShibShibs",
			"200 ShibShibs",
			"264 ShibShibs",
			"330 ShibShibs",
			"396 ShibShibs"
		};
		int total = 0;
		// Sums 132 level scores (i 1 to 11, j 1 to 12). A stored value above 1 counts one less,
		// and any other value is added as is: 3 adds 2, 1 adds 1, 0 adds 0.
		for (int i = 1; i < 12; i++)
		{
			for (int j = 1; j < 13; j++)
			{
				string key = "SCORE_" + i + "_" + j;
				if (localPersStore.GetInt(key) - 1 <= 0)
				{
					total += localPersStore.GetInt(key);
				}
				else
				{
					total += localPersStore.GetInt(key) - 1;
				}
			}
		}
		// Thresholds ascend, so every id up to the highest one reached is handled. A total of 40
		// handles ids 0, 1 and 2.
		for (int k = 0; k < achievementNames.Length; k++)
		{
			if (total >= achievementTotals[k])
			{
				// The iOS award is sent on every pass for each reached id. The Android call below
				// is made only while the stored flag for that name is still 0, and that flag is
				// set and saved before the call.
				IOSNative.quaravelAwarAchievement(k);
				if (localPersStore.GetInt(achievementNames[k]) == 0)
				{
					localPersStore.Set(achievementNames[k], 1);
					localPersStore.Save();
					using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						using (androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
						{
							using (AndroidJavaClass nativeClass = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity"))
								nativeClass.CallStatic("awardQuaravelAchievement", k);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the same total and threshold walk as SubmitQuaravelAchievements, including the iOS
	/// award, but only records the local flags and makes no Android call.
	/// </summary>
	private void submitAchivementObj(string val)
	{
		int[] achievementTotals = new int[10]
		{
			1,
			12,
			36,
			60,
			100,
			150,
			200,
			264,
			330,
			396
		};
		string[] achievementNames = new string[10]
		{
			"First ShibShib",
			"12 ShibShibs",
			"36 ShibShibs",
			"60 ShibShibs",
			"100 ShibShibs",
			"150 ShibShibs",
			"200 ShibShibs",
			"264 ShibShibs",
			"330 ShibShibs",
			"396 ShibShibs"
		};
		int total = 0;
		for (int i = 1; i < 12; i++)
		{
			for (int j = 1; j < 13; j++)
			{
				string key = "SCORE_" + i + "_" + j;
				if (localPersStore.GetInt(key) - 1 <= 0)
				{
					total += localPersStore.GetInt(key);
				}
				else
				{
					total += localPersStore.GetInt(key) - 1;
				}
			}
		}
		for (int k = 0; k < achievementNames.Length; k++)
		{
			if (total >= achievementTotals[k])
			{
				IOSNative.quaravelAwarAchievement(k);
				if (localPersStore.GetInt(achievementNames[k]) == 0)
				{
					localPersStore.Set(achievementNames[k], 1);
					localPersStore.Save();
				}
			}
		}
	}

	/// <summary>
	/// Sets the store flag for the name that matches achievementName exactly. With no match nothing
	/// is set, but the store is still saved.
	/// </summary>
	private void SaveEncryptedAchievement(string achievementName)
	{
		string[] achievementNames = new string[10]
		{
			"First ShibShib",
			"12 ShibShibs",
			"36 ShibShibs",
			"60 ShibShibs",
			"100 ShibShibs",
			"150 ShibShibs",
			"200 ShibShibs",
			"264 ShibShibs",
			"330 ShibShibs",
			"396 ShibShibs"
		};
		for (int i = 0; i < achievementNames.Length; i++)
		{
			if (achievementNames[i] == achievementName)
			{
				localPersStore.Set(achievementNames[i], 1);
			}
		}
		localPersStore.Save();
	}

	private void SubmitQuaravelScore()
	{
		int total = 0;
		// Covers the same 132 slots as the achievement totals: i + 1 gives keys HIGH_SCORE_1_1
		// through HIGH_SCORE_11_12, which are summed without adjustment.
		for (int i = 0; i <= 10; i++)
		{
			for (int j = 1; j <= 12; j++)
			{
				string key = "HIGH_SCORE_" + (i + 1) + "_" + j;
				total += localPersStore.GetInt(key);
			}
		}
		// A sum of zero, as on a fresh install, sends nothing.
		if (total > 0)
		{
			using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaClass nativeClass = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity"))
						nativeClass.CallStatic("setQuaravelScore", total);
				}
			}
		}
	}

	/// <summary>
	/// Copies PlayerPrefs progress into the store once. The GameEncrypted flag set at the end makes
	/// every later call return at once.
	/// </summary>
	private void CheckGameSecurity()
	{
		if (localPersStore.GetBool("GameEncrypted"))
		{
			return;
		}
		// The copy runs only when SCORE_1_1 exists. Otherwise the flag is still set, so those
		// values are never copied on a later launch.
		if (PlayerPrefs.HasKey("SCORE_1_1"))
		{
			for (int i = 1; i < 12; i++)
			{
				for (int j = 1; j < 13; j++)
				{
					string scoreKey = "SCORE_" + i + "_" + j;
					if (PlayerPrefs.HasKey(scoreKey))
					{
						localPersStore.Set(scoreKey, PlayerPrefs.GetInt(scoreKey));
					}
				}
			}
			for (int k = 0; k <= 10; k++)
			{
				for (int l = 1; l <= 12; l++)
				{
					string highScoreKey = "HIGH_SCORE_" + (k + 1) + "_" + l;
					if (PlayerPrefs.HasKey(highScoreKey))
					{
						localPersStore.Set(highScoreKey, PlayerPrefs.GetInt(highScoreKey));
					}
				}
			}
			string[] achievementNames = new string[10]
			{
				"First ShibShib",
				"12 ShibShibs",
				"36 ShibShibs",
				"60 ShibShibs",
				"100 ShibShibs",
				"150 ShibShibs",
				"200 ShibShibs",
				"264 ShibShibs",
				"330 ShibShibs",
				"396 ShibShibs"
			};
			for (int m = 0; m < achievementNames.Length; m++)
			{
				// Any existing key counts as earned, whatever its value.
				if (PlayerPrefs.HasKey(achievementNames[m]))
				{
					localPersStore.Set(achievementNames[m], 1);
				}
			}
			if (PlayerPrefs.GetInt("Bought_Countries_1") == 1)
			{
				// A purchase is stored as a string equal to its own key, not as the integer 1.
				localPersStore.Set("Bought_Countries_1", "Bought_Countries_1");
			}
			if (PlayerPrefs.GetInt("Bought_Countries_2") == 1)
			{
				localPersStore.Set("Bought_Countries_2", "Bought_Countries_2");
			}
		}
		localPersStore.Set("GameEncrypted", true);
		localPersStore.Save();
	}
}
