/*
 * Runs one scene of a tile-hopping game. In the Game scene it builds a path of pooled tiles ahead
 * of the player, turns left-half and right-half taps into moves, and scores each landing; it also
 * handles pause, game over, continue, ads, saved progress and unlocks. In the Main scene it builds
 * the same path and drives the player with timed automatic taps. Awake reads saved values, loads
 * prefabs and fills the pools before Start looks up UI objects. Each landing reported through
 * AfterLanding adds a point and calls MakeTile, which takes the next queued direction and places
 * the next pooled tile relative to the last one in currentTilesList. GameOver either freezes time
 * and offers a continue that leads to Revive, or shows results and writes score, gems and unlock
 * flags through EncryptedPlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.Analytics;

/// <summary>
/// Scene controller shared by the Main and Game scenes; isGame decides which of its paths run.
/// </summary>
public class GameManager : MonoBehaviour
{
    GameObject gameObj;

    GameObject playerPrefab;
    GameObject playerCarrierObj;
    GameObject playerObj;
    Player playerInfo;

    GameObject tilePrefab;
    GameObject jellyfishPrefab;
    GameObject seashellPrefab;
    GameObject flagPrefab;

    GameObject flagObj;
    Transform tilesListTransform;

    GameObject enemyPrefab;
    GameObject enemyObj;
    Enemy enemyInfo;

    GameBackground gameBackgroundInfo;

    GameObject tileBreakEffectPrefab;

    GameObject seashellBreakEffectPrefab;
    GameObject jellyfishBreakEffectPrefab;

    GlobalSFXManager sfxManagerInfo;
    GlobalBGMManager bgmManagerInfo;

    Text scoreText;
    Text gemText;
    Text currentScoreText;
    Text highScoreText;
    Text totalGemText;
    Text countDownText;

    AdButtonCooltime adButtonCooltime;

    GameObject pauseButtonObj;
    GameObject pauseUIObj;
    GameObject retryButtonObj;
    GameObject gameUIObj;
    GameObject gameoverUIObj;
    GameObject popUpUIsObj;
    GameObject continueUIObj;
    GameObject countDownObj;
    Image AdCaution;
    GameObject ratingCaution;
    Image tileCaution;
    Image characterCaution;

	/// <summary>
	/// Every tile placed so far, in path order; it only grows, index 0 is the starting tile, and
	/// the last entry is the anchor for the next tile.
	/// </summary>
	public List<GameObject> currentTilesList;
    /// <summary>
    /// Queue of upcoming step directions: +0.5 places the next tile one unit forward (+z), -0.5
    /// places it one unit left (-x). Element 0 is consumed by the next MakeTile.
    /// </summary>
    public List<float> tileDirectionList;

    /// <summary>
    /// The tile pool holds 30 objects reused round-robin through totalTileLength % 30, so a tile
    /// object is repositioned after 30 more tiles are placed.
    /// </summary>
    public List<GameObject> tileObjPool;
    public List<GameObject> seashellObjPool;
    public List<GameObject> jellyfishObjPool;

    /// <summary>
    /// The break-effect pools mirror the tile pools (30, 10 and 10 objects), each object tagged
    /// with its pool index.
    /// </summary>
    public List<GameObject> tileBreakEffectPool;
    public List<GameObject> seashellBreakEffectPool;
    public List<GameObject> jellyfishBreakEffectPool;

    /// <summary>
    /// Running sum of the directions generated in MakeTile; it keeps the path within about four
    /// steps of drift to either side.
    /// </summary>
    public float screenThreshold;
    /// <summary>
    /// Starts at -1 so the first AddScore shows 0.
    /// </summary>
    public int currentScore;
    /// <summary>
    /// Saved tutorial step: 0 means free input, 1 and 2 accept only right taps, 3 and 4 only left
    /// taps, each accepted tap advancing the step.
    /// </summary>
    public int tutorial;
    public int currentCharacterIndex;
    public int currentTileIndex;
    public int currentAddGem;
    public int enemyLevel;

    int currentGem;
    int highScore;
    bool isSayNo;
    bool isRevive;

    /// <summary>
    /// Reset to 0 whenever EnemyLevelUp runs.
    /// </summary>
    public int enemyEatNum;

    /// <summary>
    /// Countdowns of ordinary tiles until a seashell or jellyfish tile is due; both are decremented
    /// in MakeTile.
    /// </summary>
    int seashellGenCount;
    int jellyfishGenCount;
    /// <summary>
    /// Placement counters per tile kind; besides counting, they pick the next object from each pool
    /// by modulo.
    /// </summary>
    int totalTileLength;
    int totalSeashellLength;
    int totalJellyfishLength;

    public bool isGame;
    int MakeBackgroundObjCount;

    /// <summary>
    /// Set when MakeTile places a seashell; it is not cleared in this class.
    /// </summary>
    public bool isNextSeashell;

    /// <summary>
    /// Compared with the play count modulo 7 in GameOver to decide when a full-screen ad is
    /// flagged.
    /// </summary>
    public int gamePlayThreshold;

    private void Awake()
    {
        // Keys must be set before any EncryptedPlayerPrefs read below.
        EncryptedPlayerPrefs.keys = new string[] {
            "KEY_PLACEHOLDER_1",
            "KEY_PLACEHOLDER_2",
            "KEY_PLACEHOLDER_3",
            "KEY_PLACEHOLDER_4",
            "KEY_PLACEHOLDER_5"
        };

        // Scene name selects the mode; any scene other than Main or Game leaves isGame at its
        // default of false.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main")
        {
            isGame = false;
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game")
        {
            isGame = true;
        }

        if (isGame)
        {
            // Audio managers are looked up only in the Game scene; every SFX and BGM call in this
            // class sits behind an isGame check or a Game-only UI action.
            sfxManagerInfo = GameObject.Find("GlobalSFXManager").GetComponent<GlobalSFXManager>();
            bgmManagerInfo = GameObject.Find("GlobalBGMManager").GetComponent<GlobalBGMManager>();
        }
     
        tutorial = EncryptedPlayerPrefs.GetInt("Tutorial");
        currentGem = EncryptedPlayerPrefs.GetInt("CurrentGem");
        highScore = EncryptedPlayerPrefs.GetInt("HighScore");
        currentCharacterIndex = EncryptedPlayerPrefs.GetInt("CurrentCharacterIndex");
        currentTileIndex = EncryptedPlayerPrefs.GetInt("CurrentTileIndex");
        enemyLevel = 0;
        enemyEatNum = 0;
        gamePlayThreshold = 6;
        MakeBackgroundObjCount = 10;

        gameObj = GameObject.FindGameObjectWithTag("ObjManager");

        playerCarrierObj = GameObject.Find("PlayerCarrier");
        // Prefab paths are built from the saved selections, so a saved index needs a matching
        // Player_ or Tile_ asset under Resources.
        playerPrefab = Resources.Load("Prefabs/Players/Player_" + currentCharacterIndex) as GameObject;
        Debug.Log(playerPrefab);

        tilePrefab = Resources.Load("Prefabs/Tiles/Tile_" + currentTileIndex) as GameObject;
        tilesListTransform = gameObj.transform.Find("TilesList");
        Debug.Log(tilePrefab);

        enemyPrefab = Resources.Load("Prefabs/Enemies/Enemy_" + enemyLevel) as GameObject;
        gameBackgroundInfo = GameObject.Find("GameBackground").GetComponent<GameBackground>();

        jellyfishPrefab = Resources.Load("Prefabs/Tiles/Jellyfish") as GameObject;
        seashellPrefab = Resources.Load("Prefabs/Tiles/Seashell") as GameObject;
        flagPrefab = Resources.Load("Prefabs/Tiles/Flag") as GameObject;

        tileBreakEffectPrefab = Resources.Load("Prefabs/Effects/TileBreakEffect_" + currentTileIndex) as GameObject;
        seashellBreakEffectPrefab = Resources.Load("Prefabs/Effects/SeashellBreakEffect") as GameObject;
        jellyfishBreakEffectPrefab = Resources.Load("Prefabs/Effects/JellyfishBreakEffect") as GameObject;


        currentTilesList = new List<GameObject>();
        tileDirectionList = new List<float>();

        tileObjPool = new List<GameObject>();
        seashellObjPool = new List<GameObject>();
        jellyfishObjPool = new List<GameObject>();

        tileBreakEffectPool = new List<GameObject>();
        seashellBreakEffectPool = new List<GameObject>();
        jellyfishBreakEffectPool = new List<GameObject>();


        // Counters and flags are reset on every scene load, since this component is recreated with
        // the scene.
        currentScore = -1;
        screenThreshold = 0.0f;
        currentAddGem = 0;

        isSayNo = false;
        isRevive = false;

        // Unity's integer Random.Range excludes its upper bound: the first seashell is due after
        // 35–44 ordinary tiles and the first jellyfish after 100–109.
        seashellGenCount = Random.Range(35, 45);
        jellyfishGenCount = Random.Range(100, 110);

        totalTileLength = 0;
        totalSeashellLength = 0;
        totalJellyfishLength = 0;

        isNextSeashell = false;


        currentTilesList.Clear();
        tileDirectionList.Clear();

        tileObjPool.Clear();
        seashellObjPool.Clear();

        // Order matters: InitTiles needs the tile prefabs and pools set above, and the path must
        // exist before the player starts moving on it.
        InitTiles();
        InitPlayer();
        InitEnemy();
        InitTileBreakEffect();

        
    }

    void Start()
    {
        if (isGame)
        {
            // The play count lives on the BGM manager so it carries across scene loads; GameOver
            // uses it to schedule ads.
            bgmManagerInfo.gamePlayCount++;

            // All UI lookups happen before the SetActive(false) calls below, because
            // GameObject.Find does not return inactive objects.
            scoreText = GameObject.FindGameObjectWithTag("ScoreBoard").GetComponent<Text>();
            gemText = GameObject.Find("Gem").GetComponent<Text>();
            totalGemText = GameObject.Find("TotalGem").GetComponent<Text>();
            countDownText = GameObject.Find("CountDownText").GetComponent<Text>();


            pauseButtonObj = GameObject.Find("PauseButton");
            pauseUIObj = GameObject.Find("PauseUI");
            retryButtonObj = GameObject.Find("RetryButton");
            popUpUIsObj = GameObject.Find("PopUpUIs");
            gameUIObj = GameObject.Find("GameUI");
            gameoverUIObj = GameObject.Find("GameoverUI");
            continueUIObj = GameObject.Find("ContinueUI");
            countDownObj = GameObject.Find("CountDown");

            currentScoreText = GameObject.Find("PopUpScore").GetComponent<Text>();
            highScoreText = GameObject.Find("PopUpHighScore").GetComponent<Text>();

            adButtonCooltime = GameObject.Find("AdsButton").GetComponent<AdButtonCooltime>();

            AdCaution = GameObject.Find("AdCaution").GetComponent<Image>();
            ratingCaution = GameObject.Find("RatingCaution");
            tileCaution = GameObject.Find("TileCaution").GetComponent<Image>();
            characterCaution = GameObject.Find("CharacterCaution").GetComponent<Image>();


            pauseButtonObj.SetActive(true);
            pauseUIObj.SetActive(false);
            gameoverUIObj.SetActive(false);
            continueUIObj.SetActive(false);
            countDownObj.SetActive(false);
            AdCaution.enabled = false;
            tileCaution.enabled = false;
            characterCaution.enabled = false;
            ratingCaution.SetActive(false);
            
        }
        else
        {
            // In the menu the player walks by itself: right taps at 0 and 0.5 s and left taps at 1
            // and 1.5 s, repeating every 2 s. This matches the right, right, left, left pattern
            // that MakeTileForMain lays out.
            InvokeRepeating("RightSideClick", 0f, 2f);
            InvokeRepeating("RightSideClick", 0.5f, 2f);
            InvokeRepeating("LeftSideClick", 1f, 2f);
            InvokeRepeating("LeftSideClick", 1.5f, 2f);
        }

        // Restores normal speed, since the previous scene may have left time frozen (pause,
        // continue prompt) or slowed (game over).
        Time.timeScale = 1f;
        System.GC.Collect();
    }

    void Update()
    {
        if (isGame)
        {
            // Each touch is handled separately, so two fingers touching down in the same frame
            // produce two moves.
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    TouchEvent(i);
                }
            }

            // Back key order: close the pause menu first, then leave from game over, else pause unless
            // the continue prompt is up.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (pauseUIObj.activeInHierarchy)
                {
                    PlayButtonClick();
                }
                else if (gameoverUIObj.activeInHierarchy)
                {
                    MainButtonClick();
                }
                else if (pauseButtonObj.activeInHierarchy && !continueUIObj.activeInHierarchy)
                {
                    PauseButtonClick();
                }
            }
        }
    }

    /// <summary>
    /// Maps a new touch to a move by screen half: left half steps left, right half steps forward.
    /// Tutorial steps gate which side is accepted; any tutorial value outside 0–4 accepts neither
    /// side.
    /// </summary>
    void TouchEvent(int i)
    {
        Vector3 screenPos = Input.GetTouch(i).position;

        // A selected UI element means the touch belongs to a button, so no move is made.
        if (EventSystem.current.currentSelectedGameObject)
        {
            return;
        }
        // Only the Began phase counts, so holding or dragging a finger does not repeat the move.
        if (Input.GetTouch(i).phase == TouchPhase.Began)
        {
            if (screenPos.x < Screen.width * 0.5f)
            {
                if (tutorial == 3 || tutorial == 4)
                {
                    tutorial = tutorial + 1;
                    LeftSideClick();
                }
                else if (tutorial == 0)
                {
                    LeftSideClick();
                }
            }
            else
            {
                if (tutorial == 1 || tutorial == 2)
                {
                    tutorial = tutorial + 1;
                    RightSideClick();
                }
                else if (tutorial == 0)
                {
                    RightSideClick();
                }
            }
        }
    }

    /// <summary>
    /// Same side and tutorial logic as TouchEvent, but it reads the mouse position and has no phase
    /// check.
    /// </summary>
    void MouseClickEvent()
    {
        Vector3 screenPos = Input.mousePosition;

        if (EventSystem.current.currentSelectedGameObject)
        {
            return;
        }

        if (screenPos.x < Screen.width * 0.5f)
        {
            if (tutorial == 3 || tutorial == 4)
            {
                tutorial = tutorial + 1;
                LeftSideClick();
            }
            else if (tutorial == 0)
            {
                LeftSideClick();
            }
        }
        else
        {
            if (tutorial == 1 || tutorial == 2)
            {
                tutorial = tutorial + 1;
                RightSideClick();
            }
            else if (tutorial == 0)
            {
                RightSideClick();
            }
        }
    }

    /// <summary>
    /// Seeds the direction queue, builds every pool parked out of view at y = 100, then lays the
    /// starting tile and 15 more. The seed gives forward, forward, left, left for the first steps
    /// after the starting tile.
    /// </summary>
    void InitTiles()
    {
        tileDirectionList.Add(0.5f);
        tileDirectionList.Add(0.5f);
        tileDirectionList.Add(-0.5f);
        tileDirectionList.Add(-0.5f);
       
        GameObject currentTileObj;

        // Pool objects are created at spread-out x positions and deactivated; MakeTile and
        // MakeTileForMain activate and move them as needed.
        for (int i = 0; i < 30; i++)
        {
            currentTileObj = Instantiate(tilePrefab,
                new Vector3(i * 2, 100, 0),
                tilePrefab.transform.rotation);

            currentTileObj.transform.parent = tilesListTransform;
            currentTileObj.GetComponent<Tile>().index = i;
            currentTileObj.SetActive(false);

            tileObjPool.Add(currentTileObj);
        }

        // Seashell, jellyfish and flag objects exist only in the Game scene; MakeTileForMain never
        // uses them.
        if (isGame)
        {
            for (int i = 0; i < 10; i++)
            {
                currentTileObj = Instantiate(seashellPrefab,
                new Vector3(i * 2, 100, 0),
                seashellPrefab.transform.rotation);

                currentTileObj.transform.parent = tilesListTransform;
                currentTileObj.GetComponent<Tile>().index = i;
                currentTileObj.SetActive(false);

                seashellObjPool.Add(currentTileObj);
            }

            for (int i = 0; i < 10; i++)
            {
                currentTileObj = Instantiate(jellyfishPrefab,
                    new Vector3(i * 2, 100, 0),
                    jellyfishPrefab.transform.rotation);

                currentTileObj.transform.parent = tilesListTransform;
                currentTileObj.GetComponent<Tile>().index = i;
                currentTileObj.SetActive(false);

                jellyfishObjPool.Add(currentTileObj);
            }

            flagObj = Instantiate(flagPrefab,
                    new Vector3(100, 100, 0),
                    flagPrefab.transform.rotation);
            flagObj.transform.parent = tilesListTransform;
            flagObj.SetActive(false);
        }
        

        // The starting tile takes pool slot 0 at the prefab's own position. totalTileLength
        // becomes 1, so the next tile comes from slot 1.
        currentTileObj = tileObjPool[0];

        currentTileObj.SetActive(true);
        currentTileObj.transform.position = tilePrefab.transform.position;
        currentTilesList.Add(currentTileObj);


        totalTileLength++;

        // Keeping 15 tiles ahead of the starting tile gives the player a visible path; each
        // landing adds one more.
        if (isGame)
        {
            for (int i = 0; i < 15; i++)
            {
                MakeTile();
            }
        }
        else
        {
            for (int i = 0; i < 15; i++)
            {
                MakeTileForMain();
            }
        }
        
    }

    /// <summary>
    /// The player object is created from the selected character prefab; playerInfo is used by every
    /// move and by Revive.
    /// </summary>
    void InitPlayer()
    {
        playerObj = Instantiate(playerPrefab);
        playerInfo = playerObj.GetComponent<Player>();
    }

    /// <summary>
    /// The enemy is parented under the object manager; EnemyLevelUp later replaces both enemyObj
    /// and enemyInfo.
    /// </summary>
    void InitEnemy()
    {
        enemyObj = Instantiate(enemyPrefab);
        enemyInfo = enemyObj.GetComponent<Enemy>();

        enemyObj.transform.parent = gameObj.transform;
    }

    /// <summary>
    /// Effects are pooled like tiles: 30 for tiles, 10 for seashells, 10 for jellyfish. Each object
    /// gets its pool index, and all start inactive.
    /// </summary>
    void InitTileBreakEffect()
    {
        GameObject currentTileBreakObj;

        for (int i = 0; i < 30; i++)
        {
            currentTileBreakObj = Instantiate(tileBreakEffectPrefab,
                new Vector3(i * 2, 100, 0),
                tileBreakEffectPrefab.transform.rotation);

            currentTileBreakObj.GetComponent<TileBreakEffects>().index = i;
            currentTileBreakObj.SetActive(false);

            tileBreakEffectPool.Add(currentTileBreakObj);
        }

        for (int i = 0; i < 10; i++)
        {
            currentTileBreakObj = Instantiate(seashellBreakEffectPrefab,
                new Vector3(i * 2, 100, 0),
                seashellBreakEffectPrefab.transform.rotation);

            currentTileBreakObj.GetComponent<TileBreakEffects>().index = i;
            currentTileBreakObj.SetActive(false);

            seashellBreakEffectPool.Add(currentTileBreakObj);
        }

        for (int i = 0; i < 10; i++)
        {
            currentTileBreakObj = Instantiate(jellyfishBreakEffectPrefab,
                new Vector3(i * 2, 100, 0),
                jellyfishBreakEffectPrefab.transform.rotation);

            currentTileBreakObj.GetComponent<TileBreakEffects>().index = i;
            currentTileBreakObj.SetActive(false);

            jellyfishBreakEffectPool.Add(currentTileBreakObj);
        }
    }

    /// <summary>
    /// Requests a step to the left (-x); a press while the player is still moving is dropped, not
    /// queued.
    /// </summary>
    void LeftSideClick()
    {
        if (!playerInfo.isMoving)
        {
            if (isGame)
            {
                // Sound choice: a seashell double jump comes first, then paralysis, else the
                // normal button sound.
                if (playerInfo.isSeashell)
                {
                    sfxManagerInfo.Play2JumpSFX();
                }

                else if (playerInfo.isParalyzed)
                {
                    sfxManagerInfo.PlayParalyzeSFX();
                }

                else
                {
                    sfxManagerInfo.PlayButtonSFX();
                }
            }

            // The move is built from the starting tile's position plus a one-unit offset, or two
            // units when the player holds the seashell state. The two-unit jump matches MakeTile
            // placing seashells only before two equal directions.
            Vector3 originPos = currentTilesList[0].transform.position;

            if (playerInfo.isSeashell)
            {
                playerInfo.MovePlayer(originPos, originPos + Vector3.left * 2f);
            }
            else
            {
                playerInfo.MovePlayer(originPos, originPos + Vector3.left * 1f);
            }
        }
    }

    /// <summary>
    /// Same as LeftSideClick but steps forward (+z), matching the +0.5 direction in the tile
    /// generator.
    /// </summary>
    void RightSideClick()
    {
        if (!playerInfo.isMoving)
        {
            if (isGame)
            {
                if (playerInfo.isSeashell)
                {
                    sfxManagerInfo.Play2JumpSFX();
                }

                else if (playerInfo.isParalyzed)
                {
                    sfxManagerInfo.PlayParalyzeSFX();
                }

                else
                {
                    sfxManagerInfo.PlayButtonSFX();
                }
            }

            Vector3 originPos = currentTilesList[0].transform.position;

            if (playerInfo.isSeashell)
            {
                playerInfo.MovePlayer(originPos, originPos + Vector3.forward * 2f);
            }
            else
            {
                playerInfo.MovePlayer(originPos, originPos + Vector3.forward * 1f);
            }
        }
    }

    /// <summary>
    /// Called after a landing; isSeashell makes it place two tiles, so a two-step jump leaves the
    /// same number of tiles ahead.
    /// </summary>
    public void AfterLanding(bool isSeashell)
    {
        if (isGame)
        {
            AddScore();

            MakeTile();

            if (isSeashell)
            {
                MakeTile();
            }

            // Wakes the enemy once currentScore first reaches 4, which is the fifth scored landing
            // since the score starts at -1.
            if (currentScore == 4)
            {
                enemyInfo.AwakeEnemy();
            }
        }

        else
        {
            MakeTileForMain();
        }
    }

    /// <summary>
    /// Places one tile after the last in currentTilesList. The kind is chosen from the seashell and
    /// jellyfish countdowns and from the queued directions, and the queue is topped up to three
    /// entries first.
    /// </summary>
    void MakeTile()
    {
        GameObject currentTileObj;

        // Three entries are needed because the seashell check looks at the two directions after
        // the one being placed.
        while (tileDirectionList.Count < 3)
        {
            float direction;

            // Drift guard: at +2 the path is forced left, at -2 forced forward. Example: four
            // forward steps from 0 give 0.5, 1, 1.5, 2, so the fifth step must be -0.5.
            if (screenThreshold >= 2f)
            {
                direction = -0.5f;
            }
            else if (screenThreshold <= -2f)
            {
                direction = 0.5f;
            }

            else
            {
                // Otherwise it keeps the previous direction with 70% chance and reverses it with
                // 30%.
                float percent = Random.Range(0f, 1f);
                if (percent < 0.7f)
                {
                    direction = tileDirectionList[tileDirectionList.Count - 1];
                }

                else
                {
                    direction = -tileDirectionList[tileDirectionList.Count - 1];
                }
            }

            screenThreshold = screenThreshold + direction;
            tileDirectionList.Add(direction);
        }

        int currentIndex = currentTilesList.Count - 1;
        float currentOffset = tileDirectionList[0];
        // The direction maps to a unit offset: +0.5 gives (0, 0, 1) and -0.5 gives (-1, 0, 0).
        Vector3 offset = new Vector3(currentOffset - 0.5f, 0f, currentOffset + 0.5f);

        // A due seashell is placed only when the next two steps go the same way, so its two-unit
        // jump lands on a tile.
        if (seashellGenCount <= 0 && tileDirectionList[1] == tileDirectionList[2])
        {
            currentTileObj = seashellObjPool[totalSeashellLength % 10];
            currentTileObj.SetActive(true);
            currentTileObj.transform.position = currentTilesList[currentIndex].transform.position + offset;

            totalSeashellLength++;
            // New seashell interval shrinks with enemy level: level 0 gives 5–24 tiles, level 1
            // gives 4–19.
            seashellGenCount = Random.Range(5 - enemyLevel, 25 - enemyLevel * 5);

            isNextSeashell = true;
        }

        else if(seashellGenCount <= 0 && tileDirectionList[1] != tileDirectionList[2])
        {
            currentTileObj = tileObjPool[totalTileLength % 30];
            currentTileObj.SetActive(true);
            currentTileObj.transform.position = currentTilesList[currentIndex].transform.position + offset;

            totalTileLength++;

            jellyfishGenCount--;
        }

        else if (jellyfishGenCount <= 0)
        {
            currentTileObj = jellyfishObjPool[totalJellyfishLength % 10];
            currentTileObj.SetActive(true);
            currentTileObj.transform.position = currentTilesList[currentIndex].transform.position + offset;

            totalJellyfishLength++;
            jellyfishGenCount = Random.Range(10 - enemyLevel, 30 - enemyLevel * 5);
        }

        else
        {
            currentTileObj = tileObjPool[totalTileLength % 30];
            currentTileObj.SetActive(true);
            currentTileObj.transform.position = currentTilesList[currentIndex].transform.position + offset;

            totalTileLength++;


            seashellGenCount--;
            jellyfishGenCount--;
        }

        // Tiles and jellyfish placed, minus the starting tile, equal the saved high score. The
        // single flag is then raised one unit above that tile. Seashells are not counted, and no
        // flag appears while the high score is 0.
        if (totalTileLength + totalJellyfishLength - 1 == highScore && highScore != 0)
        {
            flagObj.SetActive(true);
            flagObj.transform.position = currentTileObj.transform.position + Vector3.up;
        }

        currentTilesList.Add(currentTileObj);
        // Dropping the consumed direction keeps element 0 aligned with the next tile to place.
        tileDirectionList.RemoveAt(0);
    }

    /// <summary>
    /// Menu-scene version: no random choice, no special tiles. When the queue runs short it appends
    /// the reverse of the last direction twice. Example: ending in -0.5 adds +0.5, +0.5, giving
    /// pairs of alternating steps.
    /// </summary>
    void MakeTileForMain()
    {
        GameObject currentTileObj;

        while (tileDirectionList.Count < 3)
        {
            float direction = -tileDirectionList[tileDirectionList.Count - 1];

            tileDirectionList.Add(direction);
            tileDirectionList.Add(direction);
        }

        int currentIndex = currentTilesList.Count - 1;
        float currentOffset = tileDirectionList[0];
        Vector3 offset = new Vector3(currentOffset - 0.5f, 0f, currentOffset + 0.5f);

        currentTileObj = tileObjPool[totalTileLength % 30];
        currentTileObj.SetActive(true);
        currentTileObj.transform.position = currentTilesList[currentIndex].transform.position + offset;

        totalTileLength++;

        currentTilesList.Add(currentTileObj);
        tileDirectionList.RemoveAt(0);
    }

    void AddScore()
    {
        // Score text updates at once; SetScore shows the final value in the popup at game over.
        currentScore++;
        scoreText.text = currentScore.ToString();
    }

    public void PauseButtonClick()
    {
        // A time scale of 0 halts scaled-time movement; UI buttons still respond.
        Time.timeScale = 0f;

        pauseButtonObj.SetActive(false);
        pauseUIObj.SetActive(true);
    }

    public void PlayButtonClick()
    {
        Resume();
    }

    public void MainButtonClick()
    {
        Time.timeScale = 1f;
        // BGM pitch is set back to 1 before leaving, since the manager outlives the scene.
        bgmManagerInfo.audioSource.pitch = 1f;
        SimpleSceneFader.ChangeSceneWithFade("Main", 0.5f);
    }

    /// <summary>
    /// Swaps the enemy for the next level's prefab while keeping its position, rotation and boost
    /// state. Speed goes up by 0.75 (3 becomes 3.75), and the new enemy is always awake.
    /// </summary>
    public void EnemyLevelUp()
    {
        enemyEatNum = 0;
        enemyLevel++;

        // Requires an Enemy_ prefab for every level this can reach.
        enemyPrefab = Resources.Load("Prefabs/Enemies/Enemy_" + enemyLevel) as GameObject;
        GameObject enemyObjClone = Instantiate(enemyPrefab, enemyObj.transform.position, enemyObj.transform.rotation);
        Enemy enemyInfoClone = enemyObjClone.GetComponent<Enemy>();

        enemyInfoClone.speed = enemyInfo.speed + 0.75f;
        enemyInfoClone.isBoost = enemyInfo.isBoost;
        enemyInfoClone.isSleep = enemyInfo.isSleep;
        enemyInfoClone.phase = 0;
        enemyInfoClone.timeSum = 0;

        // The old enemy is destroyed only after its values have been copied to the clone.
        Destroy(enemyObj);

        enemyObj = enemyObjClone;
        enemyInfo = enemyObj.GetComponent<Enemy>();

        enemyInfo.isSleep = false;
        enemyObj.transform.parent = gameObj.transform;
    }

    /// <summary>
    /// Either offers a continue (time frozen, prompt shown) or ends the run. Ending the run shows
    /// the ad if flagged, slows time to 0.1, switches to the game-over UI, and saves results.
    /// </summary>
    public void GameOver()
    {
        float percent = Random.Range(0f, 1f);

        // Continue rule: 50% chance, score above 50, above 70% of the high score but below it, not
        // declined, not already revived this run. Example: with high score 100, scores 71–99
        // qualify.
        if (percent < 0.5f
            && currentScore > 50
            && currentScore > highScore * 0.7f
            && currentScore < highScore
            && !isSayNo && !isRevive)
        {
            Time.timeScale = 0f;

            continueUIObj.SetActive(true);
        }

        else
        {
            // With a threshold of 6, the ad flag is set on play counts 6, 13, 20 and so on.
            if (bgmManagerInfo.gamePlayCount % 7 == gamePlayThreshold)
            {
                EncryptedPlayerPrefs.SetInt("LoadAD", 1);
                
            }

            // The stored flag is read back, so a flag left at 1 by earlier runs also triggers the
            // ad; it is not cleared here.
            if (EncryptedPlayerPrefs.GetInt("LoadAD") == 1)
            {
                GameObject.Find("Admob").GetComponent<Admob>().DoFullScreenAD();
            }
            
            continueUIObj.SetActive(false);

            Time.timeScale = 0.1f;
            gameUIObj.SetActive(false);
            pauseUIObj.SetActive(false);

            gameoverUIObj.SetActive(true);

            popUpUIsObj.GetComponent<UIGroupControll>().FadeIn();

            // SetScore must run before EventCheck, which reads HighScore and TotalScoreSum back
            // from storage.
            SetScore();
            TutorialCheck();
            CurrentGemCount();

            EventCheck();

            // Clearing the flag lets a later GameOver call offer the continue again, unless Revive
            // has set isRevive.
            isSayNo = false;
        }
    }

    public void RetryButtonClick()
    {
        Time.timeScale = 1f;
        bgmManagerInfo.audioSource.pitch = 1f;
        SimpleSceneFader.ChangeSceneWithFade("Game", 0.5f);
    }

    /// <summary>
    /// Runs only when the cooldown is off and a rewarded video is ready. It stores the current
    /// time, as whole seconds from a fixed reference instant, on the BGM manager, restarts the
    /// cooldown and shows the ad.
    /// </summary>
    public void AdsButtonClick()
    {
        if (!adButtonCooltime.isDisable && Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log("Ads");

            System.DateTime date1 = System.DateTime.Now.ToLocalTime();
            System.TimeSpan diff = date1 - new System.DateTime(2016, 1, 1, 0, 0, 0, 0).ToLocalTime();
            int time = (int)diff.TotalSeconds;

            bgmManagerInfo.lastTime = time;
            adButtonCooltime.ResetTimer();

            ShowRewardedAdForGem();
        }
    }

    public void RatingButtonClick()
    {
        EncryptedPlayerPrefs.SetInt("isRated", 1);
        ratingCaution.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.seagame&hl=ko");
    }

    public void RankButtonClick()
    {
        Debug.Log("Rank");

        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Clears the new-tile flag that EventCheck sets and restores time speed before changing
    /// scenes.
    /// </summary>
    public void TileChangeButtonClick()
    {
        EncryptedPlayerPrefs.SetInt("isNewTile", 0);
        Time.timeScale = 1f;
        SimpleSceneFader.ChangeSceneWithFade("Tile", 0.5f);
    }

    /// <summary>
    /// Clears the new-character flag that EventCheck sets, mirroring TileChangeButtonClick.
    /// </summary>
    public void CharacterChangeButtonClick()
    {
        EncryptedPlayerPrefs.SetInt("isNewCharacter", 0);
        Time.timeScale = 1f;
        SimpleSceneFader.ChangeSceneWithFade("Character", 0.5f);
    }

    /// <summary>
    /// A run that ends below 4 points stores tutorial step 1, so the next run starts in tutorial
    /// mode; otherwise step 0 gives free input.
    /// </summary>
    void TutorialCheck()
    {
        if(currentScore < 4)
        {
            EncryptedPlayerPrefs.SetInt("Tutorial", 1);
        }
        else
        {
            EncryptedPlayerPrefs.SetInt("Tutorial", 0);
        }
    }

    /// <summary>
    /// Raises the high score if beaten, saves it and reports it to the leaderboard. The result
    /// callback is ignored. It also fills the popup texts and adds this run's score to the stored
    /// lifetime total.
    /// </summary>
    void SetScore()
    {
        if(highScore < currentScore)
        {
            highScore = currentScore;
        }

        EncryptedPlayerPrefs.SetInt("HighScore", highScore);
        Social.ReportScore(highScore, "LEADERBOARD_ID_PLACEHOLDER", 
            (bool success) => 
            { 
            });

        currentScoreText.text = currentScore.ToString();
        highScoreText.text = "High Score " + highScore;

        if (isGame)
        {
            int totalScoreSum = EncryptedPlayerPrefs.GetInt("TotalScoreSum");
            totalScoreSum += currentScore;
            EncryptedPlayerPrefs.SetInt("TotalScoreSum", totalScoreSum);
        }
    }

    /// <summary>
    /// Shows the total and this run's gain, e.g. 120 saved plus 5 earned gives 125(+5), and saves
    /// 125. The currentGem field is left unchanged, so calling this twice in a run saves the same
    /// total.
    /// </summary>
    void CurrentGemCount()
    {
        totalGemText.text = "" + (currentAddGem + currentGem) + "(+" + currentAddGem + ")";
        EncryptedPlayerPrefs.SetInt("CurrentGem", currentAddGem + currentGem);
    }

    public void AddGem()
    {
        currentAddGem++;
        gemText.text = currentAddGem.ToString();
    }

    /// <summary>
    /// Setting isSayNo before calling GameOver forces its results branch, which then clears the
    /// flag.
    /// </summary>
    public void ContinueNoButtonClick()
    {
        isSayNo = true;
        GameOver();
    }

    /// <summary>
    /// The stored AD mode decides: 1 needs a finished rewarded video before Revive, 0 revives at
    /// once, and any other value does nothing.
    /// </summary>
    public void ContinueYesButtonClick()
    {
        int adMode = EncryptedPlayerPrefs.GetInt("AD");

        if (adMode == 1)
        {
            ShowRewardedAdForRevive();
        }
        else if (adMode == 0)
        {
            Revive();
        }
    }

    /// <summary>
    /// Extends the path by five tiles and places the player above currentTilesList[5]. It then
    /// counts down for three real seconds while time is still frozen from GameOver, after which
    /// Resume restarts play.
    /// </summary>
    public void Revive()
    {
        for(int i = 0; i < 5; i++)
        {
            MakeTile();
        }

        // Marks the run as revived, so GameOver cannot offer a second continue.
        isRevive = true;

        playerInfo.deathBy = null;

        playerObj.GetComponent<Renderer>().enabled = true;
        continueUIObj.SetActive(false);
        countDownObj.SetActive(true);
        playerCarrierObj.transform.position = currentTilesList[5].transform.position + Vector3.up * 0.4f;
        playerObj.transform.localPosition = playerInfo.originLocalPos;
        
        // Time.timeScale is still 0 here, so both the wait and the tween run on unscaled time. The
        // countdown tween calls CountDown with values going from 4 to 1.
        StartCoroutine(WaitForRealTime(3f));
        
        iTween.ValueTo(countDownObj,
            iTween.Hash(
                "from", 4,
                "to", 1,
                "time", 3,
                "onupdate", "CountDown",
                "onupdatetarget", gameObject,
                "ignoretimescale", true));
    }

    /// <summary>
    /// Restores normal speed and the in-game controls; shared by the play button and the end of the
    /// revive countdown.
    /// </summary>
    void Resume()
    {
        Time.timeScale = 1f;

        pauseButtonObj.SetActive(true);
        pauseUIObj.SetActive(false);
        countDownObj.SetActive(false);
    }

    void CountDown(int time)
    {
        countDownText.text = time.ToString();
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    /// <summary>
    /// The revive happens only in ReviveAdResult, after the video finishes; if no video is ready,
    /// nothing is shown and the prompt stays.
    /// </summary>
    public void ShowRewardedAdForRevive()
    {
        Debug.Log("Watch");
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = ReviveAdResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    public void ShowRewardedAdForGem()
    {
        Debug.Log("Watch");
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = GemAdResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// A skipped or failed video leaves the continue prompt up and time frozen, so the player can
    /// still choose no.
    /// </summary>
    private void ReviveAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Revive();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    private void GemAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                // Reads the saved total fresh, which already includes this run's gems after
                // CurrentGemCount. Example: 125 saved becomes 175 and shows 175(+5). This local
                // shadows the currentGem field, which is not changed.
                int currentGem = EncryptedPlayerPrefs.GetInt("CurrentGem");
                currentGem += 50;
                EncryptedPlayerPrefs.SetInt("CurrentGem", currentGem);
                totalGemText.text = "" + currentGem + "(+" + currentAddGem + ")";
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Sends a gameOver analytics event, then unlocks one-time rewards from the saved high score
    /// and lifetime total score. It sets the new-character and new-tile flags and shows the
    /// matching cautions, plus the rating prompt.
    /// </summary>
    void EventCheck()
    {
        int totalScoreSum = EncryptedPlayerPrefs.GetInt("TotalScoreSum");
        // This local shadows the field but holds the same value, since SetScore has just saved it.
        int highScore = EncryptedPlayerPrefs.GetInt("HighScore");

        var EventName = "gameOver";
        Dictionary<string, object> EventValue = new Dictionary<string, object>();
        EventValue.Add("ID", SystemInfo.deviceUniqueIdentifier);
        EventValue.Add("Score", this.currentScore);
        EventValue.Add("Highscore", highScore);
        EventValue.Add("Totalscore", totalScoreSum);
        // Uses the currentGem field, which still holds the count loaded in Awake without this
        // run's gains.
        EventValue.Add("Gem", currentGem);
        EventValue.Add("Totalplay", bgmManagerInfo.gamePlayCount);
        EventValue.Add("CharacterIndex", currentCharacterIndex);
        EventValue.Add("TileIndex", currentTileIndex);

        Analytics.CustomEvent(EventName, EventValue);

        // Each unlock fires once: only a stored value of exactly NO triggers it, and it is then
        // set to YES. Anything other than NO counts as already unlocked. Several thresholds
        // crossed in one run unlock together.
        if (highScore > 50)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + 101) == "NO")
            {
                EncryptedPlayerPrefs.SetString("isActivated" + 101, "YES");
                EncryptedPlayerPrefs.SetInt("isNewCharacter", 1);


                PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_1", 100.0f, (bool success) =>
                {

                });
            }
        }

        if (highScore > 100)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + 102) == "NO")
            {
                EncryptedPlayerPrefs.SetString("isActivated" + 102, "YES");
                EncryptedPlayerPrefs.SetInt("isNewCharacter", 1);


                PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_2", 100.0f, (bool success) =>
                {

                });
            }
        }

        if (highScore > 200)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + 103) == "NO")
            {
                EncryptedPlayerPrefs.SetString("isActivated" + 103, "YES");
                EncryptedPlayerPrefs.SetInt("isNewCharacter", 1);


                PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_3", 100.0f, (bool success) =>
                {

                });
            }
        }

        if (highScore > 300)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + 104) == "NO")
            {
                EncryptedPlayerPrefs.SetString("isActivated" + 104, "YES");
                EncryptedPlayerPrefs.SetInt("isNewCharacter", 1);


                PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_4", 100.0f, (bool success) =>
                {

                });
            }
        }

        if (highScore > 400)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + 105) == "NO")
            {
                EncryptedPlayerPrefs.SetString("isActivated" + 105, "YES");
                EncryptedPlayerPrefs.SetInt("isNewCharacter", 1);


                PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_5", 100.0f, (bool success) =>
                {

                });
            }
        }

        // The flag may also be left over from earlier runs, so the caution stays up until
        // CharacterChangeButtonClick clears it.
        if (EncryptedPlayerPrefs.GetInt("isNewCharacter") == 1)
        {
            characterCaution.enabled = true;
        }



        // Tile unlocks follow the same once-only pattern but are keyed to the lifetime score total
        // rather than the high score.
        if (totalScoreSum > 2000)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + 201) == "NO")
            {
                EncryptedPlayerPrefs.SetString("isActivated" + 201, "YES");
                EncryptedPlayerPrefs.SetInt("isNewTile", 1);


                PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_6", 100.0f, (bool success) =>
                {

                });
            }
        }

        if (totalScoreSum > 6000)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + 202) == "NO")
            {
                EncryptedPlayerPrefs.SetString("isActivated" + 202, "YES");
                EncryptedPlayerPrefs.SetInt("isNewTile", 1);


                PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_7", 100.0f, (bool success) =>
                {

                });
            }
        }

        if (totalScoreSum > 20000)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + 203) == "NO")
            {
                EncryptedPlayerPrefs.SetString("isActivated" + 203, "YES");
                EncryptedPlayerPrefs.SetInt("isNewTile", 1);


                PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_8", 100.0f, (bool success) =>
                {

                });
            }
        }

        if (totalScoreSum > 50000)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + 204) == "NO")
            {
                EncryptedPlayerPrefs.SetString("isActivated" + 204, "YES");
                EncryptedPlayerPrefs.SetInt("isNewTile", 1);


                PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_9", 100.0f, (bool success) =>
                {

                });
            }
        }

        if (totalScoreSum > 99999)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + 205) == "NO")
            {
                EncryptedPlayerPrefs.SetString("isActivated" + 205, "YES");
                EncryptedPlayerPrefs.SetInt("isNewTile", 1);


                PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_10", 100.0f, (bool success) =>
                {

                });
            }
        }

        if (EncryptedPlayerPrefs.GetInt("isNewTile") == 1)
        {
            tileCaution.enabled = true;
        }

        // The rating prompt reappears after each game once the lifetime total passes 1000, until
        // RatingButtonClick stores isRated.
        if(totalScoreSum > 1000 && EncryptedPlayerPrefs.GetInt("isRated") == 0)
        {
            ratingCaution.SetActive(true);
        }
    }

    public void AdCautionOn()
    {
        AdCaution.enabled = true;
    }

    /// <summary>
    /// Counts unscaled real time, so it finishes even while Time.timeScale is 0, then resumes play.
    /// The outer loop runs once because of the break.
    /// </summary>
    IEnumerator WaitForRealTime(float delay)
    {
        while (true)
        {
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            Resume();
            break;
        }
    }
}
