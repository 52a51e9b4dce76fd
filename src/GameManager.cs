/*
 * Runs a match. At startup it creates AI opponents from stored preferences, takes island counts
 * and time scale from the difficulty, and scatters islands at random non-overlapping spots before
 * giving them starting owners and armies. Each frame it turns matching left-button press and
 * release pairs into clicks on islands or floating power-ups, checks for a win or loss, lets each
 * AI take a turn, and on a timer either spawns a floating power-up or grants one to a neutral
 * island. Islands, planes and floating power-ups are all found as children of this object. Its
 * public query, selection and attack methods serve callers such as GUISelectionBox, which passes
 * drag corners to BoxSelect.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{


    /// <summary>
    /// Islands and floating power-ups are instantiated as children of this object, which every
    /// query below depends on; AIs go under the scene object named AI.
    /// </summary>
    public GameObject islandPrefab;
    public GameObject AIPrefab;
    public GameObject FPUPrefab;

    /// <summary>
    /// When set, no islands are generated, victory and power-up timing are skipped in Update, and
    /// time scale stays at 1.
    /// </summary>
    public bool isTutorial;

    /// <summary>
    /// minIslands and maxIslands are filled in Awake from one of the four pairs below by
    /// difficulty; a difficulty outside 0 to 3 leaves both at 0.
    /// </summary>
    [Header("Island Counts")]
    private int minIslands = 0;
    private int maxIslands = 0;
    public int minEasyIslands = 0;
    public int maxEasyIslands = 0;
    public int minMediumIslands = 0;
    public int maxMediumIslands = 0;
    public int minDifficultIslands = 0;
    public int maxDifficultIslands = 0;
    public int minExtremeIslands = 0;
    public int maxExtremeIslands = 0;

    /// <summary>
    /// StartingSize sets the size of each home island in SetInitOwners, and armies are 1.5 times
    /// that size, so 60 gives 90 armies.
    /// </summary>
    [Header("PowerUp Spawn Times")]
    public int StartingSize = 60;
    public int sideSafety = 100;
    /// <summary>
    /// After each power-up, the next one is due a random float delay between powerUpMinTime and
    /// powerUpMaxTime later.
    /// </summary>
    private float lastPowerUpTime = 0f;
    private float nextPowerUpTime;
    public float powerUpMinTime = 20f;
    public float powerUpMaxTime = 100f;
    /// <summary>
    /// While true, the next AddPowerUp always spawns a floating power-up; ResetPowerUps sets it
    /// back to true.
    /// </summary>
    private bool firstPowerUp = true;
    /// <summary>
    /// Layer filter for MouseRay; a floating power-up can only be clicked if its layer is in this
    /// mask as well.
    /// </summary>
    public LayerMask islandMask;

    private MusicPlayer musicPlayer;

    /// <summary>
    /// player3AI and player4AI stay null in games with fewer players, so each use checks for null;
    /// player2AI is always created.
    /// </summary>
    private GameObject AIGroup;
    private AI player2AI;
    private AI player3AI;
    private AI player4AI;

    public static int islandCount = 0;

    private void Awake()
    {
        int num = PlayerPrefsManager.GetNumPlayers();

        AIGroup = GameObject.Find("AI");

        // Player2 is always an AI; Player3 and Player4 are added only when the stored player count
        // exceeds 2 and 3 respectively.
        player2AI = Instantiate(AIPrefab, AIGroup.transform).GetComponent<AI>();
        player2AI.SetOwner(OwnerData.Owner.Player2);
        player2AI.ResetLastAction(0.25f);

        if (num > 2)
        {
            player3AI = Instantiate(AIPrefab, AIGroup.transform).GetComponent<AI>();
            player3AI.SetOwner(OwnerData.Owner.Player3);
            player3AI.ResetLastAction(0.33f);
        }
        if (num > 3)
        {
            player4AI = Instantiate(AIPrefab, AIGroup.transform).GetComponent<AI>();
            player4AI.SetOwner(OwnerData.Owner.Player4);
        }
        switch (PlayerPrefsManager.GetDifficulty())
        {
            case 0:
                minIslands = minEasyIslands;
                maxIslands = maxEasyIslands;
                break;
            case 1:
                minIslands = minMediumIslands;
                maxIslands = maxMediumIslands;
                break;
            case 2:
                minIslands = minDifficultIslands;
                maxIslands = maxDifficultIslands;
                break;
            case 3:
                minIslands = minExtremeIslands;
                maxIslands = maxExtremeIslands;
                break;
        }

        SetNextPowerUpTime();
    }

    private void Start()
    {
        if (!isTutorial)
        {
            SpawnIslands(false);
        }

        ResetTimeScale();

        lastPowerUpTime = Time.time;
        // This replaces the random due time set in Awake, so the first power-up comes 10 seconds
        // after Start.
        nextPowerUpTime = Time.time + 10f;

        musicPlayer = FindObjectOfType<MusicPlayer>();

        // A muted channel gets -80 instead of its stored volume; without a MusicPlayer in the
        // scene, all volume settings are skipped.
        if (PlayerPrefsManager.GetMusicMute())
        {
            if (musicPlayer != null)
            {
                musicPlayer.SetMusicVolume(-80f);
            }
        }
        else
        {
            if (musicPlayer != null)
            {
                musicPlayer.SetMusicVolume(PlayerPrefsManager.GetMusicVolume());
            }
        }

        if (PlayerPrefsManager.GetSFXMute())
        {
            if (musicPlayer != null)
            {
                musicPlayer.SetSFXVolume(-80f);
            }
        }
        else
        {
            if (musicPlayer != null)
            {
                musicPlayer.SetSFXVolume(PlayerPrefsManager.GetSFXVolume());
            }
        }
    }

    private void ResetTimeScale()
    {
        // Difficulty 0 and 1 run at normal speed, 2 at double speed and any other value at triple
        // speed.
        if (isTutorial)
        {
            Time.timeScale = 1f;
            return;
        }

        int difficulty = PlayerPrefsManager.GetDifficulty();
        if (difficulty == 0 || difficulty == 1)
        {
            Time.timeScale = 1f;
        }
        else if (difficulty == 2)
        {
            Time.timeScale = 2f;
        }
        else
        {
            Time.timeScale = 3f;
        }
    }

    /// <summary>
    /// Restarts a round on the islands already present rather than generating a new layout, then
    /// zeroes each existing AI's action timer.
    /// </summary>
    public void ResetIslands()
    {
        SpawnIslands(true);

        if (player2AI != null)
        {
            player2AI.ResetLastAction(0f);
        }
        if (player3AI != null)
        {
            player3AI.ResetLastAction(0f);
        }
        if (player4AI != null)
        {
            player4AI.ResetLastAction(0f);
        }
    }

    /// <summary>
    /// Clears each island's power-up by assigning None and destroys every floating power-up. It
    /// then restarts the timer, so the next power-up is a floating one due in 10 seconds.
    /// </summary>
    internal void ResetPowerUps()
    {
        foreach (IslandController island in GetAllIslands())
        {
            island.AddPowerUp(IslandController.PowerUp.None);
        }

        foreach (FloatingPowerUpController FPU in GetAllFPUs())
        {
            Destroy(FPU.gameObject);
        }

        lastPowerUpTime = Time.time;
        nextPowerUpTime = Time.time + 10f;

        firstPowerUp = true;
    }

    /// <summary>
    /// With useExisting, child islands are renumbered in GetComponentsInChildren order and given
    /// owners again, and planes under them are destroyed; otherwise a new random layout is built.
    /// </summary>
    private void SpawnIslands(bool useExisting = false)
    {
        int numIslands;

        if (useExisting)
        {
            int count = 0;
            foreach (IslandController island in this.GetComponentsInChildren<IslandController>())
            {
                count++;
                SetInitOwners(island, count);
                foreach (PlaneController plane in island.GetComponentsInChildren<PlaneController>())
                {
                    Destroy(plane.gameObject);
                }
            }
        }
        else
        {
            // The int overload of Random.Range excludes its upper bound, so min 8 and max 12 give
            // 8 to 11 islands.
            numIslands = Random.Range(minIslands, maxIslands);
            float cameraratio = Camera.main.aspect;
            float cameraslope = 1.367f;
            float camerayintercept = -0.37884f;
            // Islands spawn within ±390 in y and an aspect-dependent ±maxX in x; at aspect 16/9,
            // maxX is 390 × (1.367 × 1.7778 − 0.37884) ≈ 800, and at 4/3 about 563. The bounds
            // stay in fields for SpawnFPU.
            maxY = 390;
            maxX = maxY * (cameraslope * cameraratio + camerayintercept);
            minY = -maxY;
            minX = -maxX;

            for (int i = 1; i <= numIslands; i++)
            {
                bool findSpot = true;
                int numtries = 0;

                // Up to 100 random positions are tried per island; if all of them overlap, that
                // island is skipped and the layout ends up with fewer islands.
                while (findSpot && numtries < 100)
                {
                    numtries += 1;
                    float xpos = Random.Range(minX, maxX);
                    float ypos = Random.Range(minY, maxY);
                    Vector3 potential = new Vector3(xpos, ypos, 0f);
                    // A 250×250 box around the candidate must not touch the bounds of any existing
                    // island's CircleCollider2D; the first island needs no test.
                    Bounds potentialBound = new Bounds(potential, new Vector3(250, 250));
                    if (i == 1)
                    {
                        findSpot = false;
                    }
                    else
                    {
                        bool found = false;
                        foreach (IslandController island in GetAllIslands())
                        {
                            CircleCollider2D collider = island.GetComponent<CircleCollider2D>();
                            if (collider.bounds.Intersects(potentialBound))
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            // This skips the Instantiate below, so only an accepted position
                            // creates an island.
                            continue;
                        }
                        findSpot = false;
                    }

                    
                    IslandController newIsland = Instantiate(
                        islandPrefab,
                        potential,
                        Quaternion.identity,
                        transform).GetComponent<IslandController>();
                    // The loop index is the island's number, so islands 1 to 4 are home islands
                    // and island 5 is the bonus island in SetInitOwners.
                    SetInitOwners(newIsland, i);
                }

            }
        }
    }

    /// <summary>
    /// Uses the same trial placement as islands but with a 100×100 box, tested against islands only
    /// and not against other floating power-ups; after 100 rejected tries, nothing spawns.
    /// </summary>
    private void SpawnFPU()
    {
        bool findSpot = true;
        int numtries = 0;

        while (findSpot && numtries < 100)
        {
            numtries += 1;
            float xpos = Random.Range(minX, maxX);
            float ypos = Random.Range(minY, maxY);
            Vector3 potential = new Vector3(xpos, ypos, 0f);
            Bounds potentialBound = new Bounds(potential, new Vector3(100, 100));

            bool found = false;
            foreach (IslandController island in GetAllIslands())
            {
                CircleCollider2D collider = island.GetComponent<CircleCollider2D>();
                if (collider.bounds.Intersects(potentialBound))
                {
                    found = true;
                    break;
                }
            }
            if (found)
            {
                continue;
            }
            findSpot = false;

            Instantiate(
                FPUPrefab,
                potential,
                Quaternion.identity,
                transform);
        }

    }

    /// <summary>
    /// Assigns by spawn number: 1 and 2 go to Player1 and Player2, while 3 and 4 go to Player3 and
    /// Player4 only when that many players are set. Otherwise they fall through to the neutral
    /// branch at the end. The size is set before the armies are read back from it.
    /// </summary>
    public void SetInitOwners(IslandController island, int count)
    {
        int mode = PlayerPrefsManager.GetMode();
        int difficulty = PlayerPrefsManager.GetDifficulty();
        int totalNum = PlayerPrefsManager.GetNumPlayers();

        if (count == 1)
        {
            island.SetOwner(OwnerData.Owner.Player1);
            island.SetIslandSize(StartingSize);
            island.SetArmies((int)island.GetIslandSize() * 3 / 2);
        }
        else if (count == 2)
        {
            island.SetOwner(OwnerData.Owner.Player2);
            island.SetIslandSize(StartingSize);
            island.SetArmies((int)island.GetIslandSize() * 3 / 2);
        }
        else if (count == 3 && totalNum > 2)
        {
            island.SetOwner(OwnerData.Owner.Player3);
            island.SetIslandSize(StartingSize);
            island.SetArmies((int)island.GetIslandSize() * 3 / 2);
        }
        else if (count == 4 && totalNum > 3)
        {
            island.SetOwner(OwnerData.Owner.Player4);
            island.SetIslandSize(StartingSize);
            island.SetArmies((int)island.GetIslandSize() * 3 / 2);
        }

        else if (count == 5)
        {
            // Island 5 is a bonus island for Player1 whose size depends on difficulty, mode and
            // player count, with armies equal to its size. At difficulty 0 and mode 0 with
            // StartingSize 60, two players give 30, three give 60 and four give 90.
            if (difficulty == 0)
            {
                if (mode == 0)
                {
                    if (totalNum == 2)
                    {
                        island.SetOwner(OwnerData.Owner.Player1);
                        island.SetIslandSize(StartingSize / 2);
                        island.SetArmies((int)island.GetIslandSize());
                    }
                    else if (totalNum == 3)
                    {
                        island.SetOwner(OwnerData.Owner.Player1);
                        island.SetIslandSize(StartingSize);
                        island.SetArmies((int)island.GetIslandSize());
                    }
                    else
                    {
                        island.SetOwner(OwnerData.Owner.Player1);
                        island.SetIslandSize(StartingSize * 3 / 2);
                        island.SetArmies((int)island.GetIslandSize());
                    }
                }
                else if (mode == 1)
                {
                    island.SetOwner(OwnerData.Owner.Player1);
                    island.SetIslandSize(StartingSize);
                    island.SetArmies((int)island.GetIslandSize());

                }
                else
                {
                    if (totalNum == 2)
                    {
                        island.SetOwner(OwnerData.Owner.Player1);
                        island.SetIslandSize(StartingSize / 2);
                        island.SetArmies((int)island.GetIslandSize());
                    }
                    else if (totalNum == 3)
                    {
                        island.SetOwner(OwnerData.Owner.Player1);
                        island.SetIslandSize(StartingSize);
                        island.SetArmies((int)island.GetIslandSize());
                    }
                    else
                    {
                        island.SetOwner(OwnerData.Owner.Player1);
                        island.SetIslandSize(StartingSize * 3 / 2);
                        island.SetArmies((int)island.GetIslandSize());
                    }

                }
            }
            else if (difficulty == 1)
            {
                if (mode == 0 || mode == 1)
                {
                    island.SetOwner(OwnerData.Owner.Player1);
                    island.SetIslandSize(StartingSize / 2);
                    island.SetArmies((int)island.GetIslandSize());
                }
                else
                {
                    if (totalNum == 2)
                    {
                        island.SetOwner(OwnerData.Owner.Player1);
                        island.SetIslandSize(StartingSize / 2);
                        island.SetArmies((int)island.GetIslandSize());
                    }
                    else if (totalNum == 3)
                    {
                        island.SetOwner(OwnerData.Owner.Player1);
                        island.SetIslandSize(3 * StartingSize / 4);
                        island.SetArmies((int)island.GetIslandSize());
                    }
                    else
                    {
                        island.SetOwner(OwnerData.Owner.Player1);
                        island.SetIslandSize(StartingSize);
                        island.SetArmies((int)island.GetIslandSize());
                    }
                }
            }
            else if (difficulty == 2 && totalNum == 3 && mode == 2)
            {
                // At difficulty 2 and 3, the bonus island exists only in mode 2 with three or four
                // players; every other combination becomes neutral.
                island.SetOwner(OwnerData.Owner.Player1);
                island.SetIslandSize(StartingSize / 2);
                island.SetArmies((int)island.GetIslandSize());
            }
            else if (difficulty == 2 && totalNum == 4 && mode == 2)
            {
                island.SetOwner(OwnerData.Owner.Player1);
                island.SetIslandSize(StartingSize);
                island.SetArmies((int)island.GetIslandSize());
            }
            else if (difficulty == 3 && totalNum == 3 && mode == 2)
            {
                island.SetOwner(OwnerData.Owner.Player1);
                island.SetIslandSize(StartingSize / 2);
                island.SetArmies((int)island.GetIslandSize());
            }
            else if (difficulty == 3 && totalNum == 4 && mode == 2)
            {
                island.SetOwner(OwnerData.Owner.Player1);
                island.SetIslandSize(StartingSize * 3 / 4);
                island.SetArmies((int)island.GetIslandSize());
            }
            else
            {
                // For neutral islands, a size of 5 calls SetRandomSize without setting armies
                // here; any other size gets armies equal to its size.
                island.SetOwner(OwnerData.Owner.None);
                if (island.GetIslandSize() == 5)
                {
                    island.SetRandomSize();
                }
                else
                {
                    island.SetArmies((int)island.GetIslandSize());
                }
            }

        }
        else
        {
            island.SetOwner(OwnerData.Owner.None);
            if (island.GetIslandSize() == 5)
            {
                island.SetRandomSize();
            }
            else
            {
                island.SetArmies((int)island.GetIslandSize());
            }

        }
    }



    float maxY;
    float maxX;
    float minY;
    float minX;

    /// <summary>
    /// Holds the island or floating power-up hit on button press; both are stored through the
    /// OwnerData type.
    /// </summary>
    OwnerData possibleSelection;

    /// <summary>
    /// A click fires only when the press and release raycasts both hit the same island or floating
    /// power-up, so releasing over a different object does nothing.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject hitted = MouseRay();

            if (hitted != null && hitted.GetComponent<IslandController>() != null)
            {
                possibleSelection = hitted.GetComponent<IslandController>();
            }
            else if (hitted != null && hitted.GetComponent<FloatingPowerUpController>() != null)
            {
                possibleSelection = hitted.GetComponent<FloatingPowerUpController>();
            }
        }

        else if (Input.GetMouseButtonUp(0))
        {
            GameObject hitted = MouseRay();

            if (hitted != null && hitted.GetComponent<IslandController>() != null)
            {
                IslandController island = hitted.GetComponent<IslandController>();

                if (possibleSelection == island)
                {
                    island.IslandClick();
                }
            }
            else if (hitted != null && hitted.GetComponent<FloatingPowerUpController>() != null)
            {
                FloatingPowerUpController FPU = hitted.GetComponent<FloatingPowerUpController>();

                if (possibleSelection == FPU)
                {
                    FPU.FPUAttack();
                }
            }
        }
        

        // Victory is checked before the AIs act, and power-up timing after.
        if (!isTutorial)
        {
            checkVictory();
        }
     
        
        // Each AI gets a Turn call every frame; player2AI is never null after Awake.
        player2AI.Turn();

        if (player3AI != null)
        {
            player3AI.Turn();
        }
        if (player4AI != null)
        {
            player4AI.Turn();
        }

        if (!isTutorial)
        {
            // Time.time is scaled game time, so at difficulty 2 a 20-second delay passes in 10
            // real seconds.
            if (Time.time > nextPowerUpTime)
            {
                AddPowerUp();
                SetNextPowerUpTime();
            }
        }

    }

    private void SetNextPowerUpTime()
    {
        lastPowerUpTime = Time.time;
        nextPowerUpTime = lastPowerUpTime + (Random.Range(powerUpMinTime, powerUpMaxTime));
    }

    void AddPowerUp()
    {
        // The first power-up, or any power-up when no neutral island exists, is always floating;
        // otherwise Random.Range(0, 2) gives an even chance of a floating one or a bonus on the
        // central neutral island.
        if (firstPowerUp || GetIslands(OwnerData.Owner.None).Length == 0 || Random.Range(0, 2) == 0)
        {
            SpawnFPU();

            firstPowerUp = false;
        }
        else
        {
            IslandController center = GetCentralIsland();
            // GetCentralIsland returns null when every neutral island already has a power-up, and
            // then nothing is added this time.
            if (center == null)
            {
                return;
            }
            if (center.PowerUpAvailable == IslandController.PowerUp.None)
            {
                center.AddPowerUp(IslandController.PowerUp.Random);
            }
        }
    }

    private GameObject MouseRay()
    {
        // A zero-direction ray acts as a point test at the cursor's world position and returns a
        // collider on islandMask there, or null.
        RaycastHit2D hitInfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 1000, islandMask);

        if (hitInfo.collider != null)
        {
            return hitInfo.collider.gameObject;
        }
        else
        {
            return null;
        }
    }

    #region getters
    //Gets FPUs
    public FloatingPowerUpController[] GetAllFPUs()
    {
        return transform.GetComponentsInChildren<FloatingPowerUpController>();
    }


    //Gets Islands
    public IslandController[] GetAllIslands()
    {
        // Any returns every island; any other value filters by exact owner, so the default None
        // yields the neutral islands.
        return GetIslands(OwnerData.Owner.Any);
    }
    public IslandController[] GetIslands(OwnerData.Owner owner = OwnerData.Owner.None)
    {
        if (owner == OwnerData.Owner.Any)
        {
            return transform.GetComponentsInChildren<IslandController>();
        }
        List<IslandController> islands = new List<IslandController>();
        foreach (IslandController island in transform.GetComponentsInChildren<IslandController>())
        {
            if (island.owner == owner)
            {
                islands.Add(island);
            }
        }
        return islands.ToArray();
    }
    public IslandController[] GetIslandsBut(OwnerData.Owner owner)
    {
        List<IslandController> islands = new List<IslandController>();
        foreach (IslandController island in transform.GetComponentsInChildren<IslandController>())
        {
            if (island.owner != owner)
            {
                islands.Add(island);
            }
        }
        return islands.ToArray();
    }
    public IslandController[] GetSelectedIslands()
    {
        List<IslandController> islands = new List<IslandController>();
        foreach (IslandController island in transform.GetComponentsInChildren<IslandController>())
        {
            if (island.IsSelected)
            {
                islands.Add(island);
            }
        }
        return islands.ToArray();
    }
    public IslandController GetCentralIsland()
    {
        List<float> xcoords = new List<float>();
        List<float> ycoords = new List<float>();
        // Averages the positions of all owned islands; LINQ Average throws on an empty sequence,
        // so at least one island must have an owner.
        foreach (IslandController island in GetIslandsBut(OwnerData.Owner.None))
        {
            xcoords.Add(island.transform.position.x);
            ycoords.Add(island.transform.position.y);
        }
        Vector2 centerCoords = new Vector2(xcoords.Average(), ycoords.Average());
        IslandController center = null;
        float nearest = Mathf.Infinity;
        // Picks the neutral island without a power-up that lies nearest to that average; owned
        // islands at (0,0) and (200,0) give the centre (100,0).
        foreach (IslandController island in GetIslands(OwnerData.Owner.None))
        {
            if(island.PowerUpAvailable != IslandController.PowerUp.None)
            {
                continue;
            }
            if (center == null)
            {
                center = island;
                nearest = Vector2.Distance(centerCoords, island.transform.position);
            }
            else
            {
                float dist = Vector2.Distance(centerCoords, island.transform.position);
                if (dist < nearest)
                {
                    center = island;
                    nearest = dist;
                }
            }
        }
        return center;
    }



    //Gets Planes
    public PlaneController[] GetAllPlanes()
    {
        // Unlike GetIslands, None here means no filter and returns every plane.
        return GetPlanes(OwnerData.Owner.None);
    }
    public PlaneController[] GetPlanes(OwnerData.Owner owner = OwnerData.Owner.None)
    {
        if (owner == OwnerData.Owner.None)
        {
            return transform.GetComponentsInChildren<PlaneController>();
        }
        List<PlaneController> planes = new List<PlaneController>();
        foreach (PlaneController plane in transform.GetComponentsInChildren<PlaneController>())
        {
            if (plane.owner == owner)
            {
                planes.Add(plane);
            }
        }
        return planes.ToArray();
    }

    //Gets the island's state after incoming attacks have landed
    public PhantomIslandController GetAfterIncoming(IslandController target)
    {
        List<PlaneController> planes = new List<PlaneController>();
        foreach (PlaneController plane in GetAllPlanes())
        {
            if (plane.Target == target)
            {
                planes.Add(plane);
            }
        }

        // Planes are sorted by DistanceToTarget, nearest first, and ReceiveAttack is applied to
        // the object from MakePhantom in that order.
        planes = planes.OrderBy(t => t.DistanceToTarget()).ToList<PlaneController>();
        PhantomIslandController phantomIsland = target.MakePhantom();

        foreach (PlaneController plane in planes)
        {
            phantomIsland.ReceiveAttack(plane);
        }

        return phantomIsland;
    }
    #endregion

    #region distance
    //Distance formula between two islands
    public float getDistance(IslandController thisIsland, IslandController thatIsland)
    {
        // Only x and y take part; the Vector3 positions convert to Vector2 and drop z.
        return Vector2.Distance(thisIsland.transform.position, thatIsland.transform.position);
    }
    public float getDistance(IslandController island, PlaneController plane)
    {
        return Vector2.Distance(island.transform.position, plane.transform.position);
    }
    #endregion

    private void checkVictory()
    {
        int mode = PlayerPrefsManager.GetMode();
        // Mode 1 is scored as a team of Player1 with Player2; all other modes score Player1 alone.
        if (mode == 1)
        {
            check2v2Victory();
        }
        else
        {
            checkOtherVictory();
        }

    }

    private void check2v2Victory()
    {
        int player1 = 0;
        // total counts only owned islands, so neutral islands never block a win.
        int total = 0;
        foreach (IslandController island in GetAllIslands())
        {
            if (island.owner == OwnerData.Owner.Player1 || island.owner == OwnerData.Owner.Player2)
            {
                player1 += 1;
            }
            if (island.owner != OwnerData.Owner.None)
            {
                total += 1;
            }
        }

        // The loss screen loads only once neither team player has any islands or planes left.
        if (player1 < 1)
        {
            if (GetPlanes(OwnerData.Owner.Player1).Length < 1 && GetPlanes(OwnerData.Owner.Player2).Length < 1)
            {

                LevelManager.LoadLevel("03b Lose Screen");

            }
        }
        else if (player1 == total)
        {
            // A win needs every owned island on the team and no Player3 or Player4 plane
            // remaining; finding one returns, and the check runs again next frame.
            foreach (PlaneController plane in GetAllPlanes())
            {
                if (plane.owner == OwnerData.Owner.Player3 || plane.owner == OwnerData.Owner.Player4)
                {
                    return;
                }
            }
            LevelManager.LoadLevel("03a Win Screen");
        }

    }
    private void checkOtherVictory()
    {
        int player1 = 0;
        int total = 0;
        foreach (IslandController island in GetAllIslands())
        {
            if (island.owner == OwnerData.Owner.Player1)
            {
                player1 += 1;
            }
            if (island.owner != OwnerData.Owner.None)
            {
                total += 1;
            }
        }

        // Player1 loses only when it has no islands and no planes left; the win case likewise
        // waits until no enemy plane remains.
        if (player1 < 1)
        {
            if (GetPlanes(OwnerData.Owner.Player1).Length < 1)
            {
                LevelManager.LoadLevel("03b Lose Screen");
            }
        }
        else if (player1 == total)
        {
            foreach (PlaneController plane in GetAllPlanes())
            {
                if (plane.owner == OwnerData.Owner.Player2 || plane.owner == OwnerData.Owner.Player3 || plane.owner == OwnerData.Owner.Player4)
                {
                    return;
                }
            }

            LevelManager.LoadLevel("03a Win Screen");
        }


    }

    public void BoxSelect(Vector2 startPoint, Vector2 endPoint)
    {
        // Corners may arrive in any drag order. Islands strictly inside, compared by their
        // transform position, are set as selected, while islands outside keep their current
        // selection.
        float minX = Mathf.Min(startPoint.x, endPoint.x);
        float maxX = Mathf.Max(startPoint.x, endPoint.x);
        float minY = Mathf.Min(startPoint.y, endPoint.y);
        float maxY = Mathf.Max(startPoint.y, endPoint.y);

        foreach (IslandController island in GetAllIslands())
        {
            Vector3 position = island.transform.position;
            if (position.x > minX && position.x < maxX &&
                position.y > minY && position.y < maxY)
            {
                island.SetSelection(true);
            }
        }
    }

    public void ClearSelections()
    {
        foreach (IslandController island in GetAllIslands())
        {
            island.SetSelection(false);
        }
    }

    public void PlayerAttack(IslandController target)
    {
        // The send sound plays only if at least one selected island other than the target
        // attacked; selections are cleared either way.
        bool selectWasEmpty = true;
        foreach (IslandController island in GetAllIslands())
        {
            if (island.IsSelected && island != target)
            {
                selectWasEmpty = false;
                island.SendAttack(target);
            }
        }
        if (musicPlayer != null && !selectWasEmpty)
        {
            musicPlayer.PlaySend();
        }
        ClearSelections();
    }


    public void AttackFPU(FloatingPowerUpController fpu)
    {
        // Every selected island sends, and the send sound plays whether or not any island was
        // selected before selections are cleared.
        foreach (IslandController island in GetSelectedIslands())
        {
            island.SendFPUAttack(fpu);
        }

        if (musicPlayer != null)
        {
            musicPlayer.PlaySend();
        }

        ClearSelections();
    }

    public void AttackFPUAI(IslandController island, FloatingPowerUpController fpu)
    {
        // Sends from a single given island and leaves player selections untouched.
        island.SendFPUAttack(fpu);

        if (musicPlayer != null)
        {
            musicPlayer.PlaySend();
        }
    }
    internal void Attack(OwnerData.Owner source, IslandController target)
    {
        // Every island of source that reports HasEnoughToAttack attacks at once; the sound plays
        // even if none did.
        foreach (IslandController island in GetAllIslands())
        {
            if (island.owner == source && island.HasEnoughToAttack) 
            {
                island.SendAttack(target);
            }
        }

        if (musicPlayer != null)
        {
            musicPlayer.PlaySend();
        }
    }

    public void PlayInterceptSound()
    {
        if (musicPlayer != null)
        {
            musicPlayer.PlayExplosion();
        }
    }

}
