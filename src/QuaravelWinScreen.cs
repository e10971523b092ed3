/*
 * Shows the game's private leaderboard on the win screen, fifteen entries per page, and swaps the
 * panel between no-internet, not-connected and connected states. Start, or finishedConnecting,
 * reads the stored ConnectedToQuaravel flag and, when it is 1, asks the Android side by JNI for
 * the leaderboard. gotQuaravelLeaderboard parses the JSON into leadersArray and draws page 0.
 * showLeaders draws one page of rows from that list, and loadMoreButton and loadLessButton move
 * the page index in showing. Profile pictures come from PNG files cached under persistentDataPath
 * and keyed by each entry's identifier.
 */
using UnityEngine;
using System.Collections;
using System;
using SimpleJSON;
using System.Collections.Generic;
using System.IO;

public class QuaravelWinScreen : MonoBehaviour
{
	/// <summary>
	/// Holds every parsed entry in leaderboard order; each page is a slice of this list.
	/// </summary>
	private List<LeadersInfo> leadersArray = new List<LeadersInfo>();
	/// <summary>
	/// Page size: page p covers indexes p*15 up to, but not including, (p+1)*15.
	/// </summary>
	private int limit = 15;
	public GameObject fRankButton;
	public GameObject wRankButton;
	public GameObject users;
	public GameObject connectMessage;
	public GameObject connectButton;
	public GameObject plane;
	public GameObject check;
	public Texture connectedImage;
	public Texture connectImage;
	public GameObject loadingChar;
	public Shader unlitTransparent;
	/// <summary>
	/// Template that is cloned for every leader row and for the Previous and Next navigation rows.
	/// </summary>
	public GameObject user;
	
	public GameObject noInternet;

	/// <summary>
	/// Zero-based index of the page on screen; only the two navigation handlers change it after a
	/// load.
	/// </summary>
	private int showing;

	private Vector2 originalPosition;
	private Vector2 oldPosition;
	private bool moving = false;
		
	/// <summary>
	/// Makes a static JNI call on the Android activity class to request the private leaderboards;
	/// nothing is returned to this method.
	/// </summary>
	private void getLeaders()
	{
		using( var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using( var activityClass = pluginClass.GetStatic<AndroidJavaObject>("currentActivity") )
		{
			using( var nativeClass = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity") )
			nativeClass.CallStatic("requestQuaravelPrivateLeaderboards");
		}
	}

	public void gotQuaravelLeaderboard(string json)
	{
		Debug.Log(json);
		// The row container is taken from the QuaravelWinScreen on the object named "winStuff",
		// not from this instance's own users field.
		Transform container = GameObject.Find("winStuff").GetComponent<QuaravelWinScreen>().users.transform;
		foreach(Transform child in container.transform)
		{
			Destroy(child.gameObject);
		}
		leadersArray.Clear();
		container.GetComponent<UIScrollView>().ResetPosition();
		var decoded = JSON.Parse(json);
		var leaders = decoded["leaderboard"] as JSONArray;
		// Ranks follow array order, so three entries get ranks "1", "2" and "3" no matter what
		// their scores are.
		int rank = 1;
		foreach (JSONNode leader in leaders)
		{
			LeadersInfo leaderInfo = new LeadersInfo();
			leaderInfo.rank = rank.ToString();
			leaderInfo.identifier = leader["identifier"];
			leaderInfo.nickname = leader["nickname"];
			leaderInfo.score = leader["score"];
			leaderInfo.date = leader["date"];
			leadersArray.Add(leaderInfo);
			rank++;
		}
		

		// showLeaders does not read showing, so resetting it afterwards still leaves the index
		// matching page 0.
		showLeaders(0,limit);
		showing = 0;
	}


	public void loadLessButton()
	{
		// Clears the rows here because showLeaders skips clearing when the new page starts at 0.
		foreach(Transform child in users.transform)
		{
			Destroy(child.gameObject);
		}
		showing--;
		showLeaders(((showing * limit)),((showing * limit) + limit));
	}

	public void showLeaders(int from, int to)
	{
		// A negative start falls back to the first full page, so stepping back from page 0 redraws
		// entries 0 to 14.
		if (from < 0)
		{
			from = 0;
			to = limit;
		}
		// Clamps the last page: with 20 entries, page 1 asks for 15 to 30 and draws 15 to 19.
		if (to > leadersArray.Count)
		{
			to = leadersArray.Count;
		}

		// Page 0 is not cleared here because gotQuaravelLeaderboard has already emptied the
		// container.
		if (from != 0)
		{
			foreach(Transform child in users.transform)
			{
				Destroy(child.gameObject);
			}
		}
		// Removes any navigation rows left from the last page; GameObject.Find searches the whole
		// scene by name.
		if (GameObject.Find("xLoadMore"))
		{
			Destroy(GameObject.Find("xLoadMore"));
		}
		if (GameObject.Find("0LoadMore"))
		{
			Destroy(GameObject.Find("0LoadMore"));
		}
		for (int n = from; n < to; n++) 
		{ 
			// Every page after the first starts with a Previous row whose icon is turned 180
			// degrees.
			if(n==from && from !=0)
			{
				GameObject previousRow = Instantiate(user) as GameObject;
				previousRow.name = "0LoadMore";
				previousRow.transform.FindChild("Rank").gameObject.SetActive(false);
				previousRow.transform.FindChild("Picture").GetComponent<UISprite>().spriteName = "out_bound_icon";
				previousRow.transform.FindChild("Picture").transform.eulerAngles = new Vector3(0,0,180);
				previousRow.transform.FindChild("Name").GetComponent<UILabel>().text = "Previous";
				previousRow.transform.FindChild("Score").GetComponent<UILabel>().text = ArabicSupport.ArabicFixer.Fix("السابق");
				previousRow.AddComponent<UIButton>().onClick.Add(new EventDelegate(this, "loadLessButton"));
				previousRow.transform.parent = users.transform;
				previousRow.layer = 15;
				previousRow.transform.localScale = new Vector3(9,9,9);
				previousRow.transform.localPosition = new Vector3(0,0,9);
				previousRow.GetComponent<UIButton>().enabled = true;
				previousRow.GetComponent<UIButton>().tweenTarget = previousRow.transform.FindChild("Picture").gameObject;
			}
			LeadersInfo leaderInfo = leadersArray[n];
			GameObject row = Instantiate(user) as GameObject; 
			QuaravelLeaderboard entry = row.AddComponent<QuaravelLeaderboard>();
			entry.nickname = leaderInfo.nickname;
			entry.score = leaderInfo.score;
			entry.date = leaderInfo.date;
			row.transform.parent = users.transform; 
			row.layer = 15;
			row.transform.localScale = new Vector3(9,9,9);
			row.transform.localPosition = new Vector3(0,0,9);
			string name = leaderInfo.nickname;
			// Nicknames arrive percent-encoded and are decoded before shaping.
			name = System.Uri.UnescapeDataString(name);
			string fixedText = ArabicFixerThatIncludesEnglish.Fix(name, false);
			// Maps Arabic-Indic digits to ASCII, so "١٢" becomes "12".
			fixedText = fixedText.Replace('٠','0').Replace('١','1').Replace('٢','2').Replace('٣','3').Replace('٤','4').Replace('٥','5').Replace('٦','6').Replace('٧','7').Replace('٨','8').Replace('٩','9');
			// Swaps every '<' with '>', using U+FFFF as a temporary so that the second replace
			// does not undo the first: "a<b>" becomes "a>b<".
			fixedText = fixedText.Replace('<','\uFFFF').Replace('>','<').Replace('\uFFFF','>');

			row.transform.FindChild("Name").GetComponent<UILabel>().text = fixedText;
			row.transform.FindChild("Score").GetComponent<UILabel>().text = entry.score;
			row.transform.FindChild("Rank").GetComponent<UILabel>().text = leaderInfo.rank + ".";

			users.GetComponent<UIGrid>().repositionNow = true;

			string location = Application.persistentDataPath + "/" + leaderInfo.identifier + ".PNG";

			// Renaming the picture child to the identifier lets LoadedImage find it later with
			// GameObject.Find.
			row.transform.FindChild("Picture").name = leaderInfo.identifier;
			if(System.IO.File.Exists(location))
			{
				var readBytes = System.IO.File.ReadAllBytes(location);
				// LoadImage resizes the texture to the PNG's real size, so 75x75 is only the
				// starting size.
				Texture2D photo = new Texture2D(75,75);
				photo.LoadImage(readBytes);
				// DestroyImmediate takes the sprite off right away, not at the end of the frame,
				// before the texture widget is added to the same object.
				DestroyImmediate(row.transform.FindChild(leaderInfo.identifier).GetComponent<UISprite>());
				row.transform.FindChild(leaderInfo.identifier).gameObject.AddComponent<UITexture>().material = new Material(unlitTransparent);
				row.transform.FindChild(leaderInfo.identifier).gameObject.GetComponent<UITexture>().mainTexture = photo;
				row.transform.FindChild(leaderInfo.identifier).gameObject.GetComponent<UITexture>().depth = 4;
				row.transform.FindChild(leaderInfo.identifier).gameObject.transform.localScale = new Vector3(.1f,.1f,.1f);
			}


			// A Next row follows the page's last entry only if more entries remain; with 20
			// entries, page 0 gets one and page 1 does not.
			if(n==to-1 && to < leadersArray.Count)
			{
				GameObject nextRow = Instantiate(user) as GameObject; 
				nextRow.name = "xLoadMore";
				nextRow.transform.FindChild("Rank").gameObject.SetActive(false);
				nextRow.transform.FindChild("Picture").GetComponent<UISprite>().spriteName = "out_bound_icon";
				nextRow.transform.FindChild("Name").GetComponent<UILabel>().text = "Next";
				nextRow.transform.FindChild("Score").GetComponent<UILabel>().text = ArabicSupport.ArabicFixer.Fix("التالي");
				nextRow.AddComponent<UIButton>().onClick.Add(new EventDelegate(this, "loadMoreButton"));
				nextRow.transform.parent = users.transform; 
				nextRow.layer = 15;
				nextRow.transform.localScale = new Vector3(9,9,9);
				nextRow.transform.localPosition = new Vector3(0,0,9);
				nextRow.GetComponent<UIButton>().enabled = true;
				nextRow.GetComponent<UIButton>().tweenTarget = nextRow.transform.FindChild("Picture").gameObject;
			}
		}
		users.GetComponent<UIScrollView>().ResetPosition();
		// Hides the loading character if it is still active; Find returns only active objects.
		if(GameObject.Find("LoadingChar") != null)
		{
			GameObject.Find("LoadingChar").SetActive(false);
		}
	}


	/// <summary>
	/// Moves one page forward; the Next row exists only when there is a later page.
	/// </summary>
	public void loadMoreButton()
	{
		showing ++;
		showLeaders((showing * limit),((showing * limit) + limit));
	}

	/// <summary>
	/// Applies a cached picture to a row on the current page; returns when no object has that
	/// identifier as its name, for example when the row is not on screen.
	/// </summary>
	private void LoadedImage(string id)
	{
		if(GameObject.Find(id) == null)
		{
			return;
		}
		GameObject picture = GameObject.Find(id);
		string location = Application.persistentDataPath + "/" + id + ".PNG";
		if(System.IO.File.Exists(location))
		{
			var readBytes = System.IO.File.ReadAllBytes(location);
			Texture2D photo = new Texture2D(75,75);
			photo.LoadImage(readBytes);
			DestroyImmediate(picture.GetComponent<UISprite>());
			picture.gameObject.AddComponent<UITexture>().material = new Material(unlitTransparent);
			picture.gameObject.GetComponent<UITexture>().mainTexture = photo;
			picture.gameObject.GetComponent<UITexture>().depth = 4;
			picture.gameObject.transform.localScale = new Vector3(.1f,.1f,.1f);
		}
	}

	/// <summary>
	/// Waits for the download to finish and only logs an error; the downloaded data is not used
	/// here.
	/// </summary>
	IEnumerator loadImageUrl(WWW www)
	{
		yield return www;

		if(www.error != null) 
		{
			Debug.LogError("WWW Error: "+ www.error);	
		} 
	}


	/// <summary>
	/// Puts the panel in the connected state, hides the no-internet notice and requests the leaders
	/// after one second.
	/// </summary>
	private void getLeaderboards()
	{
		connectMessage.SetActive(false);
		loadingChar.SetActive(true);
		plane.SetActive(true);
		fRankButton.SetActive(true);
		wRankButton.SetActive(true);
		users.SetActive(true);
		connectButton.GetComponent<OTSprite>().image = connectedImage;
		check.SetActive(true);
		connectButton.transform.localPosition = new Vector3(connectButton.transform.localPosition.x,-294.8393f,connectButton.transform.localPosition.z);
		noInternet.SetActive(false);
		Invoke("getLeaders",1f);
	}

	void Start () 
	{
		// Replaces the inspector value with the scene object named "Check".
		check = GameObject.Find ("Check");
		// With no network, the panel shows the no-internet notice and the connect image, and no
		// request is sent.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			noInternet.SetActive(true);
			loadingChar.SetActive(false);
			fRankButton.SetActive(false);
			wRankButton.SetActive(false);
			connectMessage.SetActive(false);
			check.SetActive(false);
			connectButton.GetComponent<OTSprite>().image = connectImage;
			connectButton.transform.localPosition = new Vector3(connectButton.transform.localPosition.x,-294.8393f,connectButton.transform.localPosition.z);
		}else
		{
			// A stored flag of 1 means a connection was made earlier, so the list is requested
			// after a one-second delay.
			if(PlayerPrefs.GetInt("ConnectedToQuaravel",0) == 1)
			{
				connectMessage.SetActive(false);
				loadingChar.SetActive(true);
				plane.SetActive(true);
				fRankButton.SetActive(true);
				wRankButton.SetActive(true);
				users.SetActive(true);
				connectButton.GetComponent<OTSprite>().image = connectedImage;
				check.SetActive(true);
				connectButton.transform.localPosition = new Vector3(connectButton.transform.localPosition.x,-294.8393f,connectButton.transform.localPosition.z);
				Invoke("getLeaders",1f);
			}else
			{
				loadingChar.SetActive(false);
				plane.gameObject.SetActive(false);
				fRankButton.SetActive(false);
				wRankButton.SetActive(false);
				users.SetActive(false);
				connectButton.GetComponent<OTSprite>().image = connectImage;
				check.SetActive(false);
				connectButton.transform.localPosition = new Vector3(connectButton.transform.localPosition.x,-294.8393f,connectButton.transform.localPosition.z);
				connectMessage.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Uses the stored ConnectedToQuaravel flag, not the argument. Values other than 0 and 1 leave
	/// the screen unchanged.
	/// </summary>
	void finishedConnecting(string connected)
	{
		// Unlike Start, the connected branch sends the leaderboard request at once, with no Invoke
		// delay.
		if(PlayerPrefs.GetInt("ConnectedToQuaravel",0) == 1)
		{
			Debug.Log("connected");
			connectMessage.SetActive(false);
			loadingChar.SetActive(true);
			plane.SetActive(true);
			fRankButton.SetActive(true);
			wRankButton.SetActive(true);
			users.SetActive(true);
			connectButton.GetComponent<OTSprite>().image = connectedImage;
			check.SetActive(true);
			connectButton.transform.localPosition = new Vector3(connectButton.transform.localPosition.x,-294.8393f,connectButton.transform.localPosition.z);

			using( var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using( var activityClass = pluginClass.GetStatic<AndroidJavaObject>("currentActivity") )
			{
				using( var nativeClass = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity") )
				nativeClass.CallStatic("requestQuaravelPrivateLeaderboards");
			}
		}else if(PlayerPrefs.GetInt("ConnectedToQuaravel",0) == 0)
		{
			// A stored flag of 0 restores the not-connected layout with the connect message shown.
			Debug.Log("not connected");
			loadingChar.SetActive(false);
			plane.gameObject.SetActive(false);
			fRankButton.SetActive(false);
			wRankButton.SetActive(false);
			users.SetActive(false);
			connectButton.GetComponent<OTSprite>().image = connectImage;
			check.SetActive(false);
			connectButton.transform.localPosition = new Vector3(connectButton.transform.localPosition.x,-294.8393f,connectButton.transform.localPosition.z);
			connectMessage.SetActive(true);
		}
	}
	

	// Update is called once per frame
	void Update () {
	}
}
