/*
 * Runs one breakable physics object. It tracks health, which is lowered by collision impulses and
 * by burning, and it steps the sprite through damage frames as health falls. On destruction it
 * plays a material sound, spawns an explosion effect and a score popup, adds score to the manager,
 * and updates stored achievement counters. Start sorts the object by material, sets its score, and
 * schedules the setH, sA5s and wUP timers. Update and FixedUpdate watch for a fall out of the
 * world, a burn request and negative health, and each of these leads into desDIS. For explosive
 * objects, desDIS calls exploPhy, which pushes nearby bodies, clears explosive and calls desDIS
 * again so the removal part runs.
 */
using UnityEngine;
using System.Collections;

public class assetScript : MonoBehaviour {
    public float maxHealth = 200;
        /// <summary>
        /// Each value equals the score it is worth. Start turns it into the matching popup prefab
        /// and scoreValue.
        /// </summary>
        public enum Points {Fifty = 50, Hundred = 100, TwoFifty = 250, FiveHundred = 500, FiveThousand = 5000, TenThousand = 10000};
        public Points points = Points.FiveHundred;
    /// <summary>
    /// Sets how many damage bands maxHealth is split into. At zero, FixedUpdate never changes state
    /// or destroys on negative health, and Update never starts a burn.
    /// </summary>
    public int numStates;
    public bool pauseAtStart = true;
    /// <summary>
    /// Stays true until setH runs 0.5 s after Start. While it is true, Update sleeps the body every
    /// frame unless forceSleep is set.
    /// </summary>
    private bool lessHalf = true;
    /// <summary>
    /// When true, each state step adds one to the sprite frame index. When false, the frame is
    /// taken from frames[curState - 1].
    /// </summary>
    public bool default_frames = true;
    public float sleepTime = 0.5f;
    /// <summary>
    /// Explosion strength and reach used by exploPhy. Start sets aliens to 25000 and 150. In
    /// desDIS, power 200005 skips the popup and the score.
    /// </summary>
    public int power = 20000;
    public int radius = 500;
    public float curHealth;
    private bool onceonly = true; //makes sure things can't be called more than once
    /// <summary>
    /// Cleared when a shriek plays and set again by ONS two seconds later.
    /// </summary>
    private bool shriekReady = true;
    private bool frozen = false; //an alien counts once towards 25_freeze
    private bool removed = false; //desDIS's sound, explosion, popup and score run once; Destroy waits for the frame's end
    public int curState = 0;

    public AudioClip hitSound;
    public AudioClip exploSound;
    /// <summary>
    /// Resource name of the destruction sound, used only when no material flag is set and the
    /// object did not start explosive.
    /// </summary>
    public string exploS2 = "";
    public bool explosive = false;
    private int scoreValue = 0;
    public float volScale = 1;

    public GameObject poi50;
    public GameObject poi100;
    public GameObject poi250;
    public GameObject poi500;
    public GameObject poi5000;
    public GameObject poi10000;
    /// <summary>
    /// Popup prefab that desDIS instantiates at the sprite's position.
    /// </summary>
    public GameObject myPoint;
    /// <summary>
    /// When false, Awake sleeps the body, Start forces an immediate sA5s, and Update keeps the body
    /// asleep for the first half second.
    /// </summary>
    public bool forceSleep = false;
    /// <summary>
    /// Update reads this once: it spawns fire, counts the burn, clears the flag and starts burnN.
    /// </summary>
    public bool sBurn = false;
    /// <summary>
    /// localPosition saved at the previous wUP tick. Both movement tests in wUP compare against it.
    /// </summary>
    public Vector3 prevPos;
    public float prevRot;

    Manager_CS gameManager;

    /// <summary>
    /// Frame indices for states 1 to numStates - 1 when default_frames is false, so it needs at
    /// least numStates - 1 entries.
    /// </summary>
    public int[] frames;
    bool isauth = false;
    bool wasPutToSleep = false;
    /// <summary>
    /// Drag values captured in Start. wUP raises drag above them, and wUP and sA5s put them back.
    /// </summary>
    private float originalDrag;
    private float originalAngularDrag;
    private GameCenterSingleton gcSingleton;

    /// <summary>
    /// Stops Start from turning an alien into an explosive.
    /// </summary>
    public bool noexpF = false;
    public bool didBurn = false;
    /// <summary>
    /// Whether the object was explosive after Start. exploPhy clears explosive, so desDIS reads
    /// this field to pick sounds and to decide on a zoom out.
    /// </summary>
    bool wasexp = false;

    public bool isWood = false;
    public bool isRock = false;
    public bool isGlass = false;
    public bool isTomato = false;
    public bool isMetal = false;


    /// <summary>
    /// Sleeps the rigidbody before the first frame unless forceSleep is set, so the piece does not
    /// settle under gravity straight away.
    /// </summary>
    void Awake () {
        if (!forceSleep && GetComponent<Transform>().rigidbody) {
            GetComponent<Transform>().rigidbody.Sleep();
        }
    }


    public Transform explosionPrefab;

    private bool isAlien = false;

    // Use this for initialization
    void Start () {
        // An object counts as an alien when it carries an alienSc component.
        if (GetComponent<Transform>().gameObject.GetComponent<alienSc>()) {
            isAlien = true;
        } else {
            isAlien = false;
        }

        // Authentication is checked once here. Every later achievement report relies on this
        // cached flag.
        gcSingleton = GameCenterSingleton.Instance;
        isauth = gcSingleton.IsUserAuthenticated();
        wasexp = explosive;

        if (GetComponent<Transform>().rigidbody) {
            // A sleep velocity of zero keeps the engine from putting the body to sleep on its own,
            // so wUP and the explicit Sleep calls decide when it sleeps.
            GetComponent<Transform>().rigidbody.sleepVelocity = 0.0F;
            // A kinematic or gravity-free body loses its hinge, its rigidbody and this script,
            // unless its hinge has a running motor. Destroy waits until the end of the frame, so
            // the rest of Start still runs for this object.
            if (GetComponent<Transform>().rigidbody.isKinematic || !GetComponent<Transform>().rigidbody.useGravity) {
                if (GetComponent<Transform>().GetComponent<HingeJoint>() && GetComponent<Transform>().GetComponent<HingeJoint>().useMotor) {

                }
                else {
                    if (GetComponent<Transform>().GetComponent<HingeJoint>()) {
                        Destroy(GetComponent<Transform>().GetComponent<HingeJoint>());
                    }
                    Destroy(GetComponent<Transform>().GetComponent<Rigidbody>());
                    Destroy(GetComponent<Transform>().GetComponent<assetScript>());
                }
            }
        }

        // Ends the per-frame sleep in Update after half a second.
        Invoke("setH", 0.5f);
        
        // Without forceSleep, sA5s is scheduled with no delay, whatever the inspector values of
        // pauseAtStart and sleepTime.
        if (!forceSleep) {
            pauseAtStart = true;
            sleepTime = 0;
        }

        if (GetComponent<Transform>().rigidbody) {
            originalDrag = GetComponent<Transform>().rigidbody.drag;
            originalAngularDrag = GetComponent<Transform>().rigidbody.angularDrag;
        }

        // Wood moves itself and its direct children to layer 12. It is always worth 100 points,
        // whatever value was set in the inspector.
        if (isWood) {
            int layernum = 12;
            gameObject.layer = layernum;

            for(int t = 0; t < transform.childCount; t++) { 
                GetComponent<Transform>().GetChild(t).gameObject.layer = layernum;
            }

            points = Points.Hundred;
        }

        // Any object whose name begins with "mosaic" is treated as rock.
        if (name.StartsWith("mosaic")) {
            isRock = true;
        }

        // A default of 5000 is lowered for some materials: rock drops to 250, glass to 100 and
        // metal to 500. For example, a glass pane left at FiveThousand scores 100.
        if (isRock && points == Points.FiveThousand) {
            points = Points.TwoFifty;
        }

        if (isGlass && points == Points.FiveThousand) {
            points = Points.Hundred;
        }

        if (isMetal && points == Points.FiveThousand) {
            points = Points.FiveHundred;
        }


        curHealth = maxHealth;


        // In this level, every object starts with 1 health and in state 3.
        if (Application.loadedLevelName == "NELevel_11_12") {
            curHealth = 1;
            curState = 3;
        }

        // Objects without a hinge get a wUP check each second, starting one second after Start.
        if (!GetComponent<HingeJoint>()) {
            InvokeRepeating("wUP", 1, 1);
        }

        // The integer overload of Random.Range excludes its upper bound, so the priority falls
        // between 100 and 199.
        GetComponent<AudioSource>().priority = Random.Range(100, 200);

        // scoreValue is the score added on destruction, and myPoint is the popup shown for it.
        if (points == Points.Fifty) {
            myPoint = poi50;
            scoreValue = 50;
        } else if (points == Points.Hundred) {
            myPoint = poi100;
            scoreValue = 100;
        } else if (points == Points.TwoFifty) {
            myPoint = poi250;
            scoreValue = 250;
        } else if (points == Points.FiveHundred) {
            myPoint = poi500;
            scoreValue = 500;
        } else if (points == Points.TenThousand) {
            myPoint = poi10000;
            scoreValue = 10000;
        } else if (points == Points.FiveThousand) {
            myPoint = poi5000;
            scoreValue = 5000;
        }

        

        // The scene must contain an object named "Manager". Later calls use gameManager without a
        // null check.
        gameManager = GameObject.Find("Manager").GetComponent<Manager_CS>();

        if (pauseAtStart) {
            Invoke("sA5s", sleepTime);
        }

        // This runs after the points setup, so an alien keeps its score and only its explosion
        // settings change. wasexp is refreshed here so that desDIS treats the alien as explosive.
        if (GetComponent<Transform>().gameObject.GetComponent<alienSc>() && !noexpF) {
            explosive = true;
            wasexp = explosive;
            power = 25000;
            radius = 150;
        }

    }

    /// <summary>
    /// Puts the body to sleep and returns drag to its starting values, undoing any increase wUP
    /// made.
    /// </summary>
    void sA5s() {
        if (GetComponent<Transform>().rigidbody) {
            GetComponent<Transform>().rigidbody.Sleep();

            GetComponent<Transform>().rigidbody.drag = originalDrag;
            GetComponent<Transform>().rigidbody.angularDrag = originalAngularDrag;
        }
    }

    void wUP() {
        // This runs each second. If the body is awake but moved less than 5 units, drag grows by
        // 0.02. With originalDrag 0, the second tick reaches 0.04, which is over 0.03, so the body
        // is put to sleep. After about 31 ticks (0.62) it gets a small push.
        if (Vector3.Distance(GetComponent<Transform>().localPosition, prevPos) < 5 && GetComponent<Transform>().rigidbody && !GetComponent<Transform>().rigidbody.IsSleeping()) {
            GetComponent<Transform>().rigidbody.drag += 0.02f;
            GetComponent<Transform>().rigidbody.angularDrag += 0.02f;

            if (GetComponent<Transform>().rigidbody.drag - originalDrag > 0.03f) {
                GetComponent<Transform>().rigidbody.Sleep();

                wasPutToSleep = true;
            }

            if (GetComponent<Transform>().rigidbody.drag - originalDrag > 0.6f) {
                GetComponent<Transform>().rigidbody.AddForce(10, 10, 10);
            }
        } else {
            wasPutToSleep = false;
        }

        if (GetComponent<Transform>().rigidbody) {
            // Outside throw mode, this undoes the same tick's increase. Drag then never passes
            // 0.02 above its start, so the sleep at 0.03 is reached only in throw mode. A move of
            // more than 50 units since the last tick also resets drag.
            if (!gameManager.inThrowMode || Vector3.Distance(GetComponent<Transform>().localPosition, prevPos) > 50) {
                if (GetComponent<Transform>().rigidbody.drag != originalDrag) {
                    GetComponent<Transform>().rigidbody.drag = originalDrag;
                    GetComponent<Transform>().rigidbody.angularDrag = originalAngularDrag;
                }
            }
        }

        // These snapshots are the baseline for the next tick's movement test.
        prevPos = GetComponent<Transform>().localPosition;
        prevRot = GetComponent<Transform>().rotation.z;
    }

    

    void setH() {
        lessHalf = false;
    }

	// Update is called once per frame
	void Update () {
        // Runs only until setH clears lessHalf, so the scene stays still during its first half
        // second.
        if (!forceSleep && lessHalf && GetComponent<Transform>().rigidbody) {
            GetComponent<Transform>().rigidbody.Sleep();
        }

        // An object that falls below y = -2000 is destroyed through the normal path, so it still
        // scores. Before the 3 s mark, desDIS ignores the call and this check repeats every frame.
        if (GetComponent<Transform>().position.y < -2000) {
            desDIS();
        }

        if (sBurn && numStates > 0) {
            // The fire is placed 25 units lower on z and parented to this object, so it moves with
            // it.
            GameObject burn = Instantiate(Resources.Load("smallFire"), new Vector3(transform.position.x, transform.position.y, transform.position.z - 25), transform.rotation) as GameObject;
            burn.transform.parent = GetComponent<Transform>();

            GetComponent<AudioSource>().clip = Resources.Load("Campfire1") as AudioClip;
            GetComponent<AudioSource>().Play();

            PlayerPrefs.SetFloat("1_fire", 100);
            if (isauth && !gcSingleton.IsAchievementComplete("1_fire")) {
                gcSingleton.ReportAchievementProgress("1_fire", 100);
            }

            // The running burn count is stored as a percentage, count / 10, so 1000 burns gives
            // 100 and 250 burns gives 25. Progress is sent to the service only at the first burn
            // and the thousandth. Other counts are stored locally only.
            PlayerPrefs.SetInt("nBurn", PlayerPrefs.GetInt("nBurn", 0) + 1);
            int count = PlayerPrefs.GetInt("nBurn", 0);

            string id_f = "1000_burn";

            if (count == 1000) {
                PlayerPrefs.SetFloat(id_f, 100);
                if (isauth && !gcSingleton.IsAchievementComplete(id_f)) {
                    gcSingleton.ReportAchievementProgress(id_f, 100);
                }
            } else if (count == 1) {
                PlayerPrefs.SetFloat(id_f, count / 10f);
                if (isauth) {
                    gcSingleton.ReportAchievementProgress(id_f, count / 10f);
                }
            } else {
                PlayerPrefs.SetFloat(id_f, count / 10f);
            }


            sBurn = false;

            // Starts the 25-point-per-quarter-second health drain.
            burnN();
        }
	}

    /// <summary>
    /// Lowers health by 25 every 0.25 s until it reaches zero or below.
    /// </summary>
    IEnumerator burnN2() {
        while (curHealth > 0) {
            yield return new WaitForSeconds(0.25f);
            curHealth -= 25;
        }
    }

    /// <summary>
    /// Calls itself again every 0.25 s with no stop condition, so the drain lasts until the object
    /// is destroyed. For example, 200 health first goes below zero on the ninth call, 2 s after the
    /// first. FixedUpdate then destroys the object, since burning requires numStates &gt; 0.
    /// </summary>
    void burnN() {
        didBurn = true;
        curHealth -= 25;

        Invoke("burnN", 0.25f);

        // An explosive wood piece whose health falls below zero while burning unlocks light_fuse.
        // The check repeats on each tick, and IsAchievementComplete stops repeat reports.
        if (curHealth < 0 && explosive && isWood) {
            string id = "light_fuse";
            PlayerPrefs.SetFloat(id, 100);
            if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                gcSingleton.ReportAchievementProgress(id, 100);
            }
        }
    }

    /// <summary>
    /// Wakes every other rigidbody within radius, then schedules itself again after 0.05 s, so it
    /// keeps repeating until the object is gone.
    /// </summary>
    void exploPhy2() {
        Vector3 explosionPos = transform.position;

        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders) {
            if (hit.rigidbody && hit.gameObject != gameObject) {
                hit.rigidbody.WakeUp();
            }
        }

        Invoke("exploPhy2", 0.05f);
    }

    /// <summary>
    /// Pushes every other rigidbody within radius away from this object with strength power. It
    /// removes objects tagged bullet or flake, then clears explosive and calls desDIS, so that
    /// second call takes the removal branch.
    /// </summary>
    void exploPhy() {
        Vector3 explosionPos = transform.position;

        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders) {
            if (hit.rigidbody && hit.gameObject != gameObject) {
                hit.rigidbody.WakeUp();

                // a only takes the value 1, so the force is added exactly once per body.
                for(int a = 1; a < 2; a++) {
                    hit.rigidbody.AddExplosionForce(power, explosionPos, radius);
                }

                if (hit.gameObject.tag == "bullet" || hit.gameObject.tag == "flake") {
                    Destroy(hit.gameObject);
                }

                hit.rigidbody.WakeUp();
            }
        }

        explosive = false;
        desDIS();
    }

    /// <summary>
    /// Works like exploPhy but removes only bullets and does not call desDIS, so the object stays
    /// in the scene with explosive cleared.
    /// </summary>
    void exploPhy3() {
        Debug.Log("Exploding");
        Vector3 explosionPos = transform.position;

        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders) {
            if (hit.rigidbody && hit.gameObject != gameObject) {
                hit.rigidbody.WakeUp();

                for (int a = 1; a < 2; a++) {
                    hit.rigidbody.AddExplosionForce(power, explosionPos, radius);
                }

                if (hit.gameObject.tag == "bullet") {
                    Destroy(hit.gameObject);
                }
            }
        }

        explosive = false;
    }


    /// <summary>
    /// The single destruction path. Its first effective call updates statistics and achievements
    /// once. It then either explodes, which leads back here, or plays effects, adds score and
    /// destroys the object.
    /// </summary>
    public void desDIS() {

        // Calls during the first 3 s of a level do nothing, and onceonly is left untouched, so a
        // later call still does the full work.
        if (Time.timeSinceLevelLoad < 3) return;

        if (onceonly) {
            onceonly = false;

            if (isTomato) {
                // Fruit progress is stored as count / 5, so 500 fruits gives 100 and 100 fruits
                // gives 20. It is sent to the service only at counts 1 and 500.
                PlayerPrefs.SetInt("nFruit", PlayerPrefs.GetInt("nFruit", 0) + 1);
                int count = PlayerPrefs.GetInt("nFruit", 0);

                string id_f = "500_fruit";

                if (count == 500) {
                    PlayerPrefs.SetFloat(id_f, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id_f)) {
                        gcSingleton.ReportAchievementProgress(id_f, 100);
                    }
                } else if (count == 1) {
                    PlayerPrefs.SetFloat(id_f, count / 5f);
                    if (isauth && !gcSingleton.IsAchievementComplete(id_f)) {
                        gcSingleton.ReportAchievementProgress(id_f, count / 5f);
                    }
                } else {
                    PlayerPrefs.SetFloat(id_f, count / 5f);
                }

            }

            // Wood uses the same scheme as fruit, with its own counter and achievement.
            if (isWood) {
                PlayerPrefs.SetInt("nWood", PlayerPrefs.GetInt("nWood", 0) + 1);
                int count = PlayerPrefs.GetInt("nWood", 0);

                string id_f = "500_wood";

                if (count == 500) {
                    PlayerPrefs.SetFloat(id_f, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id_f)) {
                        gcSingleton.ReportAchievementProgress(id_f, 100);
                    }
                } else if (count == 1) {
                    PlayerPrefs.SetFloat(id_f, count / 5f);
                    if (isauth) {
                        gcSingleton.ReportAchievementProgress(id_f, count / 5f);
                    }
                } else {
                    PlayerPrefs.SetFloat(id_f, count / 5f);
                }

            }

            // Stone uses the same scheme as fruit and wood.
            if (isRock) {
                PlayerPrefs.SetInt("nStone", PlayerPrefs.GetInt("nStone", 0) + 1);
                int count = PlayerPrefs.GetInt("nStone", 0);

                string id_f = "500_stone";

                if (count == 500) {
                    PlayerPrefs.SetFloat(id_f, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id_f)) {
                        gcSingleton.ReportAchievementProgress(id_f, 100);
                    }
                } else if (count == 1) {
                    PlayerPrefs.SetFloat(id_f, count / 5f);
                    if (isauth) {
                        gcSingleton.ReportAchievementProgress(id_f, count / 5f);
                    }
                } else {
                    PlayerPrefs.SetFloat(id_f, count / 5f);
                }

            }

            // explosive is still its starting value here, because exploPhy clears it only after
            // this block. The count itself is the percentage, so 100 pieces gives 100.
            if (explosive && isWood) {
                PlayerPrefs.SetInt("nTNT", PlayerPrefs.GetInt("nTNT", 0) + 1);
                int count = PlayerPrefs.GetInt("nTNT", 0);

                string id_f = "100_TNT";

                if (count == 100) {
                    PlayerPrefs.SetFloat(id_f, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id_f)) {
                        gcSingleton.ReportAchievementProgress(id_f, 100);
                    }
                }
                else if (count == 1) {
                    PlayerPrefs.SetFloat(id_f, count);
                    if (isauth) {
                        gcSingleton.ReportAchievementProgress(id_f, count);
                    }
                }
                else {
                    PlayerPrefs.SetFloat(id_f, count);
                }
            }


            // Any object whose name begins with "argeeleh" unlocks argheela on its first
            // destruction.
            if (name.StartsWith("argeeleh")) {
                string id = "argheela";
                PlayerPrefs.SetFloat(id, 100);
                if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                    gcSingleton.ReportAchievementProgress(id, 100);
                }
            }

            // The fish percentage is count × 2, so 50 fish gives 100.
            if (name.StartsWith("fish")) {
                PlayerPrefs.SetInt("nFish", PlayerPrefs.GetInt("nFish", 0) + 1);
                int count = PlayerPrefs.GetInt("nFish", 0);

                string id_f = "50_fish";

                if (count == 50) {
                    PlayerPrefs.SetFloat(id_f, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id_f)) {
                        gcSingleton.ReportAchievementProgress(id_f, 100);
                    }
                } else if (count == 1) {
                    PlayerPrefs.SetFloat(id_f, count * 2);
                    if (isauth) {
                        gcSingleton.ReportAchievementProgress(id_f, count * 2);
                    }
                } else {
                    PlayerPrefs.SetFloat(id_f, count * 2);
                }

            }

            // Explosive metal is counted the same way as explosive wood, with its own counter.
            if (explosive && isMetal) {
                PlayerPrefs.SetInt("nGas", PlayerPrefs.GetInt("nGas", 0) + 1);
                int count = PlayerPrefs.GetInt("nGas", 0);

                string id_f = "100_gas";

                if (count == 100) {
                    PlayerPrefs.SetFloat(id_f, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id_f)) {
                        gcSingleton.ReportAchievementProgress(id_f, 100);
                    }
                }
                else if (count == 1) {
                    PlayerPrefs.SetFloat(id_f, count);
                    if (isauth) {
                        gcSingleton.ReportAchievementProgress(id_f, count);
                    }
                }
                else {
                    PlayerPrefs.SetFloat(id_f, count);
                }
            }



            // Every alien kill unlocks 1_alien and adds to nKills. That count drives four progress
            // values: SOTC at count / 0.16, where 8 kills gives 50 and 16 gives 100; 10_alien at
            // 10 × count; 100_alien at count; and 1000_alien at 0.1 × count. Progress is reported
            // at the first kill and when each target count is reached.
            if (isAlien) {
                PlayerPrefs.SetInt("nKills", PlayerPrefs.GetInt("nKills", 0) + 1);
                int count = PlayerPrefs.GetInt("nKills", 0);


                string id = "1_alien";
                PlayerPrefs.SetFloat(id, 100);
                if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                    gcSingleton.ReportAchievementProgress(id, 100);
                }


                if (name.StartsWith("alien female")) {
                    id = "alien_female";
                    PlayerPrefs.SetFloat(id, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                        gcSingleton.ReportAchievementProgress(id, 100);
                    }
                }

                if (name.StartsWith("alien General")) {
                    id = "alien_general";
                    PlayerPrefs.SetFloat(id, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                        gcSingleton.ReportAchievementProgress(id, 100);

                    }
                }





                // SOTC is reported only on reaching 16. At the first kill it is stored but not
                // sent.
                if (count == 16) {
                    id = "SOTC";
                    PlayerPrefs.SetFloat(id, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                        gcSingleton.ReportAchievementProgress(id, 100);
                    }
                } else if (count == 1) {
                    id = "SOTC";
                    PlayerPrefs.SetFloat(id, count / 0.16f);

                    id = "10_alien";
                    PlayerPrefs.SetFloat(id, 10 * count);
                    if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                        gcSingleton.ReportAchievementProgress(id, 10 * count);
                    }

                    id = "100_alien";
                    PlayerPrefs.SetFloat(id, count);
                    if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                        gcSingleton.ReportAchievementProgress(id, count);
                    }

                    id = "1000_alien";
                    PlayerPrefs.SetFloat(id, 0.1f * count);
                    if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                        gcSingleton.ReportAchievementProgress(id, 0.1f * count);
                    }
                } else {
                    id = "SOTC";
                    PlayerPrefs.SetFloat(id, count / 0.16f);
                }



                if (count == 10) {
                    id = "10_alien";
                    PlayerPrefs.SetFloat(id, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                        gcSingleton.ReportAchievementProgress(id, 100);
                    }
                } else {
                    id = "10_alien";
                    PlayerPrefs.SetFloat(id, 10 * count);
                }

                if (count == 100) {
                    id = "100_alien";
                    PlayerPrefs.SetFloat(id, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                        gcSingleton.ReportAchievementProgress(id, 100);
                    }
                } else {
                    id = "100_alien";
                    PlayerPrefs.SetFloat(id, count);
                }

                if (count == 1000) {
                    id = "1000_alien";
                    PlayerPrefs.SetFloat(id, 100);
                    if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                        gcSingleton.ReportAchievementProgress(id, 100);
                    }
                } else {
                    id = "1000_alien";
                    PlayerPrefs.SetFloat(id, 0.1f * count);
                }
            }


        }

        // On an explosive object, exploPhy clears explosive and calls back into desDIS, so the
        // second call reaches the branch below.
        if (explosive) {
            exploPhy();
        } else if (!removed) {
            removed = true;
            
            // Sounds play only while mSFX is 0, which is also its default when unset. Objects that
            // did not start explosive use the first matching material in this order: wood, rock,
            // metal, glass, tomato, then exploS2.
            if (PlayerPrefs.GetInt("mSFX", 0) == 0 && !wasexp) {
            if (isWood) {
                // The integer Random.Range excludes its upper bound, so this picks exploWood1 to
                // exploWood8.
                string soundName = "exploWood" + Random.Range(1, 9);
                OTSound sound = new OTSound(soundName);
                sound.Idle();
                sound.Volume(Random.Range(0.05f, 0.25f));
                sound.Volume(Random.Range(0.25f, 0.75f));
                sound.Pitch(Random.Range(0.8f, 1.2f));
                sound.PlayClone();

                }
                else if (isRock) {
                    // Picks exploRock1 to exploRock3.
                    string soundName = "exploRock" + Random.Range(1, 4);
                    OTSound sound = new OTSound(soundName);
                    sound.Idle();
                    sound.Volume(Random.Range(0.05f, 0.5f));
                    sound.Volume(Random.Range(0.25f, 0.75f));
                    sound.Pitch(Random.Range(0.8f, 1.2f));
                    sound.PlayClone();

                } else if (isMetal) {
                    string soundName = "explosion1";
                    OTSound sound = new OTSound(soundName);
                    sound.Idle();
                    sound.Volume(Random.Range(0.05f, 0.25f));
                    sound.Volume(Random.Range(0.25f, 0.75f));
                    sound.Pitch(Random.Range(0.8f, 1.2f));
                    sound.PlayClone();

                }else if (isGlass) {
                    // Picks exploGlass1 to exploGlass4.
                    string soundName = "exploGlass" + Random.Range(1, 5);
                    OTSound sound = new OTSound(soundName);
                    sound.Idle();
                    sound.Volume(Random.Range(0.05f, 0.25f));
                    sound.Volume(Random.Range(0.25f, 0.75f));
                    sound.Pitch(Random.Range(0.8f, 1.2f));
                    sound.PlayClone();

                } else if (isTomato) {
                    // Picks tomato1 to tomato3.
                    string soundName = "tomato" + Random.Range(1, 4);
                    OTSound sound = new OTSound(soundName);
                    sound.Idle();
                    sound.Volume(Random.Range(0.05f, 0.25f));
                    sound.Volume(Random.Range(0.25f, 0.75f));
                    sound.Pitch(Random.Range(0.8f, 1.2f));
                    sound.PlayClone();
                }
            else if (exploS2.Length > 0) {
                OTSound sound = new OTSound(exploS2);
                sound.Idle();
                sound.Volume(Random.Range(0.9f, 1f));
                sound.Pitch(Random.Range(0.95f, 1.05f));
                sound.PlayClone();
            }
        } else if (PlayerPrefs.GetInt("mSFX", 0) == 0) {
            // Objects that started explosive play the exploGlass sound, except aliens, which spawn
            // the explo2 prefab instead.
            if (!GetComponent<alienSc>()) {
                OTSound sound = new OTSound("exploGlass");
                sound.Idle();
                sound.Volume(Random.Range(0.9f, 1f));
                sound.Pitch(Random.Range(0.95f, 1.05f));
                sound.PlayClone();
            } else {
                Instantiate(Resources.Load("explo2"));
            }
            }

            if (wasexp || GetComponent<alienSc>()) {
                var distFromView = Mathf.Abs(OT.view.position.x - transform.position.x);

                // If the object is off screen during throw mode, the manager zooms out.
                if (!GetComponent<Renderer>().isVisible && gameManager.inThrowMode) {
                    gameManager.zoomOut();
                }
            }

            // The effect is placed at z = -500 and tipped -90 degrees on x.
            Transform explosion = Instantiate(explosionPrefab, new Vector3(transform.position.x, transform.position.y, -500), Quaternion.identity) as Transform;

            explosion.localRotation = Quaternion.Euler(-90, 0, 0);

        // An object with maxHealth exactly 505 gets particles with a start size of 600.
        if (maxHealth == 505) {
                Debug.Log("BIGBIG");
            explosion.GetComponent<ParticleSystem>().startSize = 600;
        }
            if (power != 200005) {
                GameObject kill = Instantiate(myPoint) as GameObject;
                // The popup is placed at this object's sprite position before the score is added.
                kill.GetComponent<OTAnimatingSprite>().position = GetComponent<OTSprite>().position;
                gameManager.addPoints(scoreValue);
            }

            // The object is destroyed at the end of the frame, so code later in the same frame can
            // still reach it.
            Destroy(gameObject);
        }
    }

    void ONS() {
        shriekReady = true;
    }

    void FixedUpdate() {
        // Once the manager reports the end of the level, every moving body is put to sleep on each
        // physics step.
        if (GetComponent<Transform>().rigidbody && gameManager.isEnd && !GetComponent<Transform>().rigidbody.IsSleeping()) {
            GetComponent<Transform>().rigidbody.Sleep();
        }



        if (isAlien) {
            // The alien must fall faster than 300 and have its rotation between 80 and 280
            // degrees. A rotation of 200 gives |20| < 100. C# % keeps the sign, so negative angles
            // never match. shriekReady blocks a repeat for 2 s.
            if (GetComponent<Transform>().rigidbody.velocity.y < -300 && Mathf.Abs((int)(GetComponent<OTSprite>().rotation) % 360 - 180) < 100 && shriekReady) {
                Instantiate(Resources.Load("Shriek"));
                Debug.Log(Mathf.Abs((int)(GetComponent<OTSprite>().rotation) % 360 - 180));
                shriekReady = false;
                Invoke("ONS", 2);
            }
        }


        // Health bands example: with maxHealth 200 and numStates 4, the thresholds are 150, 100
        // and 50 for n = 0, 1 and 2. curState rises inside the loop and n climbs in order, so a
        // drop from 200 to 40 moves through states 1, 2 and 3 in a single step.
        for(int n = 0; n < numStates - 1; n++) {
            if (curState == n && curHealth < maxHealth * (numStates - n - 1) / numStates) {
                curState++;

                if (default_frames) {
                    GetComponent<OTSprite>().frameIndex++;
                } else {
                    // curState can only reach numStates - 1 inside this loop, so frames is read at
                    // indices 0 to numStates - 2.
                    if (curState < numStates) {
                        GetComponent<OTSprite>().frameIndex = frames[curState - 1];
                    }
                }
            }
        }

        // Negative health is checked on every physics step until the object is gone. At the end of
        // the level it is destroyed without sound, popup or score.
        if (curHealth < 0 && numStates > 0) {
            if (gameManager.isEnd) {
                Destroy(gameObject);
            } else {
                desDIS();
            }
        }
    }

    void OnCollisionExit(Collision collision) {
        
    }

    void OnCollisionStay(Collision collision) {
    }

    /// <summary>
    /// Damage is the impact magnitude divided by 7 against an object named Ground, by 4 against the
    /// weapon tag, and by 10 otherwise. An impulse of 700 therefore costs 100, 175 or 70 health.
    /// </summary>
    void OnCollisionEnter(Collision collision) {

        float damageScale = 1;

        if (collision.collider.transform.name == "Ground") {
            curHealth -= damageScale * collision.impactForceSum.magnitude / 7f ;
        } else if (collision.collider.tag == "weapon") {
            curHealth -= damageScale * collision.impactForceSum.magnitude / 4f;
        } else {
            curHealth -= damageScale * collision.impactForceSum.magnitude / 10f;
        }



        // This counts on the first flake collision while health is below zero, once per alien.
        if (isAlien && curHealth < 0 && collision.collider.tag == "flake" && !frozen) {
            frozen = true;
            PlayerPrefs.SetInt("nFreeze", PlayerPrefs.GetInt("nFreeze", 0) + 1);
            int count = PlayerPrefs.GetInt("nFreeze", 0);

            string id_f = "25_freeze";

            if (count == 25) {
                PlayerPrefs.SetFloat(id_f, 100);
                if (isauth && !gcSingleton.IsAchievementComplete(id_f)) {
                    gcSingleton.ReportAchievementProgress(id_f, 100);
                }
            }
            else if (count == 1) {
                PlayerPrefs.SetFloat(id_f, count * 4);
                if (isauth && !gcSingleton.IsAchievementComplete(id_f)) {
                    gcSingleton.ReportAchievementProgress(id_f, count * 4);
                }
            }
            else {
                PlayerPrefs.SetFloat(id_f, count * 4);

            }

        }


        // An alien already below zero health that is hit by a tomato unlocks veggie.
        if (isAlien && curHealth < 0 && collision.collider.GetComponent<assetScript>() && collision.collider.GetComponent<assetScript>().isTomato) {
            string id = "veggie";
            PlayerPrefs.SetFloat(id, 100);
            if (isauth && !gcSingleton.IsAchievementComplete(id)) {
                gcSingleton.ReportAchievementProgress(id, 100);
            }
        }



        // Hits above magnitude 50 make a sound. With the /1000 scale, a magnitude of 500 gives
        // volume 0.5. Tomatoes make no hit sound.
        if (collision.impactForceSum.magnitude > 50 && PlayerPrefs.GetInt("mSFX", 0) == 0) {
            if (isWood) {
                // Picks hitWood1 to hitWood13, since the upper bound is excluded.
                string soundName = "hitWood" + Random.Range(1, 14);
                OTSound sound = new OTSound(soundName);
                sound.Idle();
                sound.Volume(collision.impactForceSum.magnitude / 3000f);
                sound.Volume(collision.impactForceSum.magnitude / 1000f);
                sound.Pitch(Random.Range(0.8f, 1.2f));
                sound.PlayClone();
            } else if (isRock) {
                string soundName = "hitRock" + Random.Range(1, 5);
                OTSound sound = new OTSound(soundName);
                sound.Idle();
                sound.Volume(collision.impactForceSum.magnitude / 3000f);
                sound.Volume(collision.impactForceSum.magnitude / 1000f);
                sound.Pitch(Random.Range(0.8f, 1.2f));
                sound.PlayClone();

            } else if (isMetal) {
                string soundName = "hitMetal" + Random.Range(1, 5);
                OTSound sound = new OTSound(soundName);
                sound.Idle();
                sound.Volume(collision.impactForceSum.magnitude / 1000f);
                sound.Pitch(Random.Range(0.8f, 1.2f));
                sound.PlayClone();

            } else if (isTomato) {

            } else if (isGlass) {
                string soundName = "hitGlass" + Random.Range(1, 4);
                OTSound sound = new OTSound(soundName);
                sound.Idle();
                sound.Volume(collision.impactForceSum.magnitude / 3000f);
                sound.Volume(collision.impactForceSum.magnitude / 1000f);
                sound.Pitch(Random.Range(0.8f, 1.2f));
                sound.PlayClone();
            }
        }

    }
}
