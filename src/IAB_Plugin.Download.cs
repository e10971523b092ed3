/*
 * Waits for a WWW download to finish, writes its bytes to the bundle cache file, then sets the
 * purchase state back to idle.
 */
using UnityEngine;
using System.Collections;

public partial class IAB_Plugin : MonoBehaviour
{
	IEnumerator Download(WWW obj)
	{
		isPurchasing = IS_DOWNLOADING;
		yield return obj;
		if(obj.error == null)
		{
			System.IO.FileStream cache = new System.IO.FileStream(Application.persistentDataPath + @"bundle.assetbundle", System.IO.FileMode.Create);
			cache.Write(obj.bytes, 0, obj.bytes.Length);
			cache.Close();
			isPurchasing = IS_IDLE;
		}
	}
}
