/*
 * Runs one bus-route level: Start places the player's bus at this object's pose, wires the camera
 * and car controller, scales lives, arms a timeout and prepares the stops, activating the first
 * one a second later. Stops report arrival through NextStop, which walks busStops in order, or on
 * a free map picks a random next stop and refills time and gold. Passing the last stop calls Win.
 * Collisions arrive through collide and lower life until Lose, and TimeOut calls Lose once
 * endingTime passes. Update points the guide arrow at busStops[busStopIndex].
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Assets.Ralleria;

//Çalışma mantığı :
//Başlangıç noktasına spawn olan otobüs önündeki 
//Çarptı ise collide() ile can düşürür..
//Zaman bittiyse Lose() metoduna çağrılıyor.
//kazandıysa Win() metotuna.
public class StartPointScript : MonoBehaviour
{
    /// <summary>
    /// Set to this instance in Start, so it refers to the most recently started start point.
    /// </summary>
    public static StartPointScript activeScript;

    public float time;  // limit süre
    public int gain;    // ödül


    /// <summary>
    /// On a free map, holds the per-stop reward; gain is zeroed in Start and grows by this amount
    /// at each reached stop.
    /// </summary>
    private int firstGain;
    public bool isFreeMap;
    /// <summary>
    /// Seconds added to the remaining time at each reached stop on a free map.
    /// </summary>
    public int timeGain;

    public int life; // can sistemi
    /// <summary>
    /// Life after LifeRate scaling; ResetGame restores life to it and UpdateLifes uses it as the
    /// total.
    /// </summary>
    private int lifemax;

    public Text lifetext;
    AudioSource loseSes;
    public bool SpawnBus = true;
    public GameObject camera;
    public GameObject canvas;

    public bool lifesystem = true;

    public GameObject[] busStops;
    /// <summary>
    /// Index of the stop currently expected; NextStop ignores any stop whose id differs.
    /// </summary>
    private int busStopIndex;

    LevelLoader ll;

    /// <summary>
    /// Absolute Time.time deadline; it stays 0 when time is 0, so getRemainingTime is then never
    /// positive.
    /// </summary>
    float endingTime;

    public GameObject bus;
    Transform arrow;
    /// <summary>
    /// Distance in world units below which the guide arrow is hidden.
    /// </summary>
    float arrow_dist = 5;

    public RCC_DashboardInputs input;

    /// <summary>
    /// Time.time of the last hit that cost a life.
    /// </summary>
    float lastCollide;
    public GameObject loseScreen;
    public GameObject winScreen;
    public GameObject winScreenGainText;
    public GameObject loseScreenGainText;
    public GameObject newLevel;

    void Start()
    {
        loseSes = loseScreen.GetComponent<AudioSource>();
        activeScript = this;
        ll = FindObjectOfType<LevelLoader>();
        // When SpawnBus is false, bus must already be assigned, because the lines below use it
        // unconditionally.
        if (this.SpawnBus)
        {
            // Araç 
            this.bus = Instantiate(Resources.Load(GameConfigs.Busses[Database.Instance.CurrentBus])) as GameObject;
            MaterialLoader loader = this.bus.GetComponent<MaterialLoader>();
            loader.LoadMaterial(loader.GetAktifMaterial(), false);
            //-------
        }
        if (this.input != null)
        {
            this.input.NeedleKur();
        }
        FindObjectOfType<RCC_MobileButtons>().Kuruldu();
        this.bus.transform.position = this.transform.position;
        this.bus.transform.rotation = this.transform.rotation;
        bus.GetComponent<RCC_CarControllerV3>().enabled = true;
        bus.GetComponent<RCC_CarControllerV3>().semiAutomaticGear = true;
        camera.GetComponent<RCC_Camera>().enabled = true;
        camera.GetComponent<RCC_Camera>().playerCar = bus.GetComponent<RCC_CarControllerV3>();

        this.arrow = camera.transform.Find("arrow");

        // Life is scaled only when the system is on and life is non-zero; life 3 with LifeRate 2
        // gives 6, shown as "0/6".
        if (lifesystem && life != 0) {
            life *= Database.Instance.LifeRate;
            this.bus.AddComponent<LifeScript>().sp = this;
            this.lifemax = this.life;
            this.UpdateLifes();
        }

        GetComponent<MeshRenderer>().enabled = false;

        // A time of 0 means no limit, so no TimeOut is scheduled.
        if (time != 0)
        {
            Invoke("TimeOut", time);
            endingTime = Time.time + time;
        }
        for (int i = 0; i < busStops.Length ; i++)
        {
            // Each stop's id equals its array index, which NextStop compares with busStopIndex.
            this.busStops[i].GetComponent<BusStopScript>().startPoint = this.gameObject;
            this.busStops[i].GetComponent<BusStopScript>().id=i; 
            this.busStops[i].SetActive(true);
            //Their awake need to be called for initializing, ugly solution but works for now
            this.busStops[i].SetActive(false);
            //BusStopArea setActive will trigger real initialization not the busStop parent
        }

        // Until this fires one second later, Update still points the arrow at busStops[0].
        Invoke("ActivateFirstBusStop", 1);

        // On a free map the payout starts at 0 and gold is credited stop by stop in NextStop.
        if (isFreeMap)
        {
            this.firstGain = this.gain;
            this.gain = 0;
        }

        AnalyticsManager.Instance.Log("LevelStarted", "name", PlayerPrefs.GetString("LoadingLevel"));

    }


    public void StartEngine()
    {
        this.bus.GetComponent<RCC_CarControllerV3>().StartEngine();
    }

    public void collide()
    {
        // The achievement tracker is failed on every hit, even when no life is lost.
        if( AchTracker_CarpmadanBitir.Instance )
        {
            AchTracker_CarpmadanBitir.Instance.Failed();
        }
        if (lifesystem)
        {
            // Hits in the first 5 seconds after level load cost nothing, and a hit within 2
            // seconds of the last counted one returns early, so one crash spanning several frames
            // costs one life.
            if( Time.timeSinceLevelLoad > 5f )
            {
                if(lastCollide + 2 > Time.time){
                    return;
                }
                            
                this.lastCollide = Time.time;

                this.life--;
                this.UpdateLifes();
                if (life <= 0)
                {
                    this.Lose(Reason.collide);
                }
            }
     
        }
    }

    public void UpdateLifes()
    {
        // Shows lives lost over the total, e.g. lifemax 6 and life 4 gives "2/6".
        this.lifetext.text = (this.lifemax - life).ToString() + "/" + this.lifemax;
    }

    private void ActivateFirstBusStop()
    {
        if (busStops.Length > 0)
        {
            busStops[busStopIndex].SetActive(true);
            busStops[busStopIndex].GetComponent<BusStopScript>().enabled = true;
            busStops[busStopIndex].GetComponent<BusStopScript>().area.Activate();
        }
        AchievementManager.Instance?.OnLevelStarted();
    }


    void Update()
    {
        if (busStops.Length > 0)
        {
            // The arrow, a child of the camera, turns toward the current stop while farther than
            // arrow_dist and hides once within it.
            if (Vector3.Distance(this.arrow.position, this.busStops[busStopIndex].transform.position) > this.arrow_dist)
            {
                this.arrow.gameObject.SetActive(true);
                this.arrow.LookAt(this.busStops[busStopIndex].transform);
            }
            else
            {
                this.arrow.gameObject.SetActive(false);
            }
        }
    }

    public float getRemainingTime()
    {
        return this.endingTime - Time.time;
    }

    void TimeOut()
    {
        // NextStop and GiveExtraTime can move endingTime past the originally scheduled call, so a
        // call that comes early reschedules itself for the remaining seconds; only a non-positive
        // remainder loses the level.
        if (getRemainingTime() > 0)
            Invoke("TimeOut", getRemainingTime());
        else
        {
            Debug.Log("Suren bitti ");
            Lose(Reason.timesup);
        }
    }

    public void NextStop(BusStopScript stop, BusStopAreaScript area)
    {
        if (stop.id == busStopIndex)
        {
            // Free map: the route never ends, each stop refills time and pays immediately.
            if (isFreeMap)
            {
                int pastIndex = busStopIndex;
                // Redraws until the index changes, so the same stop is never chosen twice in a
                // row.
                while (pastIndex == busStopIndex)
                {
                    busStopIndex = UnityEngine.Random.Range(0, busStops.Length);
                }
                // E.g. 12 s left with timeGain 20 moves the deadline to 32 s from now.
                time = getRemainingTime() + timeGain;
                endingTime = Time.time + time;

                gain += firstGain;
                Database.Instance.Gold += firstGain * Database.Instance.GoldRate;
            }
            else
            {
                busStopIndex++;
                // Stepping past the last index means the route is complete.
                if (busStopIndex == busStops.Length)
                {
                    busStopIndex--;// prevent outOfArrayBounds while geting  busStops[busStopIndex]
                    Win();
                    return;
                }
            }
            stop.enabled = false;
            area.Deactivate();
            busStops[busStopIndex].SetActive(true);
            busStops[busStopIndex].GetComponent<BusStopScript>().enabled = true;
            busStops[busStopIndex].GetComponent<BusStopScript>().area.Activate();
            // In order mode this hides the previous stop; on a free map it is the stop before the
            // new index in the array.
            if (busStopIndex != 0)
            {
                busStops[busStopIndex - 1].SetActive(false);
            }
        

            Debug.Log("Sonraki durağa başarıyla geçtik : " + busStopIndex);
        }
    }

    public void SkipLevel()
    {
        Debug.Log("### Level Skipping ###");
        // Skipping runs the full Win path, so it pays gain and unlocks the next level like a real
        // win.
        loseScreen.SetActive(false);
        Win();
    }

    public void ResetGame()
    {
        bus.GetComponentInChildren<SensorScript>().mute = false;
        life = lifemax;
        UpdateLifes();
        // Also resumes time, and a timed level gains 30 seconds through GiveExtraTime.
        Time.timeScale = 1;

        if (time != 0)
        {
            GiveExtraTime();
        }

        loseScreen.SetActive(false);
    }

    void Win()
    {
        CancelInvoke("TimeOut");
        Database d = Database.Instance;

        bus.GetComponent<RCC_CarControllerV3>().canControl = false;
        bus.GetComponentInChildren<SensorScript>().mute = true;

        // E.g. gain 50 with GoldRate 2 adds 100 gold.
        int wingain = gain * d.GoldRate;

        d.Gold += wingain;

        canvas.SetActive(true);
        winScreen.SetActive(true);

        winScreenGainText.GetComponent<Text>().text = wingain.ToString();

        camera.SetActive(true);
        Debug.Log("kazandın");

        // Level ids are a two-letter prefix plus a number, such as "st7"; Int32.Parse throws if
        // the part after the prefix isn't a number.
        string lastLevel = PlayerPrefs.GetString("LoadingLevel", "st1");
        int index = Int32.Parse(lastLevel.Substring(2, lastLevel.Length - 2));
        string newLevel = String.Empty;
        index++;

        // Each series ends at a fixed number (24 for st, 20 otherwise) and then unlocks the next
        // series' first level: st24 to ti1, ti20 to ha1, ha20 to co1; after co20 newLevel stays
        // empty and nothing unlocks.
        switch (lastLevel.Substring(0, 2).Trim().ToLower())
        {
            case "st":
                if (index <= 24)
                    newLevel = "st" + index;
                else
                    newLevel = "ti1";
                break;
            case "ti":
                if (index <= 20)
                    newLevel = "ti" + index;
                else
                    newLevel = "ha1";
                break;
            case "ha":
                if (index <= 20)
                    newLevel = "ha" + index;
                else
                    newLevel = "co1";
                break;
            case "co":
                if (index <= 20)
                    newLevel = "co" + index;
                break;
        }
        
        SingletonBehaviour<Ralleria.AdsManager>.Instance?.ShowBanner();

        if (index != 0 && newLevel != String.Empty)
        {
            // A level listed here is not unlocked, and returning here also skips the achievement
            // and analytics calls below.
            foreach (var item in GameConfigs.DontOpenWithNext)
            {
                if (newLevel == item) return;
            }
            Debug.Log("Sonraki kilidi açılan level=" + newLevel);
            d.addLevel(newLevel);
            // Shows only the number, e.g. "ti1" shows "1".
            this.newLevel.GetComponent<Text>().text = newLevel.Substring(2, newLevel.Length -2);
        }

        AchievementManager.Instance?.OnLevelCompleted();
        AnalyticsManager.Instance?.Log("LevelCompleted", "name", lastLevel);
    }

    public void Lose(Reason reason)
    {
        AchievementManager.Instance?.OnLevelFailed();

        CancelInvoke("TimeOut");
        bus.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bus.GetComponentInChildren<SensorScript>().mute = true;

        SingletonBehaviour<Ralleria.AdsManager>.Instance?.ShowBanner();

        canvas.SetActive(true);
        loseScreen.gameObject.SetActive(true);

        LoseReason loseReason = FindObjectOfType<LoseReason>();

        // Only collision losses are passed to LoseReason; a time-out shows no reason through it.
        if (reason == Reason.collide)
            loseReason.ShowReason(reason);

        if (loseScreenGainText != null)
            loseScreenGainText.GetComponent<Text>().text = gain.ToString();

        Debug.Log("Lost " + reason);

        AudioSource[] sound = FindObjectsOfType<AudioSource>();

        // Sources playing at this moment are recorded in Calanlar before Pause, and the lose sound
        // starts only after it.
        foreach (var item in sound)
        {
            if (item.isPlaying)
            {
                ll.Calanlar.Add(item);
            }
        }
        ll.Pause();
        this.loseSes.Play();
        AnalyticsManager.
            Instance?.
            Log("LevelLost", new string[] { "name", "car" }, new object[] { PlayerPrefs.GetString("LoadingLevel"), Database.Instance.CurrentBus });
    }

    public void ExtraTime()
    {
        GameObject loadingScreen = GameObject.Find("LoadingScreen");
        if (loadingScreen != null)
        {

        }
    }

    public void GiveExtraTime()
    {
        Time.timeScale = 1;
        loseScreen.SetActive(false);

        float extraSeconds = 30f;
        // An earlier TimeOut that fires before this new deadline just reschedules itself.
        this.endingTime += extraSeconds;
        Invoke("TimeOut", extraSeconds);

    }

}
