using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using QuaravelIntegration;
using System;

public class LeaderboardTable : MonoBehaviour
{	
	public GameObject cell;
	public Shader unlitTransparent;
	public Texture tex;
	public GameObject loadingChar;
	
	List<LeadersInfo> leadersArray = new List<LeadersInfo>();
	int showing;
	int limit = 15;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void getLeaders ()
	{
#if UNITY_ANDROID
		using (AndroidJavaClass mc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = mc.GetStatic<AndroidJavaObject>("currentActivity"))
			{			
				using (AndroidJavaClass cls = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity"))
				cls.CallStatic("requestQuaravelGlobalLeaderboards");
			}
		}
#endif
	}

	void gotQuaravelLeaderboard (string json)
	{
		loadingChar.SetActive(false);
		foreach (Transform t in transform)		
			GameObject.Destroy(t.gameObject);
		
		leadersArray.Clear();
		GetComponent<UIScrollView>().ResetPosition();
		Debug.Log(json);
		
		JSONNode root = JSON.Parse (json);
		JSONArray entries = root ["leaderboard"].AsArray;
		
		int rank = 1;
		foreach (JSONNode f in entries){			
			LeadersInfo LInfo = new LeadersInfo ();
			LInfo.rank = rank.ToString();
			LInfo.identifier = f ["identifier"]; 
			LInfo.nickname = f ["nickname"]; 
			LInfo.score = f ["score"];
			LInfo.date = f ["date"];
			
			leadersArray.Add (LInfo);
			rank++;
		}
	
			showLeaders (0, limit);
			showing = 0;
		
	}
	
	void showLeaders (int from, int to)
	{	
		
		if (from < 0) {
			from = 0;
			to = limit;
			}
		
		if (to > leadersArray.Count) {			
			to = leadersArray.Count;
		}
		
		if (from != 0) {
			foreach (Transform t in transform)
				GameObject.Destroy (t.gameObject);

		}
		
		if (GameObject.Find ("xLoadMore"))		
			GameObject.Destroy (GameObject.Find ("xLoadMore"));
		
		if (GameObject.Find ("0LoadMore")) {			
			GameObject.Destroy (GameObject.Find ("0LoadMore"));		
		}
		
		for (int i =from; i<to;i++) {		
			
			if (i == from && from != 0) {				
				GameObject loadMore = Instantiate (cell) as GameObject;		
				loadMore.name = "0LoadMore";
				loadMore.GetComponent<LeaderboardCell>().rank.gameObject.SetActive(false);
				loadMore.GetComponent<LeaderboardCell>().picture.GetComponent<UISprite>().spriteName="out_bound_icon";
				loadMore.GetComponent<LeaderboardCell>().picture.transform.eulerAngles=new Vector3(0,0,90);
				loadMore.GetComponent<LeaderboardCell>().name.GetComponent<UILabel>().text="Previous";		
				loadMore.GetComponent<LeaderboardCell>().score.GetComponent<UILabel>().text=ArabicSupport.ArabicFixer.Fix("السابق");
				loadMore.AddComponent<UIButton>().onClick.Add(new EventDelegate(this,"loadLessButton"));
				loadMore.transform.parent = transform;
				loadMore.transform.localScale = new Vector3 (1f, 1f, 1f);		
				
				loadMore.transform.localPosition = new Vector3 (1f, 1f, 5f);
				loadMore.GetComponent<UIButton> ().enabled = true;
				loadMore.GetComponent<UIButton> ().tweenTarget = loadMore.transform.FindChild("Picture").gameObject;	

				
				if ((i - 1) % 2 == 0)
					loadMore.GetComponent<LeaderboardCell>().background.GetComponent<UISprite>().color=new Color(1,1,1);
			
		}
			
			LeadersInfo LInfo = leadersArray [i];			
			GameObject cellObj = Instantiate (cell) as GameObject;
			cellObj.name = "cell" + string.Format ("{0:00000}", i);;
			cellObj.transform.parent = transform;
			cellObj.GetComponent<LeaderboardCell>().rank.GetComponent<UILabel>().text=LInfo.rank+".";
			

			
			if (i % 2 == 0)
				cellObj.GetComponent<LeaderboardCell>().background.GetComponent<UISprite>().color=new Color(1,1,1);		
		
			string nickname = LInfo.nickname;
			nickname = Uri.UnescapeDataString (nickname);
			string displayName = ArabicFixerThatIncludesEnglish.Fix(nickname, false);
				displayName = displayName.Replace('٠', '0').
					Replace('١', '1').
					Replace('٢', '2').
					Replace('٣', '3').
					Replace('٤', '4').
					Replace('٥', '5').
					Replace('٦', '6').
					Replace('٧', '7').
					Replace('٨', '8').
					Replace('٩', '9').Replace('<','\uFFFF').Replace('>','<').Replace('\uFFFF','>');
			
			cellObj.GetComponent<LeaderboardCell>().name.GetComponent<UILabel>().text=displayName;
			cellObj.GetComponent<LeaderboardCell>().score.GetComponent<UILabel>().text=LInfo.score;
				
			string picturePath = Application.persistentDataPath+"/" + LInfo.identifier + ".PNG";
			cellObj.GetComponent<LeaderboardCell>().picture.name = LInfo.identifier;
			
			if (System.IO.File.Exists (picturePath)) {   
			byte[] fileData = System.IO.File.ReadAllBytes(picturePath);
			Texture2D tex = new Texture2D(75, 75);
			tex.LoadImage(fileData);
				DestroyImmediate(cellObj.GetComponent<LeaderboardCell>().picture.GetComponent<UISprite>());
				cellObj.GetComponent<LeaderboardCell>().picture.AddComponent<UITexture>().material = new Material(unlitTransparent);
				cellObj.GetComponent<LeaderboardCell>().picture.GetComponent<UITexture>().mainTexture = tex;
				
				cellObj.GetComponent<LeaderboardCell>().picture.GetComponent<UITexture>().depth=4;
				cellObj.GetComponent<LeaderboardCell>().picture.transform.localScale = new Vector3 (0.75f, 0.75f, 0.75f);

			}
	

			
			cellObj.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			cellObj.transform.localPosition = new Vector3 (1f, 1f, 5f);
			
			
			if (i == to - 1 && to < leadersArray.Count) {			
				GameObject loadMore = Instantiate (cell) as GameObject;		
				loadMore.name = "xLoadMore";
				loadMore.GetComponent<LeaderboardCell>().rank.gameObject.SetActive(false);
				loadMore.GetComponent<LeaderboardCell>().picture.GetComponent<UISprite>().spriteName="out_bound_icon";
				loadMore.GetComponent<LeaderboardCell>().picture.transform.eulerAngles=new Vector3(0,0,-90);
				loadMore.GetComponent<LeaderboardCell>().name.GetComponent<UILabel>().text="Next";		
				loadMore.GetComponent<LeaderboardCell>().score.GetComponent<UILabel>().text=ArabicSupport.ArabicFixer.Fix("التالي");
				loadMore.AddComponent<UIButton>().onClick.Add(new EventDelegate(this,"loadMoreButton"));
				loadMore.transform.parent = transform;
				loadMore.transform.localScale = new Vector3 (1f, 1f, 1f);				
				loadMore.transform.localPosition = new Vector3 (1f, 1f, 5f);
				loadMore.GetComponent<UIButton> ().enabled = true;
				loadMore.GetComponent<UIButton> ().tweenTarget = loadMore.transform.FindChild("Picture").gameObject;	

				
				if ((i + 1) % 2 == 0)
					loadMore.GetComponent<LeaderboardCell>().background.GetComponent<UISprite>().color=new Color(1,1,1);
					
			} 
			

		}
		
		GetComponent<UIGrid> ().sorted = true;
		GetComponent<UIGrid> ().repositionNow = true;
		GetComponent<UIScrollView>().ResetPosition();
		hideLoadingChar();
	}
	
	public void loadMoreButton ()
	{
		showing++;
		showLeaders (showing * limit, showing * limit + limit);
	}
	
	public void loadLessButton ()
	{
		foreach (Transform t in transform)
			GameObject.Destroy (t.gameObject);
		showing--;
		showLeaders (showing * limit, showing * limit + limit);

	}
	
	void LoadedImage (string id)
	{
		GameObject pictureObj = GameObject.Find (id);
		string picturePath = Application.persistentDataPath + "/" + id + ".PNG";
		pictureObj.name = id;
		if (System.IO.File.Exists (picturePath)) {   
			byte[] fileData = System.IO.File.ReadAllBytes (picturePath);
			Texture2D tex = new Texture2D (75, 75);
			tex.LoadImage (fileData);
			
			DestroyImmediate (pictureObj.GetComponent<UISprite> ());
			pictureObj.AddComponent<UITexture>().material = new Material (unlitTransparent);				
			pictureObj.GetComponent<UITexture> ().mainTexture = tex;				
			pictureObj.GetComponent<UITexture>().depth=4;


			pictureObj.transform.localScale = new Vector3 (0.75f, 0.75f, 0.75f);
			
		}
		
	}
	public void getQuaravelGlobal()
	{
		ShowLoadingChar();
		loadingChar.SetActive(true);
		GameObject.Find("FriendsButton").GetComponent<TweenPosition>().Play(false);
		GameObject.Find("FriendsButton").transform.GetChild(0).GetComponent<UISprite>().spriteName="btn_friends";
		GameObject.Find("GlobalButton").transform.GetChild(0).GetComponent<UISprite>().spriteName="btn_global_clicked";
		foreach (Transform t in transform)		
			GameObject.Destroy(t.gameObject);
	
		GetComponent<UIScrollView>().ResetPosition();
		GetComponent<UIGrid>().repositionNow = true;	
		Invoke("showGlobal", 0.5f);
	}
	
	void showGlobal() {
		hideLoadingChar();
		#if UNITY_ANDROID
		using (AndroidJavaClass mc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = mc.GetStatic<AndroidJavaObject>("currentActivity"))
			{			
				using (AndroidJavaClass cls = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity"))
				cls.CallStatic("requestQuaravelGlobalLeaderboards");
			}
		}
#endif
	}
	
	void showPrivate() {
		hideLoadingChar();
		#if UNITY_ANDROID
		using (AndroidJavaClass mc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = mc.GetStatic<AndroidJavaObject>("currentActivity"))
			{			
				using (AndroidJavaClass cls = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity"))
				cls.CallStatic("requestQuaravelPrivateLeaderboards");
			}
		}
		#endif
	}
	public void getQuaravelPrivate()
	{   
		ShowLoadingChar();
		loadingChar.SetActive(true);
		GameObject.Find("GlobalButton").GetComponent<TweenPosition>().Play(true);
		GameObject.Find("GlobalButton").transform.GetChild(0).GetComponent<UISprite>().spriteName="btn_global";
		GameObject.Find("FriendsButton").transform.GetChild(0).GetComponent<UISprite>().spriteName="btn_friends_clicked";
		foreach (Transform t in transform)		
			GameObject.Destroy(t.gameObject);
	
		GetComponent<UIScrollView>().ResetPosition();
		GetComponent<UIGrid>().repositionNow = true;
		Invoke("showPrivate", 0.5f);
	}
	public void closeSwitch()
	{
		GameObject.Find("GlobalButton").transform.GetChild(0).GetComponent<UISprite>().spriteName="btn_global_clicked";
		GameObject.Find("FriendsButton").transform.GetChild(0).GetComponent<UISprite>().spriteName="btn_friends";
		
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void hideLoadingChar ()
	{
		TweenAlpha tween = loadingChar.AddComponent<TweenAlpha> ();
		tween.from = 1.0f;
		tween.to = 0.0f;
		tween.duration = 0.5f;
		GameObject.Destroy (tween, 0.5f);
	}	
	
	public void ShowLoadingChar ()
	{		
		TweenAlpha tween = loadingChar.AddComponent<TweenAlpha> ();
		tween.from = 0f;
		tween.to = 1f;
		tween.duration = 0.1f;
		GameObject.Destroy (tween, 0.1f);
	}

}
