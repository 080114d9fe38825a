using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using EZ_Pooling;
using UnityEngine.UI;
using ChartboostSDK;
using UnityEngine.Cloud.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;

public class RoadManager : MonoBehaviour
{
    public LinkedList<Transform> roads = new LinkedList<Transform>();
	public static float chunkSize = 44;
	public static int obstaclePeriod = 15;
	public static int maxZ = 2048;
    public Transform prefab;
    public float posY = 0;
    public GameObject hero;
    public GameObject npcCar;
    public GameObject man;
    public float lastCarPos;
	public Vector3[] spawnPoints;
    public Vector3[] peoplePoints;
    public Vector3[] obstaclePoints;
    public int nextObstacle;
    public bool obstacleEnabled;
    public GameObject score;
    public GameObject speed;
    public GameObject pause;
    public GameObject accel;
    public GameObject brake;
    public GameObject scoreHolder;
    public GameObject speedHolder;
    public GameObject countdown;
    public GameObject pauseBg;
    public GameObject popupBg;
    public GameObject gameoverBg;
    public GameObject gameoverPopupBg;
    public GameObject highSpeed;
    public GameObject scoreEarned;
    public GameObject moneyEarned;
    public GameObject loadingBg;
    public GameObject extraLife;
    public GameObject extraLifeProgress;
    public float totalScore;
    public bool gameEnabled;
    int numberOfRoads = 5;
    public float countdownTime = 4f;
    bool gamePadFound = false;
    string currentChunk = "Park";
    int chunksUntilChange = 5;
    int lastSpawnMen = -1;
    List<string> allGamePads = new List<string>();
    Car myCar;
    float prevSpeed = -1;
    int lastCarSpawn = -1;
    int overallChunks = 0;
    public AudioSource audioSystem;
    public static bool gameIsPaused = false;
    public string appId = string.Empty;
    public string zoneId = string.Empty;
    public Transform[] countrysideChunk;
    public Transform[] parkChunk;
    public Transform[] cityChunk;
    public Transform[] precityChunk;
    public Transform[] peoples;
    public Transform[] cars;
    bool gameIsLoaded;
    public GameObject trailLeft;
    public GameObject trailRight;
    private bool hasVideoOffers = false;
    private bool videoForCoins = false;
    private float videoCountdown;
    private bool reachedHighspeed;
    private float timeToShotHS;
    private bool offeredVideo = false;
    private bool offeredVideoReject = false;
    private bool offeredVideoDone = false;
    private void Awake()
    {
        Handheld.ClearShaderCache();
        if (Advertisement.isSupported)
        {
            if (!Advertisement.isInitialized)
            {
                Advertisement.allowPrecache = true;
                Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
            }
        }
        else
        {
            Debug.Log("Platform not supported");
        }
        //AdColony Video
        #region ADCOLONY API
        initAdColony();
        #endregion
    }
	void Start () {
        Screen.sleepTimeout = 0;
        nextObstacle = 0;
        totalScore = 0;
        gameIsPaused = false;
        string[] joys = Input.GetJoystickNames();
        foreach (string j in joys)
        {
            if (j == "Amazon Fire TV Remote")
            {
                gamePadFound = true;
                allGamePads.Add(j);
            }
            if (j == "Amazon Fire Game Controller")
            {
                gamePadFound = true;
                allGamePads.Add(j);
            }
        }
        myCar = hero.GetComponent<Car>();
        myCar.allGamePads = allGamePads;
        myCar.gamePadFound = gamePadFound;
        myCar.controller = this;
        myCar.maxSpeed = GameModel.maxSpeed;
        myCar.maxRotate = GameModel.maxRotate;
		myCar.nextSpawn = chunkSize;
        if (gamePadFound)
        {
            accel.SetActive(false);
            brake.SetActive(false);
        }
		spawnPoints = new Vector3[3]
		{
            new Vector3(0.32f, -17.57f, 6f),
            new Vector3(-6.17f, -17.57f, 11.93f),
            new Vector3(7.15f, -17.57f, 27.45f)
		};
        peoplePoints = new Vector3[6]
        {
            new Vector3(-10.9f, -17.37f, -49.27f),
            new Vector3(-10.9f, -17.37f, 15.25f),
            new Vector3(-10.9f, -17.37f, 37.38f),

            new Vector3(11.93f, -17.37f, 49.27f),
            new Vector3(11.93f, -17.37f, 15.25f),
            new Vector3(11.93f, -17.37f, 37.45f)
        };
        obstaclePoints = new Vector3[2]
        {
            new Vector3(8.7f, -18f, 13.48f),
            new Vector3(-8.43f, -18f, 13.48f)
        };
		lastCarPos = hero.GetComponent<Transform>().position.z;
		for(int i=0; i<numberOfRoads; i++)
		{
			Transform road = generateCountryside(new Vector3(0, posY, i * chunkSize));
			roads.AddLast(road);
		}
        Mesh meshObj = ((GameObject)Resources.Load("PlayerCars/Models/" + SharedObject.GetString("model"))).GetComponent<MeshFilter>().sharedMesh;
        hero.GetComponent<MeshFilter>().sharedMesh = meshObj;
        hero.GetComponent<MeshRenderer>().material = Resources.Load("PlayerCars/Materials/" + SharedObject.GetString("material")) as Material;
        hero.GetComponent<Renderer>().material.shader = Resources.Load("Shaders/Colorify-Diffuse") as Shader;
        hero.AddComponent<MeshCollider>().sharedMesh = meshObj;
        hero.GetComponent<MeshCollider>().convex = true;
        if (hero.GetComponent<BoxCollider>() != null)
        {
            Destroy(hero.GetComponent<BoxCollider>());
        }
        if (SharedObject.GetColor("cColor") != SharedObject.GetColor("nColor"))
        {
            hero.GetComponent<Renderer>().material.SetColor("_PatCol", SharedObject.GetColor("cColor"));
            hero.GetComponent<Renderer>().material.SetColor("_NewColor", SharedObject.GetColor("nColor"));
            hero.GetComponent<Renderer>().material.SetFloat("_Range", 0.5f);
            hero.GetComponent<Renderer>().material.SetFloat("_HueRange", 0.1f);
        }
        totalScore = 0f;
        if (PlayerPrefs.GetInt("noAds", 0) != 1)
        {
            Chartboost.cacheInterstitial(CBLocation.GameOver);
        }
        rescaleGUI();
	}
    /// <summary>
    /// Ресайзит теxтуру под разрешение
    /// </summary>
    private void rescaleGUI()
    {
        ScaleManager.rescaleImage(accel);
        ScaleManager.rescaleImage(brake);
        ScaleManager.rescaleImage(pause);
        ScaleManager.rescaleImage(scoreHolder);
        ScaleManager.rescaleImage(speedHolder);
        ScaleManager.rescaleImage(countdown);
        ScaleManager.rescaleImage(pauseBg);
        ScaleManager.rescaleImage(popupBg);
        ScaleManager.rescaleImage(gameoverBg);
        ScaleManager.rescaleImage(gameoverPopupBg);
        ScaleManager.rescaleImage(loadingBg);
        ScaleManager.rescaleImage(extraLife);
        ScaleManager.rescaleImage(highSpeed);
        enableUI(popupBg, false);
        enableUI(loadingBg, false);
        enableUI(gameoverPopupBg, false);
        enableUI(gameoverBg, false);
        enableUI(pauseBg, false);
        enableUI(extraLife, false);
    }
    public void checkHighspeed()
    {
        if (myCar.carSpeed >= myCar.maxSpeed && !highSpeed.GetComponent<SFAnimatorLeft>().visible && !reachedHighspeed)
        {
            timeToShotHS = 3f;
            reachedHighspeed = true;
        }
    }
    public void showHighspeed()
    {
        if (!highSpeed.GetComponent<SFAnimatorLeft>().visible && !myCar.carBroken)
        {
            highSpeed.GetComponent<SFAnimatorLeft>().showAnimation();
        }
    }
    public void hideHighspeed()
    {
        reachedHighspeed = false;
        if (highSpeed.GetComponent<SFAnimatorLeft>().visible)
        {
            highSpeed.GetComponent<SFAnimatorLeft>().hideAnimation();
        }
    }
    private void spawnPeople(Transform road)
    {
        int randomPeoplePoint = UnityEngine.Random.Range(0, peoplePoints.Length);
        while (randomPeoplePoint == lastSpawnMen)
        {
            randomPeoplePoint = UnityEngine.Random.Range(0, peoplePoints.Length);
        }
        lastSpawnMen = randomPeoplePoint;
        Transform newMan = EZ_PoolManager.Spawn(peoples[UnityEngine.Random.Range(0, peoples.Length)], new Vector3(peoplePoints[randomPeoplePoint].x + road.position.x, peoplePoints[randomPeoplePoint].y + road.position.y, peoplePoints[randomPeoplePoint].z + road.position.z), Quaternion.identity);
        GameObject newManObj = newMan.gameObject;
        if (newManObj.GetComponent<People>() == null)
        {
            newManObj.AddComponent<People>();
        }
    }
    public void updateShaders(Transform obj)
    {
        for (int index = 0; index < obj.childCount; ++index)
        {
            GameObject child = obj.GetChild(index).gameObject;
            if (child.GetComponent<Renderer>())
            {
                child.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/VertexLit (Only Directional Lights)");
                updateShaders(child.transform);
            }
        }
    }
    void Update()
    {
        // Обновление очков пройденного расстояния
        if (!Application.isLoadingLevel && !gameIsLoaded)
        {
            currentChunk = "Park";
            chunksUntilChange = 10 - numberOfRoads;
            gameIsLoaded = true;
            if (PlayerPrefs.GetInt("musicEnabled", 1) == 1)
            {
                audioSystem.clip = Resources.Load("Sounds/gamesound") as AudioClip;
                audioSystem.loop = true;
                audioSystem.Play();
            }
            myCar.playCountdown();
        }
        if (!gameIsPaused)
        {
            if (myCar.gameEnabled && myCar.carSpeed >= 20f && countdownTime <= 0)
            {
                totalScore += myCar.carSpeed * Time.deltaTime;
                score.GetComponent<Text>().text = "" + (int)totalScore;
            }
            if (prevSpeed != myCar.speed)
            {
                prevSpeed = myCar.speed;
                speed.GetComponent<Text>().text = "" + (int)(myCar.speed * 3f);
            }
            if (myCar.distanceTraveled >= roads.First.Value.position.z + (chunkSize + (chunkSize / 2)))
            {
                Transform toRemove = roads.First.Value;
                Transform last = roads.Last.Value;
                if (chunksUntilChange > 0)
                {
                    chunksUntilChange--;
                }
                else
                {
                    if (currentChunk == "Park")
                    {
                        currentChunk = "Countryside";
                        chunksUntilChange = 20;
                    }
                    else if (currentChunk == "Countryside")
                    {
                        currentChunk = "Precity";
                        chunksUntilChange = 0;
                    }
                    else if (currentChunk == "Precity")
                    {
                        currentChunk = "City";
                        chunksUntilChange = 20;
                    }
                    else if (currentChunk == "City")
                    {
                        currentChunk = "Park";
                        chunksUntilChange = 10;
                    }
                }
                overallChunks++;
                clearNPC();
                lastCarPos = hero.GetComponent<Transform>().position.z;
                roads.Remove(toRemove);
                StartCoroutine(DestroyRoad(toRemove));
                Transform obj = generateCountryside(new Vector3(0, posY, last.position.z + chunkSize));
                int randomSpawnPointPrevious = -1;
                int maxCarsToSpawn = 2;
                if (overallChunks > 10)
                {
                    maxCarsToSpawn = 2;
                }
                else
                {
                    maxCarsToSpawn = 1;
                }
                for (int i = 0; i < maxCarsToSpawn; i++)
                {
                    int randomSpawnPoint = UnityEngine.Random.Range(0, spawnPoints.Length);
                    if (randomSpawnPoint != randomSpawnPointPrevious)
                    {
                        generateCar(new Vector3(spawnPoints[randomSpawnPoint].x + obj.position.x, spawnPoints[randomSpawnPoint].y + obj.position.y, spawnPoints[randomSpawnPoint].z + obj.position.z));
                        randomSpawnPointPrevious = randomSpawnPoint;
                    }
                }
                spawnPeople(obj);
                roads.AddLast(obj);
            }
            //Обратный отсчет
            if (countdownTime >= 0)
            {
                countdownTime -= Time.deltaTime;
                if (countdownTime <= 0)
                {
                    countdown.SetActive(false);
                    // Отключение отсчета
                    myCar.startEngine();
                }
                else if (countdownTime <= 1)
                {
                    StartCoroutine(startRecording());
                    // Начало игры
                    countdown.GetComponent<Text>().text = "Go!!!";
                    gameEnabled = true;
                    myCar.gameEnabled = true;
                }
                else if (countdownTime <= 2)
                {
                    // 1 секунда до начала игры
                    countdown.GetComponent<Text>().text = "1";
                }
                else if (countdownTime <= 3)
                {
                    // 2 секунды
                    countdown.GetComponent<Text>().text = "2";
                }
                else if (countdownTime <= 4)
                {
                    // 3 секунды
                    countdown.GetComponent<Text>().text = "3";
                }
            }
            audioSystem.transform.position = myCar.transform.position;
            this.transform.position = myCar.transform.position;
            if (!myCar.brakePressed || myCar.speed <= 10f)
            {
                hideTrails();
            }
            checkHighspeed();
            if (reachedHighspeed)
            {
                timeToShotHS -= Time.deltaTime;
                if (timeToShotHS <= 0)
                {
                    reachedHighspeed = false;
                    showHighspeed();
                }
            }
        }
        if (offeredVideo)
        {
            videoCountdown -= Time.deltaTime;
            float secondsPerPercent = 0.05f;
            float percents = (videoCountdown / secondsPerPercent);
            if (videoCountdown <= 0)
            {
                offeredVideo = false;
                rejectVideoOffer();
            }
            else
            {
                extraLifeProgress.GetComponent<UIProgressBar>().SetFillerSize(percents / 100f);
            }
        }
    }
    private IEnumerator DestroyRoad(Transform road)
    {
        yield return new WaitForSeconds(0.5f);
        if (road != null)
        {
            EZ_PoolManager.Despawn(road);
        }
    }
    public void clearNPC()
    {
        GameObject[] npcCars = GameObject.FindGameObjectsWithTag("npc_car");
        for (int i = 0; i < npcCars.Length; i++)
        {
            Transform npc = npcCars[i].GetComponent<Transform>();
            if (npc.position.z < hero.GetComponent<Transform>().position.z - chunkSize && npc != null)
            {
                EZ_PoolManager.Despawn(npc);
            }
        }
        GameObject[] npcPeople = GameObject.FindGameObjectsWithTag("people");
        for (int i = 0; i < npcPeople.Length; i++)
        {
            Transform npc = npcPeople[i].GetComponent<Transform>();
            if (npc.position.z < hero.GetComponent<Transform>().position.z - chunkSize)
            {
                if (npc != null)
                {
                    Destroy(npc.gameObject);
                    
                }
            }
        }
    }
	public void generateCar(Vector3 position)
	{
        int randomCar = UnityEngine.Random.Range(0, cars.Length);
        while (randomCar == lastCarSpawn)
        {
            randomCar = UnityEngine.Random.Range(0, cars.Length);
        }
        lastCarSpawn = randomCar;
        Transform newCar = EZ_PoolManager.Spawn(cars[randomCar], position, Quaternion.Euler(0f, 180f, 0f));
        GameObject npcObj = newCar.gameObject;
        if (npcObj.GetComponent<NpcCar>() != null)
        {
            Destroy(npcObj.GetComponent<NpcCar>());
        }
        npcObj.AddComponent<NpcCar>();
        if (npcObj.GetComponent<Rigidbody>() == null)
        {
            Rigidbody rigidBodyComponent = npcObj.AddComponent<Rigidbody>();
            rigidBodyComponent.useGravity = true;
            rigidBodyComponent.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
        }
        npcObj.tag = "npc_car";
	}
    public void restartGame()
    {
        hideHighspeed();
        reachedHighspeed = false;
        offeredVideoDone = false;
        currentChunk = "Park";
        chunksUntilChange = 10 - numberOfRoads;
        countdown.SetActive(true);
        myCar.nextSpawn = chunkSize + (chunkSize / 2);
        gameEnabled = false;
        countdownTime = 4f;
        overallChunks = 0;
        StartCoroutine(rebuildLevel());
        totalScore = 0f;
        score.GetComponent<Text>().text = "" + totalScore;
    }
    IEnumerator rebuildLevel()
    {
        yield return new WaitForSeconds(0f);
        GameObject[] npcCars = GameObject.FindGameObjectsWithTag("npc_car");
        for (int i = 0; i < npcCars.Length; i++)
        {
            Transform npc = npcCars[i].GetComponent<Transform>();
            EZ_PoolManager.Despawn(npc);
        }
        GameObject[] npcPeople = GameObject.FindGameObjectsWithTag("people");
        for (int i = 0; i < npcPeople.Length; i++)
        {
            Transform npc = npcPeople[i].GetComponent<Transform>();
            Destroy(npc.gameObject);
        }
        #region Clear Roads
        while (roads.Count != 0)
        {
            Transform road = roads.First.Value;
            roads.Remove(road);
            EZ_PoolManager.Despawn(road);
        }
        #endregion
        #region Respawn Roads
        for (int i = 0; i < numberOfRoads; i++)
        {
            Transform road = generateCountryside(new Vector3(0, posY, i * chunkSize));
            roads.AddLast(road);
        }
        #endregion
        myCar.reset();
        myCar.speed = 0f;
        myCar.gameEnabled = false;
        myCar.playCountdown();
        lastCarPos = hero.GetComponent<Transform>().position.z;
    }
    public void accellDown()
    {
        if (!myCar.carBroken)
        {
            if (gameEnabled && myCar.accPressed == false)
            {
                myCar.playAccell();
            }
            myCar.accPressed = true;
            myCar.brakePressed = false;
        }
    }
    public void accellUp()
    {
        if (!myCar.carBroken)
        {
            if (gameEnabled == true && myCar.accPressed == true)
            {
                myCar.stopAccell();
            }
            myCar.accPressed = false;
        }
    }
    public void brakeDown()
    {
        if (!myCar.carBroken)
        {
            if (gameEnabled)
            {
                if (myCar.brakePressed == false && myCar.speed >= 10)
                {
                    myCar.playBrakes();
                    showTrails();
                }
                if (myCar.accPressed == true)
                {
                    myCar.stopAccell();
                }
            }
            myCar.accPressed = false;
            myCar.brakePressed = true;
            hideHighspeed();
        }
    }
    public void brakeUp()
    {
        if (!myCar.carBroken)
        {
            myCar.brakePressed = false;
        }
    }
    public void gamePause()
    {
        if (countdownTime <= 0f && !myCar.carBroken && !pauseBg.GetComponent<SFAnimator>().animating)
        {
            enableUI(pauseBg, true);
            playClick();
            hero.GetComponent<AudioSource>().enabled = false;
            enableUI(popupBg, true);
            pauseBg.GetComponent<SFAnimator>().showAnimation();
            RoadManager.gameIsPaused = true;
        }
    }
    public void gameOver()
    {
        if (!offeredVideoDone && (AdColony.IsVideoAvailable(zoneId) || Advertisement.isReady("defaultVideoAndPictureZone")))
        {
            StartCoroutine(showVideoOffer());
        }
        else
        {
            StartCoroutine(showGameOver());
        }
    }
    private IEnumerator startRecording()
    {
        yield return new WaitForSeconds(0.9f);
    }
    private IEnumerator endRecording()
    {
        yield return new WaitForSeconds(1.5f);
    }
    private IEnumerator showVideoOffer()
    {
        StartCoroutine(endRecording());
        yield return new WaitForSeconds(2f);
        enableUI(gameoverPopupBg, true);
        videoCountdown = 5;
        offeredVideo = true;
        enableUI(extraLife, true);
        brake.SetActive(false);
        accel.SetActive(false);
        RoadManager.gameIsPaused = true;
    }
    public void rejectVideoButton()
    {
        playClick();
        rejectVideoOffer();
    }
    public void rejectVideoOffer()
    {
        offeredVideoReject = true;
        enableUI(extraLife, false);
        offeredVideo = false;
        StartCoroutine(showGameOver());
    }
    public void playVideoOffer()
    {
        videoForCoins = false;
        offeredVideo = false;
        enableUI(extraLife, false);
        enableUI(gameoverPopupBg, false);
        if (Advertisement.isReady("defaultVideoAndPictureZone"))
        {
            playUnityAds();
        }
        else
        {
            playAdColony();
        }
    }
    public void getVideoCoins()
    {
        if (Advertisement.isReady("rewardedVideoZone"))
        {
            playUnityAds();
        }
        else
        {
            playAdColony();
        }
    }
    private IEnumerator showGameOver()
    {
        videoForCoins = true;
        enableUI(gameoverBg, true);
        StartCoroutine(endRecording());
        if (!offeredVideoReject)
        {
            yield return new WaitForSeconds(2f);
        }
        else
        {
            yield return new WaitForSeconds(0f);
        }
        int money = PlayerPrefs.GetInt("money", 0);
        money += (int)(totalScore / 100f);
        PlayerPrefs.SetInt("money", money);
        PlayerPrefs.Save();
        moneyEarned.GetComponent<Text>().text = "" + (int)(totalScore / 100f);
        scoreEarned.GetComponent<Text>().text = "" + (int)(totalScore);
        brake.SetActive(false);
        accel.SetActive(false);
        enableUI(gameoverPopupBg, true);
        gameoverBg.GetComponent<SFAnimator>().showAnimation();
        RoadManager.gameIsPaused = true;
        StartCoroutine(showAds());
        if (Social.localUser.authenticated)
        {
            Social.ReportScore((int)totalScore, GameConstants.gPlayLeaderboard, (bool success) =>
            {
            });
        }
        checkAchievments();
    }
    public void gameUnOver()
    {
        brake.SetActive(true);
        accel.SetActive(true);
        hero.GetComponent<AudioSource>().enabled = true;
        enableUI(gameoverPopupBg, false);
        gameoverBg.GetComponent<SFAnimator>().hideAnimation();
        RoadManager.gameIsPaused = false;
        StartCoroutine(disableGameOver());
    }
    public void gameOverReplay()
    {
        playClick();
        gameUnOver();
        restartGame();
    }
    public void gameUnPause()
    {
        playClick();
        hero.GetComponent<AudioSource>().enabled = true;
        enableUI(popupBg, false);
        pauseBg.GetComponent<SFAnimator>().hideAnimation();
        RoadManager.gameIsPaused = false;
        StartCoroutine(unpauseRecord());
        StartCoroutine(disablePause());
    }
    private IEnumerator unpauseRecord()
    {
        yield return new WaitForSeconds(0.4f);
    }
    public void gameReset()
    {
        gameUnPause();
        restartGame();
    }
    public void gameExit()
    {
        playClick();
        enableUI(loadingBg, true);
        StartCoroutine(loadingLevel());
    }
    private IEnumerator loadingLevel()
    {
        AsyncOperation asyncTask = Application.LoadLevelAsync("MainMenu");
        yield return asyncTask;
        yield return new WaitForSeconds(0.2f);
    }
    public void playRecord()
    {
        MobileNativeMessage recMessage = new MobileNativeMessage("Everyplay", "We are sorry, but replays recording is temporarily unavailable.");
    }
	public void playClick()
	{
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			gameObject.GetComponent<AudioSource>().clip = Resources.Load("Sounds/click") as AudioClip;
			gameObject.GetComponent<AudioSource>().Play();
		}
	}
    public void initAdColony()
    {
        ConfigureZoneString();
        AdColony.Configure(GameSettings.appVersion, appId, new string[1] { zoneId });
#if UNITY_EDITOR
        Screen.orientation = ScreenOrientation.LandscapeLeft;
#endif
        AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
        AdColony.OnV4VCResult = UpdateCurrencyText;
    }
    public void ConfigureZoneString()
    {
        if (!GameSettings.isAmazon)
        {
            appId = "ADCOLONY_APP_ID";
            zoneId = "ADCOLONY_ZONE_ID";
        }
        else
        {
            appId = "ADCOLONY_AMAZON_APP_ID";
            zoneId = "ADCOLONY_AMAZON_ZONE_ID";
        }
    }
    public void OnAdAvailabilityChange(bool available, string zoneIdChanged)
    {
        if (available && zoneId == zoneIdChanged)
        {
            hasVideoOffers = true;
        }
        else
        {
            hasVideoOffers = false;
        }
    }
    public void UpdateCurrencyText(bool success, string currencyName, int currencyAwarded)
    {
        if (success)
        {
            audioSystem.volume = 0.3f;
            if (videoForCoins)
            {
                int money = PlayerPrefs.GetInt("money", 0);
                money += currencyAwarded;
                PlayerPrefs.SetInt("money", money);
                PlayerPrefs.Save();
                MobileNativeMessage gratMessage = new MobileNativeMessage("Congratulations", "You've just got " + currencyAwarded + " Credits! Watch more videos to get more Credits!");
                videoEvent("AdColony", "GetCoins");
            }
            else
            {
                videoEvent("AdColony", "ContinueGame");
                StartCoroutine(continueGame());
            }
        }
        else
        {
            audioSystem.volume = 0.3f;
            if (!videoForCoins)
            {
                offeredVideoReject = true;
                offeredVideo = false;
                StartCoroutine(showGameOver());
            }
        }
    }
    IEnumerator continueGame()
    {
        yield return new WaitForSeconds(0.5f);
        offeredVideoDone = true;
        brake.SetActive(true);
        accel.SetActive(true);
        myCar.accPressed = false;
        myCar.brakePressed = false;
        hero.GetComponent<AudioSource>().enabled = true;
        RoadManager.gameIsPaused = false;
        hero.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        hero.transform.position = new Vector3(0.31f, hero.transform.position.y, hero.transform.position.z);
        myCar.speed = 0f;
        myCar.carSpeed = 0f;
        speed.GetComponent<Text>().text = "" + (int)(myCar.speed * 3f);
        hideHighspeed();
        reachedHighspeed = false;
        gameEnabled = true;
        myCar.gameEnabled = true;
        myCar.carBroken = false;
        myCar.removeParticles();
        SetInactiveInRadius();
    }

    private void SetInactiveInRadius()
    {
        float radiusToDespawn = 0.5f;
		GameObject[] npcCars = GameObject.FindGameObjectsWithTag("npc_car");
		foreach (GameObject car in npcCars) 
		{
            float sqrDistance = (myCar.transform.position - car.transform.position).sqrMagnitude;
            if (sqrDistance <= radiusToDespawn)
            {
                EZ_PoolManager.Despawn(car.transform);
            }
		}
    }
    #region UNITY_ADS
    public void playUnityAds()
    {
        playClick();
        audioSystem.volume = 0f;
        if (videoForCoins)
        {
            Advertisement.Show("rewardedVideoZone", new ShowOptions
            {
                pause = true,
                resultCallback = result =>
                {
                    audioSystem.volume = 0.3f;
                    if (result.ToString() == "Finished")
                    {
                        int currencyAwarded = 15;
                        int money = PlayerPrefs.GetInt("money", 0);
                        money += currencyAwarded;
                        PlayerPrefs.SetInt("money", money);
                        PlayerPrefs.Save();
                        MobileNativeMessage gratMessage = new MobileNativeMessage("Congratulations", "You've just got " + currencyAwarded + " Credits! Watch more videos to get more Credits!");
                        videoEvent("UnityAds", "GetCoins");
                    }
                }
            });
        }
        else
        {
            Advertisement.Show("defaultVideoAndPictureZone",
                                new ShowOptions
                                {
                                    pause = true,
                                    resultCallback = result =>
                                    {
                                        audioSystem.volume = 0.3f;
                                        if (result.ToString() == "Finished")
                                        {
                                            videoEvent("UnityAds", "ContinueGame");
                                            audioSystem.volume = 0.3f;
                                            StartCoroutine(continueGame());
                                        }
                                        else
                                        {
                                            offeredVideoReject = true;
                                            offeredVideo = false;
                                            StartCoroutine(showGameOver());
                                        }
                                    }
                                });
        }
        
    }
    #endregion
    #region ADCOLONY_ZONE
    public void playAdColony()
    {
        playClick();
        if (AdColony.IsVideoAvailable(zoneId))
        {
            audioSystem.volume = 0f;
            AdColony.ShowV4VC(false, zoneId);
        }
        else
        {
            MobileNativeMessage message = new MobileNativeMessage("No Offers", "Sorry, no more offers today. Come later for more.");
        }
    }
    #endregion
	//Функция генерирует дорогу
    public Transform generateCountryside(Vector3 coords)
    {
        Transform road = null;
        if (currentChunk == "Park")
        {
            int randomChunk = UnityEngine.Random.Range(0, parkChunk.Length);
            road = EZ_PoolManager.Spawn(parkChunk[randomChunk], coords, Quaternion.identity);
        }
        else if (currentChunk == "Countryside")
        {
            int randomChunk = UnityEngine.Random.Range(0, countrysideChunk.Length);
            road = EZ_PoolManager.Spawn(countrysideChunk[randomChunk], coords, Quaternion.identity);
        }
        else if (currentChunk == "Precity")
        {
            int randomChunk = UnityEngine.Random.Range(0, precityChunk.Length);
            road = EZ_PoolManager.Spawn(precityChunk[randomChunk], coords, Quaternion.identity);
        }
        else if (currentChunk == "City")
        {
            int randomChunk = UnityEngine.Random.Range(0, cityChunk.Length);
            road = EZ_PoolManager.Spawn(cityChunk[randomChunk], coords, Quaternion.identity);
        }
        if (road == null)
        {
            Debug.Log("skipped chunk");
        }
        return road;
    }
    #region CHARTBOOST
    //Показ полноэкранной рекламы
    private IEnumerator showAds()
    {
        int adsCount = PlayerPrefs.GetInt("adsCount", 0);
        if (adsCount != 2)
        {
            adsCount++;
            PlayerPrefs.SetInt("adsCount", adsCount);
            PlayerPrefs.Save();
        }
        else
        {
            yield return new WaitForSeconds(0.4f);
            PlayerPrefs.SetInt("adsCount", 0);
            PlayerPrefs.Save();
            if (PlayerPrefs.GetInt("noAds", 0) != 1)
            {
                Chartboost.showInterstitial(CBLocation.GameOver);
                Chartboost.cacheInterstitial(CBLocation.GameOver);
            }
        }
    }
    #endregion
    #region Trails

    public void showTrails()
    {
        trailLeft.GetComponent<TrailRenderer>().enabled = true;
        trailRight.GetComponent<TrailRenderer>().enabled = true;
    }

    public void hideTrails()
    {
        if (trailLeft.GetComponent<TrailRenderer>().enabled || trailRight.GetComponent<TrailRenderer>() || myCar.speed <= 10f)
        {
            trailLeft.GetComponent<TrailRenderer>().enabled = false;
            trailRight.GetComponent<TrailRenderer>().enabled = false;
        }
    }
    #endregion
    #region Utils
    //Отключение экрана окончания игры
    private IEnumerator disableGameOver()
    {
        yield return new WaitForSeconds(gameoverBg.GetComponent<SFAnimator>().animationTime);
        enableUI(gameoverBg, false);
    }
    //Отключение паузы
    private IEnumerator disablePause()
    {
        yield return new WaitForSeconds(pauseBg.GetComponent<SFAnimator>().animationTime);
        enableUI(pauseBg, false);
    }
    public void enableUI(GameObject obj, bool enabled)
    {
        if (obj.GetComponent<Image>() != null)
        {
            obj.GetComponent<Image>().enabled = enabled;
        }
        obj.SetActive(enabled);
    }
    public void videoEvent(string type, string action)
    {
        string eventName = "watchVideo";

        var eventData = new Dictionary<string, object>();
        eventData.Add("type", type);
        eventData.Add("action", action);

        UnityAnalytics.CustomEvent(eventName, eventData);
    }
    #endregion
    public void checkAchievments()
    {
        if ((int)totalScore >= 50000 && Social.localUser.authenticated)
        {
            Social.ReportProgress(GameConstants.gPlayAchievments[4], 100, (bool success) =>
			{
			});
        }
        if ((int)totalScore >= 25000 && Social.localUser.authenticated)
        {
            Social.ReportProgress(GameConstants.gPlayAchievments[3], 100, (bool success) =>
            {
            });
        }
        if ((int)totalScore >= 10000 && Social.localUser.authenticated)
        {
            Social.ReportProgress(GameConstants.gPlayAchievments[2], 100, (bool success) =>
            {
            });
        }
        if ((int)totalScore >= 5000 && Social.localUser.authenticated)
        {
            Social.ReportProgress(GameConstants.gPlayAchievments[1], 100, (bool success) =>
            {
            });
        }
        if ((int)totalScore >= 2500 && Social.localUser.authenticated)
        {
            Social.ReportProgress(GameConstants.gPlayAchievments[0], 100, (bool success) =>
            {
            });
        }
    }
}
