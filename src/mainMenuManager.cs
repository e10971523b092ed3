/*
 * Runs the main menu. On the first qualifying launch it plays a full-screen intro movie and defers
 * menu setup until the app resumes; otherwise it sets up the menu at once. Setup spawns an alien,
 * stretches the background and scales or moves the side panels to fit the screen shape. It then
 * polls the GameCenterSingleton every 3 s until the user is authenticated, so it can report and
 * sync once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mainMenuManager : MonoBehaviour
{
    public BodyLogic bodlog;

    public GameObject alien1;

    buttonScript bbb;

    public AudioClip song;

    GameObject unlockm;
    alienScream screamTrigger;

    float movieStartTime;
    bool didMov;
    GameCenterSingleton gcSingleton;

    void Awake()
    {

        // Runs the movie branch once, because writing 752 to "First Time" below sends later
        // launches to the else branch; a launch where "FTO" is not 1 also goes there.
        if (PlayerPrefs.GetInt("First Time") != 752 && PlayerPrefs.GetInt("FTO") == 1)
        {
            audio.clip = song;
            PlayerPrefs.SetInt("FOT", 0);
            PlayerPrefs.SetInt("RATEME", 0);
            PlayerPrefs.SetInt("ALLOWRATE", 1);
            StartCoroutine(CoroutinePlayMovie());
            PlayerPrefs.SetInt("First Time", 752);
            didMov = true;
            // movieStartTime marks the movie start so the resume handler can time how long the intro
            // lasted.
            movieStartTime = Time.realtimeSinceStartup;
        }
        else
        {
            // Awake runs before Start, so on this path menu setup, including the Sync schedule,
            // happens before initGC; Sync's first call 3 s later comes after initGC has run.
            Start2();
        }
    }

    protected IEnumerator CoroutinePlayMovie()
    {
        // CancelOnInput lets a tap end the movie early, which shortens the time checked against 49
        // s in OnApplicationPause.
        Handheld.PlayFullScreenMovie("Intro_blackTrans_1.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        yield return new WaitForSeconds(2);
    }

    void Start()
    {
        initGC();
    }

    IEnumerator download(string path)
    {
        WWW www = new WWW(path);
        yield return www;
        Debug.Log(www.text);
    }

    bool isTablet()
    {
        // Pixels divided by dpi gives inches: 1280x800 at 213 dpi is about 6.01 by 3.76, a
        // 7.09-inch diagonal, so true. If dpi reads 0 the result is infinity and counts as a
        // tablet.
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        double diagonal = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
        
        if (diagonal >= 6.0)
          return true;
        else
          return false;
    }
    

    void Start2()
    {
        PlayerPrefs.SetInt("stage_sel", 0);

        audio.clip = song;

        bodlog.SwitchWeapon(levelInfo.wepTypes.Normal);

        Instantiate(alien1);

        GameObject bk = GameObject.Find("background");

        screamTrigger = GameObject.Find("Trigger").GetComponent<alienScream>();

        // Scales the background width by the aspect ratio relative to 4:3, leaving its height
        // unchanged: 1024x768 gives 1.0, and 1920x1080 gives 1.778 * 0.75 = 1.33.
        float amount = (float)Screen.width / (float)Screen.height * 768f / 1024f;

        bk.GetComponent<OTSprite>().size = new Vector2(amount * bk.GetComponent<OTSprite>().size.x, bk.GetComponent<OTSprite>().size.y);

        bool isAndroid = false;
        if (Application.platform == RuntimePlatform.Android || false)
        {
            isAndroid = true;
        }
        // This enlarges panels and the play button by 1.5 on wide
        // non-Android screens (height/width under 0.7), or on Android devices under 6 inches.
        if (((float)Screen.height / Screen.width < 0.7f && !isAndroid) || (isAndroid && !isTablet()))
        {
            Debug.Log("AA");
            float panelScale = 1.5f;
            GameObject.Find("right part").transform.localScale = new Vector3(GameObject.Find("right part").transform.localScale.x * panelScale, GameObject.Find("right part").transform.localScale.y * panelScale, GameObject.Find("right part").transform.localScale.z);
            GameObject.Find("left part").transform.localScale = new Vector3(GameObject.Find("left part").transform.localScale.x * panelScale, GameObject.Find("left part").transform.localScale.y * panelScale, GameObject.Find("left part").transform.localScale.z);
            GameObject.Find("play").transform.localScale = new Vector3(GameObject.Find("play").transform.localScale.x * panelScale, GameObject.Find("play").transform.localScale.y * panelScale, GameObject.Find("play").transform.localScale.z);
        }
        // Very wide screens spread the panels outward, to ±421.7 on Android and ±521.7 elsewhere;
        // for example 1136x640 has a ratio of 0.56. Such a non-Android screen is also scaled up by
        // the block above.
        if((float)Screen.height / Screen.width < 0.65f)
        {
            if (isAndroid)
            {
                GameObject.Find("right part").transform.localPosition = new Vector3(421.7f, -354.4386f, -48.61391f);
                GameObject.Find("left part").transform.localPosition = new Vector3(-421.7f, -354.4386f, -48.61391f);
            }
            else
            {
                GameObject.Find("right part").transform.localPosition = new Vector3(521.7f, -354.4386f, -48.61391f);
                GameObject.Find("left part").transform.localPosition = new Vector3(-521.7f, -354.4386f, -48.61391f);
            }
        }

        PlayerPrefs.SetFloat("com.Jalbemex.Achievements.start_game", 100);
        // Sync first runs 3 s after setup and repeats every 3 s until it does its one-time report
        // and cancels itself.
        InvokeRepeating("Sync", 3.0f, 3.0f);
    }

    void checkFA()
    {
    }

    void Sync()
    {
        gcSingleton = GameCenterSingleton.Instance;
        if (gcSingleton.IsUserAuthenticated() == false)
        {
            return;
        }

        // firstSync limits the report and both syncs to one run per instance.
        if (firstSync)
        {
            firstSync = false;
            Debug.Log("WILL SYNC NOW");

            if (!gcSingleton.IsAchievementComplete("com.Jalbemex.Achievements.start_game"))
                gcSingleton.ReportAchievementProgress("com.Jalbemex.Achievements.start_game", 100);

            gcSingleton.SyncScores();
            gcSingleton.SyncAchievements();
            CancelInvoke("Sync");
        }
    }

    bool firstSync = true;

    /// <summary>
    /// Acts only on resume (pauseStatus false) after the movie branch in Awake, and clearing didMov
    /// makes the deferred Start2 run once.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            return;
        }

        if (!didMov)
        {
            return;
        }

        Start2();
        didMov = false;
        gcSingleton = GameCenterSingleton.Instance;
        Debug.Log(Time.realtimeSinceStartup - movieStartTime);
        // Counts the intro as watched only if more than 49 s passed since it started: a resume at
        // 52 s reports the "intro" achievement, a skip at 10 s does not.
        if (Time.realtimeSinceStartup - movieStartTime > 49.0f)
        {
            PlayerPrefs.SetFloat("intro", 100);
            if (gcSingleton.IsUserAuthenticated() && !gcSingleton.IsAchievementComplete("intro"))
            {
                gcSingleton.ReportAchievementProgress("intro", 100);
            }
        }
    }

    void fff()
    {
    }

    /// <summary>
    /// Polls once a second while unauthenticated and stops once 10 s have passed since level load;
    /// it reads gcSingleton, so initGC must set it first.
    /// </summary>
    void checkSYNC()
    {
        PlayerPrefs.SetFloat("com.Jalbemex.Achievements.start_game", 100);
        if (gcSingleton.IsUserAuthenticated())
        {
            Debug.Log("INHD");
            PlayerPrefs.SetInt("FTGC", 0);
        }
        else
        {

            if (Time.timeSinceLevelLoad < 10)
            {
                Invoke("checkSYNC", 1);
            }
        }

    }
    void initGC()
    {
        gcSingleton = GameCenterSingleton.Instance;
        gcSingleton.Initialize();
        PlayerPrefs.SetFloat("com.Jalbemex.Achievements.start_game", 100);
        if (gcSingleton.IsUserAuthenticated())
        {
            Debug.Log("INHD");
            PlayerPrefs.SetInt("FTGC", 0);
        }
        else
        {
            checkSYNC();
        }
    }

    void iiiper()
    {
        screamTrigger.per = true;
    }

    void iii()
    {
        Debug.Log("IN III");
        Instantiate(alien1);
    }

    /// <summary>
    /// Schedules a new alien after 3 s; repeated calls stack independent Invoke pairs.
    /// </summary>
    public void ins()
    {
        Debug.Log("IN INS");

        // iiiper fires 0.5 s before iii spawns the alien. screamTrigger is set in Start2, so Start2 must have
        // run first.
        Invoke("iii", 3);
        Invoke("iiiper", 2.5f);
    }



    // Update is called once per frame
    void Update()
    {


        if (Application.platform == RuntimePlatform.Android)
        {
            // Escape maps to the Android back button, which here quits the app.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
        }

    }

    void stopv()
    {
    }
}
