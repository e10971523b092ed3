using UnityEngine;
using System.Collections;

public class IAB_Plugin : MonoBehaviour
{
	public	string					GooglePlayKey;
	public	string					EncryptionKey;
	
	AndroidJavaObject		mIABP;
	AndroidJavaClass		mIABPC;
	int						isPurchasing;
	static int				IS_IDLE			= 0;
	static int				IS_PURCHASING	= 1;
	static int				IS_RETURNED		= 2;
	static int				IS_DOWNLOADING	= 3;
	
	static string		RESULT_USER_CANCELED		= "RESULT_USER_CANCELED";
	static string		RESULT_SERVICE_UNAVAILABLE	= "RESULT_SERVICE_UNAVAILABLE";
	static string		RESULT_BILLING_UNAVAILABLE	= "RESULT_BILLING_UNAVAILABLE";
	static string		RESULT_ITEM_UNAVAILABLE		= "RESULT_ITEM_UNAVAILABLE";
	static string		RESULT_DEVELOPER_ERROR		= "RESULT_DEVELOPER_ERROR";
	static string		RESULT_ERROR				= "RESULT_ERROR";

	//RETURN CODES
	static int IAB_PLUGIN_NOT_AVAILABLE;
	static int IAB_PLUGIN_INSTANTIATED			=  1;
	static int IAB_PLUGIN_GOOGLEKEY_INVALID		=  2;
	static int IAB_PLUGIN_CANNOT_BE_LOADED		=  3;
	static int IAB_PLUGIN_ERROR_DOWNLOADING		=  4;

	void Start()
	{
		int code;
		
		isPurchasing = IS_IDLE;
		
		code = this.initIAB();
		
		if (code == IAB_PLUGIN_INSTANTIATED)
		{
				isPurchasing = IS_PURCHASING;
				this.purchaseObjectByID("object1");
		}
			else if (code == IAB_PLUGIN_NOT_AVAILABLE)
			{
				console.text = "Plugin not available";
			}
			else if (code == IAB_PLUGIN_CANNOT_BE_LOADED)
			{
				console.text = "Plugin cannot be loaded";
			}
				else
				{
					console.text = "Unexpected error";
				}
				

			Instantiate(this.getDownloadedObject("bundle.assetbundle"));
	}
	
	void Update()
	{
		switch (isPurchasing)
		{
		case 1:
			if (mIABP != null)
			{
				bool purchasingResult = mIABP.Call<bool>("isPurchasing");

				if (purchasingResult == false)
				{
					isPurchasing = IS_RETURNED;
				}
			}
			break;		
		case 2:
			if (this.isPurchased(this.getPurchaseInformation()) == true)
			{
				this.donwloadObject();
				Instantiate(this.getDownloadedObject("bundle.assetbundle"));
			}
			break;		
		case 3:
			break;		
		case 0:
		default:
			break;
		}
	}

	public int initIAB()
	{
		mIABPC	= new AndroidJavaClass("com.mivirix.iab.IAB");
		
		if (mIABPC == null)
		{
			return IAB_PLUGIN_NOT_AVAILABLE;
		}

		mIABP	= mIABPC.GetStatic<AndroidJavaObject>("current");

		if (mIABP == null)
		{
			return IAB_PLUGIN_CANNOT_BE_LOADED;
		}

		return IAB_PLUGIN_INSTANTIATED;
	}
	
	public void purchaseObjectByID(string objectID)
	{
		mIABP.Call<bool>("purchaseObjectById", objectID);
	}	
	
	public string getPurchaseInformation()
	{
		return mIABP.Call<string>("getPurchaseInformation");
	}
	
	public void donwloadObject()
	{
		WWW www = new WWW("http://downloads.example/Object1.assetbundle");
		StartCoroutine(Download(www));
	}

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
	
	public AssetBundle getDownloadedObject(string file)
	{
		return AssetBundle.CreateFromFile(Application.persistentDataPath + "bundle.assetbundle");
	}
	
	public bool isPurchased(string response)
	{
		this.console.text = response;

		if (response.Equals(RESULT_BILLING_UNAVAILABLE))
		{		
			return false;
		}
		else if (response.Equals(RESULT_DEVELOPER_ERROR))
		{		
			return false;
		}
		else if (response.Equals(RESULT_ERROR))
		{		
			return false;
		}
		else if (response.Equals(RESULT_ITEM_UNAVAILABLE))
		{		
			return false;
		}
		else if (response.Equals(RESULT_SERVICE_UNAVAILABLE))
		{		
			return false;
		}
		else if (response.Equals(RESULT_USER_CANCELED))
		{		
			return false;
		}
		
		return true;
	}

	public	GUIText			console;
	AssetBundle 			bundle;
}
