/*
 * Runs a single in-app purchase through an Android Java plugin and unlocks content when it
 * succeeds. Start loads the plugin and, if that works, requests the item "allcountries" and sets
 * the state to purchasing. Update then polls the shared state each frame. When the plugin stops
 * purchasing, Update checks its result text. Any result other than the six failure codes stores
 * the PlayerPrefs flag "bought" and loads the purchase level.
 */
using UnityEngine;

public partial class IAB_Plugin : MonoBehaviour 
{
	/// <summary>
	/// Current step of the purchase, one of the IS_ values; Update reads it every frame, while
	/// Start, donwloadObject and the Download coroutine set it.
	/// </summary>
	private int isPurchasing;
	private static int IS_IDLE 					= 0;
	private static int IS_PURCHASING 			= 1;
	private static int IS_RETURNED 				= 2;
	private static int IS_DOWNLOADING 			= 3;
	private static string RESULT_USER_CANCELED						= "RESULT_USER_CANCELED";
	private static string RESULT_SERVICE_UNAVAILABLE 				= "RESULT_SERVICE_UNAVAILABLE";
	private static string RESULT_BILLING_UNAVAILABLE				= "RESULT_BILLING_UNAVAILABLE";
	private static string RESULT_ITEM_UNAVAILABLE					= "RESULT_ITEM_UNAVAILABLE";
	private static string RESULT_DEVELOPER_ERROR					= "RESULT_DEVELOPER_ERROR";
	private static string RESULT_ERROR								= "RESULT_ERROR";
	public string GooglePlayKey;
	public string EncryptionKey;
	private AndroidJavaObject mIABP = null;
	private AndroidJavaClass mIABPC = null;
	
	private static int IAB_PLUGIN_NOT_AVAILABLE 		= 0;
	private static int IAB_PLUGIN_INSTANTIATED 			= 1;
	private static int IAB_PLUGIN_GOOGLEKEY_INVALID 	= 2;
	private static int IAB_PLUGIN_CANNOT_BE_LOADED 		= 3;
	private static int IAB_PLUGIN_ERROR_DOWNLOADING 	= 4;
	public GUIText console;
	AssetBundle bundle;
	public bool buyAnd;
	
	bool once=true, once2=true;
	
	
	// Use this for initialization
	public void Start () 
	{
		isPurchasing = IS_IDLE;
		int api_info = initIAB();
		if(api_info == IAB_PLUGIN_INSTANTIATED)
		{
			console.text = "Plugin Instantiated";
			isPurchasing = IS_PURCHASING;
			purchaseObjectByID("allcountries");
		}
		else if(api_info == IAB_PLUGIN_NOT_AVAILABLE)
		{
			console.text = "Plugin not available";
		}
		else if(api_info == IAB_PLUGIN_CANNOT_BE_LOADED)
		{
			console.text = "Plugin cannot be loaded";
		}
		else
		{
			console.text = "Unexpected error";
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	    // The case labels are the literal values of IS_IDLE (0), IS_PURCHASING (1), IS_RETURNED
	    // (2) and IS_DOWNLOADING (3), so renumbering those constants means changing these labels
	    // too.
	    switch (isPurchasing)
		{
            case 1:
                if (mIABP != null && (!mIABP.Call<bool>("isPurchasing")))
                {
                    isPurchasing = IS_RETURNED;
                }
                break;
            case 2:
                // A failure code leaves the state at returned, so the plugin is asked for the
                // result again on every following frame.
                if (isPurchased(getPurchaseInformation()))
                {
                    donwloadObject();
                }
                break;
            case 3:
                break;
            case 0:
	            break;
            default:
                break;

		}
	}
	
	public  int initIAB()
	{
		//set the class object
		mIABPC = new AndroidJavaClass("com.mivirix.iab.IAB");
		
		if (mIABPC == null)
		{
			console.text = "NOT AVAILABLE";
			return IAB_PLUGIN_NOT_AVAILABLE;
		}
		
		console.text = "HERE";
		
		mIABP = mIABPC.GetStatic<AndroidJavaObject>("current");
			
		//verify availability
		if (mIABP == null)
		{
			return IAB_PLUGIN_CANNOT_BE_LOADED;
		}
		return IAB_PLUGIN_INSTANTIATED;
	}
	
	//objectID must be the equivalente as the one in the android code
	public  void purchaseObjectByID(string objectID)
	{
		// Needs initIAB to have set mIABP first, as it is used without a check; the bool result is
		// dropped, and the end of the purchase is learned only by polling in Update.
		mIABP.Call<bool>("purchaseObjectById", objectID);
	}
	
	public string getPurchaseInformation()
	{
		return mIABP.Call<string>("getPurchaseInformation");
	}

	public void donwloadObject()
	{
		isPurchasing = IS_IDLE;
		PlayerPrefs.SetInt("bought",1);
		// once2 limits the level load to the first call on this component.
		if (once2)
		{
			once2=false;
			Application.LoadLevel("levelSelectBUY");
		}
	}
	public AssetBundle getDownloadedObject(string file)
	{
		return AssetBundle.CreateFromFile(Application.persistentDataPath + "bundle.assetbundle");
	}

	/// <summary>
	/// Echoes the response to the console, then compares it exactly, case included, with the six
	/// failure codes; any other response counts as bought.
	/// </summary>
	public bool isPurchased(string response)
	{
		console.text = response;
		if(response.Equals(RESULT_BILLING_UNAVAILABLE))
		{
			return false;
		}
		else if(response.Equals(RESULT_DEVELOPER_ERROR))
		{
			return false;
		}
		else if(response.Equals(RESULT_ITEM_UNAVAILABLE))
		{
			return false;
		}
		else if(response.Equals(RESULT_SERVICE_UNAVAILABLE))
		{
			return false;
		}
		else if(response.Equals(RESULT_USER_CANCELED))
		{
			return false;
		}
		else if(response.Equals(RESULT_ERROR))
		{
			return false;
		}
		else
		{
			return true;
		}
	}
}
