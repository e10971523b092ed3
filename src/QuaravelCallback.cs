/*
 * Fills a scrollable leaderboard from a JSON string: gotQuaravelLeaderboard clears the rows under
 * the win screen's users grid, then builds one row from the user prefab per leaderboard entry.
 * Each row keeps nickname, score and date in an added QuaravelLeaderboard component and shows the
 * decoded nickname and the score in its labels. When a PNG named after the entry's identifier is
 * cached on disk, the row's picture sprite is swapped for that texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;


public class QuaravelCallback : MonoBehaviour {

	public Shader unlitTransparent;
	public GameObject user;

	public void gotQuaravelLeaderboard(string json) {
		Debug.Log (json);
		// Delete old stuffs.
		Transform users = GameObject.Find("winStuff").GetComponent<QuaravelWinScreen>().users.transform;
		Transform userp = users.transform;
		userp.localPosition = new Vector3 (-8300f, userp.localPosition.y,userp.localPosition.z);

		// Destroy takes effect only at the end of the frame, so the old rows are still in the grid
		// when the flag below is set.
		foreach(Transform child in users.transform) {
			Destroy(child.gameObject);
		}
		users.GetComponent<UIGrid>().repositionNow = true;
		GameObject.Find("LoadingChar").SetActive(false);

		var N = JSON.Parse(json);

		// Create new users.
		var entries = N ["leaderboard"] as JSONArray;
		foreach(JSONNode entry in entries) {
			GameObject row = Instantiate(user) as GameObject;
			QuaravelLeaderboard script = row.AddComponent<QuaravelLeaderboard>();
			script.nickname = entry["nickname"];
			script.score = entry["score"];
			script.date = entry["date"];

			row.transform.parent = users.transform;
			row.layer = 15;
			row.transform.localScale = new Vector3(9f,11f,9f);
			row.transform.localPosition = new Vector3(0f,0f,9f);
			script.gameObject.AddComponent<UIDragScrollView>();

			OTTextSprite ots = script.gameObject.AddComponent<OTTextSprite>();

			string nickname = entry["nickname"];
			nickname = System.Uri.UnescapeDataString(nickname);
			string fixedNickname = ArabicFixerThatIncludesEnglish.Fix(nickname, false);
			fixedNickname = fixedNickname.Replace('٠', '0').Replace('١', '1').Replace('٢', '2').Replace('٣', '3').Replace('٤', '4').Replace('٥', '5').Replace('٦', '6').Replace('٧', '7').Replace('٨', '8').Replace('٩', '9').Replace('<', '\u0001').Replace('>', '<').Replace('\u0001', '>');
			row.transform
				.FindChild ("Name")
					.GetComponent<UILabel>().text = fixedNickname;
			row.transform
				.FindChild ("Score")
					.GetComponent<UILabel>().text = script.score;//score text
			users.GetComponent<UIGrid>().repositionNow = true;
			// Check if picture was downloaded.
			string path = Application.persistentDataPath + "/"+entry["identifier"]+".PNG";
			if (File.Exists(path)) {
				var bytes = File.ReadAllBytes(path);
				// LoadImage resizes the texture to the file's own size, so 75x75 is only a
				// starting size.
				Texture2D pictureTexture = new Texture2D(75,75);
				pictureTexture.LoadImage(bytes);
				// Removed at once rather than at frame end, so the sprite and the new UITexture
				// are never on Picture together.
				DestroyImmediate(row.transform
					.FindChild ("Picture")
						.GetComponent<UISprite>());
				row.transform
					.FindChild ("Picture")
						.gameObject.AddComponent<UITexture>().material = new Material(unlitTransparent);
				row.transform
					.FindChild ("Picture")
						.gameObject.GetComponent<UITexture>().mainTexture = pictureTexture;
				row.transform
					.FindChild ("Picture")
						.gameObject.GetComponent<UITexture>().depth = 4;
				row.transform
					.FindChild ("Picture")
						.gameObject.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			}
		}
	}

	/// <summary>
	/// Coroutine that waits for the request to finish and only logs its error, if any.
	/// </summary>
	IEnumerator loadImageUrl(WWW www)
	{
		yield return www;
		if(www.error != null) 
			Debug.LogError("WWW Error: " + www.error);
	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
