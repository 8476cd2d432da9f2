/*
 * Persistent game manager: the first instance keeps itself across scene loads and builds the
 * lookup tables (level names, per-world level pools, character colors). It loads the binary save
 * and the PlayerPrefs settings, and owns player slots, scores, records, music, pausing, spawning
 * and scene changes, which other scripts reach through the static theSkullptor property.
 * Per-player state sits in parallel four-slot arrays indexed 0–3 (pActive, pHuman, pDead, pBrain,
 * pStatus, pColor), while many public spawn and score calls take 1-based player numbers and
 * subtract one. A scene change goes through NewScene, which resets level state, freezes time for
 * gameplay targets and holds activation until WaitForSceneLoad releases it. SpawnPlayers then
 * starts the StartLevel countdown, which unpauses and sets levelStarted. WeHaveAWinner ranks
 * results into the records and calls SaveData after each win, and LoadSavedData reads them back in
 * Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.SceneManagement;

public class SkullptorScript : MonoBehaviour
{
    //---------- GLOBAL REFERENCES -------------//
    //Singleton Construction
    private static SkullptorScript aSkullptor;

    /// <summary>
    /// Lazily resolves the singleton. When nothing is registered yet and the game is running, it
    /// looks up the scene object named "Skullptor", takes its SkullptorScript and marks it to
    /// survive scene loads. That object must exist: GameObject.Find returns null otherwise, and the
    /// GetComponent call on null throws. Outside play mode it returns whatever is stored, which may
    /// be null.
    /// </summary>
    public static SkullptorScript theSkullptor
    {
        get
        {
            if (aSkullptor == null && Application.isPlaying)
            {
                aSkullptor = GameObject.Find("Skullptor").GetComponent<SkullptorScript>();
                DontDestroyOnLoad(aSkullptor.gameObject);
            }
            // Return the singleton reference.
            return aSkullptor;
        }   // end get
    }   // end theSkullptor

    /// <summary>
    /// Creates the Rewired input manager from its prefab once; activeRewiredObject holds the
    /// spawned copy, and its null check stops a second one being made. Awake calls this first,
    /// ahead of the ReInput calls further down.
    /// </summary>
    private void LaunchRewired()
    {
        if (activeRewiredObject == null)
        {
            activeRewiredObject = Instantiate(rewiredObject);
        }
    }

    /// <summary>
    /// Counter that this class only resets, to 0, in FinishSceneLoad once each new scene is active.
    /// </summary>
    public int bitCount;
    /// <summary>
    /// The one-time setup runs only for the first instance; any later instance is destroyed. Order
    /// matters: LoadSavedData fills worldUnlocks before InitRandLevList reads it, and each UI
    /// prefab field is overwritten with its spawned instance, so later GetComponent calls act on
    /// the live objects. The code after the if/else runs for every instance, including one being
    /// destroyed, because Destroy only takes effect at the end of the frame.
    /// </summary>
    void Awake()
    {
        if (aSkullptor == null)
        {
            LaunchRewired();
            // Save file path under Unity's persistent data folder; SaveData, LoadSavedData and
            // ClearData all use it.
            fileLocation = Application.persistentDataPath + "/bugInfo.dat";
            // The prefab reference is replaced by the spawned instance, so from here on
            // theOneMenuSky means the scene object that FinishSceneLoad shows on menu screens;
            // DontDestroyOnLoad keeps it through loads.
            theOneMenuSky = Instantiate(theOneMenuSky, new Vector3(0, -3, 0), Quaternion.identity);
            DontDestroyOnLoad(theOneMenuSky);
            // Must run before InitRandLevList below, which reads worldUnlocks, and before any
            // record array is read. It also sets chosenRes and starts the camera-size coroutine.
            LoadSavedData();

            // Character index per slot, copied into each spawned beetle and used to index
            // colorList; all four start at 0 until set.
            pColor = new int[4];
            // Keeps an inspector-filled pActive; only an empty array is replaced with four false
            // slots.
            if (pActive.Length < 1)
            {
                pActive = new bool[4];
            }

            // Seeds the last-known mouse position so CursorLogic does not treat the first frame as
            // movement.
            mousePos = ReInput.controllers.Mouse.screenPosition;

            // Each overlay is spawned once at (0, 25, -10) and the field keeps the instance;
            // UISliderScript calls later slide these instances in and out.
            activeWinBanner = Instantiate(winBannerObject, new Vector3(0, 25, -10), Quaternion.identity);
            whoPausedBar = Instantiate(whoPausedBar, new Vector3(0, 25, -10), Quaternion.identity);
            unPauseBar = Instantiate(unPauseBar, new Vector3(0, 25, -10), Quaternion.identity);
            reStartBar = Instantiate(reStartBar, new Vector3(0, 25, -10), Quaternion.identity);
            setLevelBar = Instantiate(setLevelBar, new Vector3(0, 25, -10), Quaternion.identity);
            setWorldBar = Instantiate(setWorldBar, new Vector3(0, 25, -10), Quaternion.identity);
            setRulesBar = Instantiate(setRulesBar, new Vector3(0, 25, -10), Quaternion.identity);
            setFightersBar = Instantiate(setFightersBar, new Vector3(0, 25, -10), Quaternion.identity);
            quitBar = Instantiate(quitBar, new Vector3(0, 25, -10), Quaternion.identity);
            rematchBar = Instantiate(rematchBar, new Vector3(0, 25, -10), Quaternion.identity);
            nextBar = Instantiate(nextBar, new Vector3(0, 25, -10), Quaternion.identity);
            pupupHighscore = Instantiate(pupupHighscore, new Vector3(0, 25, -10), Quaternion.identity);
            timeUpBanner = Instantiate(timeUpBanner, new Vector3(0, 25, -10), Quaternion.identity);
            unlockNotificator = Instantiate(unlockNotificator, new Vector3(0, 25, -10), Quaternion.identity);

            // Button prompts and the control list are spawned the same way; the control list
            // starts at y -50, and StartLevel slides it to the origin.
            aPrompt = Instantiate(aPrompt, new Vector3(0, 25, -10), Quaternion.identity);
            bPrompt = Instantiate(bPrompt, new Vector3(0, 25, -10), Quaternion.identity);
            controlList = Instantiate(controlList, new Vector3(0, -50, 0), Quaternion.identity);
            dropBar = Instantiate(dropBar, new Vector3(0, 25, 0), Quaternion.identity);

            // Per-slot arrays for slots 0 to 3. pBrain and pStatus start with null entries until
            // beetles and health bars are assigned.
            pDead = new bool[4];
            pWinner = new bool[4];
            pHuman = new bool[4];
            pBrain = new SteadyBeetCon[4];
            pStatus = new HealthBarScript[4];

            // Once this is set, Awake on any other instance takes the destroy branch below.
            aSkullptor = this;
            animer = GetComponent<AnimationistScript>();

            DontDestroyOnLoad(aSkullptor.gameObject);
            InitColorList();

            // Both tables are keyed by the SCENE_ build-index constants declared further down.
            ListArenaLevels();
            NameAllLevels();

            // char.GetNumericValue('0') is 0.0, so charZeroValue is 0.
            charZeroValue = (int)char.GetNumericValue('0');

            matchType = MATCHTYPE_NULL;

            // With LAYER_BUG 12 and LAYER_BUGSPLOSION 15 this is 4096 | 32768 = 36864.
            // FindFreeSpawnpoint uses it to reject spawn points with a beetle or explosion nearby.
            detectLayermask = beetLayerCheck | boomLayerCheck; //Raycast check layer mask includes termites and explosions
            // Reads worldUnlocks, so it has to follow LoadSavedData.
            InitRandLevList();
            // Push forces read by other scripts; Awake overwrites any inspector value with these
            // numbers.
            normalForce = 2000;
            strongForce = 6000;
            ultraForce = 14000;
            airStrikeForceMod = 0.9f;
            // Plugging in or removing any pad reruns SetKeyboardPlayer, so the keyboard maps
            // follow the first player without a pad.
            ReInput.ControllerConnectedEvent += OnControllerConnected;
            ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
            SetKeyboardPlayer();

            //------Framerate for Mobile testing--------
            Application.targetFrameRate = 300;

        }   // end if (aSkullptor == null)
        else if (this != aSkullptor)
        {
            // Duplicate instance: it is destroyed at the end of the frame, and the lines after
            // this block still run for it this time.
            Destroy(gameObject);
        }   // end else (this != aSkullptor)

        // Reads musicEnabled; for the first instance that is the value LoadSavedData just took
        // from PlayerPrefs.
        if(musicEnabled)
        {
            musicAudioChannel.loop = true;
        }

        // Only ever sets keyboardMode to true, when no joystick names are reported; this method
        // never sets it back to false.
        if(Input.GetJoystickNames().Length == 0)
        {
            keyboardMode = true;
        }
        // Five score slots, index 0 plus one per player, so player number p (1 to 4) uses index p
        // directly, as SpawnPlayers, UpdateMatchScore and CheckWinner do.
        matchScore = new int[5];
        playerScore = new int[5];
        playerScoreBoard = new Animator[5];
        ResetScores();
    }   // end Awake()

    /// <summary>
    /// Gates idle handling: BeginIdleCount only starts timers, and TimeoutTimeUp only hands a
    /// beetle to a bot, when this is true; the latter also needs MATCHTYPE_PARTY.
    /// </summary>
    public bool partyMode = true;

    //------------ CAMERA INFO ----------------//
    public float camSizeFactor = 1;

    //------------GENERAL USE INFO -------------//
    public bool sceneIsMenu = true;

    //------------INTERFACE -------------//
    public int mainMenuLastSelected;
    public AnimationistScript animer;

    //-------------- PLAYERS -------------//
    public int[] mpLevelPlaylist = new int[10];
    /// <summary>
    /// Fixed opening sequence of multiplayer scenes, filled by InitData only on a fresh or reset
    /// save; MPSetNextLevel takes from its front while the world is random and the list is not
    /// empty.
    /// </summary>
    List<int> demoStarterLevels = new List<int>();
    /// <summary>
    /// In survival, SpawnPlayers seeds every active player's matchScore with this value.
    /// </summary>
    public int matchCap = 3;
    public int selectingPlayer = -1;

    //----------------SPAWNING--------------//
    public List<Transform> playerSpawnPoints = new List<Transform>();
    /// <summary>
    /// Draw pool copied from playerSpawnPoints. Picks are removed so players placed in one round
    /// land apart, and CheckRefillSpawnPoints refills it once fewer than four remain.
    /// </summary>
    public List<Transform> unusedSpawnPoints = new List<Transform>();
    /// <summary>
    /// One spawn point per slot (0–3) for tutorial, arena, frenzy, adventure and open modes, used
    /// by SpawnPlayers, JoinParty and GetRezSpot.
    /// </summary>
    public Transform[] fixedSpawn = new Transform[4];//For simple return to starting point settings.
    List<int> demoUnused = new List<int>();

    //-------------------------- HAZARDS ---------------------//
    public float airStrikeForceMod = 0.9f;

    //-------------------PHYSICS LAYER DEFS -------------------//
    public const float ACID_DROP_RATE = 9f;
    /// <summary>
    /// Unity physics layer numbers. Masks are built as 1 &lt;&lt; layer, as for beetLayerCheck or
    /// SpawnClone's terrain check, so these must match the project's layer settings.
    /// </summary>
    public const int LAYER_DEFAULT = 0; //DO NOT change
    public const int LAYER_BUG = 12;
    public const int LAYER_LEGS = 8;
    public const int LAYER_GROUND = 14;
    public const int LAYER_WALL = 19;
    public const int LAYER_HAZARD = 17;
    public const int LAYER_IMMUNITY = 22;
    public const int LAYER_ATMOSPHERE = 11;
    public const int LAYER_SYSTEM = 25;
    public const int LAYER_ARENABOUNDS = 26;
    public const int LAYER_BUGSPLOSION = 15;
    public const int LAYER_FEELER = 23;
    public const int LAYER_FEELER_TROUBLE = 24;
    public const int LAYER_NONSOLID_HAZARD = 18;
    public const int LAYER_MISC_TERRAIN = 13;
    /// <summary>
    /// Single-layer masks, combined into detectLayermask in Awake.
    /// </summary>
    int beetLayerCheck = 1 << LAYER_BUG;
    int boomLayerCheck = 1 << LAYER_BUGSPLOSION;
    int detectLayermask;

    //--------------------WORLD CONSTANTS -------------------//
    //These constants are for the level code. It will be converted to world constants for anything else.
    public const int WORLD_RANDOM = 0;
    /// <summary>
    /// World numbers index multiplayerLevels, worldUnlocks, arenaClears and the first dimension of
    /// every record array, and currWorld holds one of them. AddMPLevels adds its lists in exactly
    /// this numeric order, so multiplayerLevels[WORLD_X] is world X's pool.
    /// </summary>
    public const int WORLD_JUNGLE = 1;
    public const int WORLD_DEEPFOREST = 2;
    public const int WORLD_URBAN = 3;
    public const int WORLD_GHOSTLANDS = 4;
    public const int WORLD_DESERT = 5;
    public const int WORLD_FACTORY = 6;
    public const int WORLD_MAW = 7;
    public const int WORLD_SKY = 8;
    public const int WORLD_SLATE = 9;

    //-------------------RESOLUTION CONSTANTS ------------------//
    public int chosenRes;
    /// <summary>
    /// Values of chosenRes, stored under the PlayerPrefs key "Resolution"; CamSizeFollowthrough
    /// turns each into camSizeFactor.
    /// </summary>
    public const int RES_AUTO_STRETCH = 0;
    public const int RES_AUTO_BOX = 1;
    public const int RES_360_X_450 = 2;
    public const int RES_720_X_900 = 3;
    public const int RES_1080_X_1380 = 4;
    public const int RES_1440_X_1800 = 5;
    public const int RES_1800_X_2250 = 6;
    public const int RES_VVVVVV = 7;

    //---------------------CHARACTER CONSTANTS ------------------//
    public int[][] charSlot;
	/// <summary>
	/// When true, SaveData also calls SteamSave on the SteamScript component of this object.
	/// </summary>
	public bool steamActive;

    public Material[] matArray;
    /// <summary>
    /// Selected world number (a WORLD_ constant); WORLD_RANDOM makes MPSetNextLevel and
    /// GetChampScreen draw a world instead.
    /// </summary>
    public int currWorld;
    /// <summary>
    /// Read position in mpLevelPlaylist for MP_SELECT_PLAYLIST; it wraps to 0 at the array's end or
    /// at an empty (0) slot.
    /// </summary>
    public int mpLevelPlaylistPosition = 0;

    /// <summary>
    /// Per-world pools of scenes not yet played, built by AddMPLevels with an empty list at index 0
    /// so the index equals the WORLD_ constant. MPSetNextLevel removes each scene it picks and
    /// rebuilds everything once a world's pool is empty. Null until AddMPLevels first runs.
    /// </summary>
    List<List<int>> multiplayerLevels;
    /// <summary>
    /// Scarab palette: list One (six colors) feeds the first animated color. Two, Three and Four
    /// are read with one shared random index, so those three lists must keep equal lengths.
    /// </summary>
    private List<Color> scarabColorsOne;
    private List<Color> scarabColorsTwo;
    private List<Color> scarabColorsThree;
    private List<Color> scarabColorsFour;
    /// <summary>
    /// Current interpolated scarab colors, written by the shifter coroutines and copied into entry
    /// 9 of colorList and nrgColorList every 0.1 s.
    /// </summary>
    public Color scarabCurrenOne;
    public Color scarabCurrenTwo;
    public Color scarabCurrenThree;
    public Color scarabCurrenFour;

    public int[] pColor;
    /// <summary>
    /// Whether each slot (0–3) takes part. Spawning, respawning and the rematch option all check
    /// it, and RecalcActivePlayers counts it into playersActive.
    /// </summary>
    public bool[] pActive;
    /// <summary>
    /// Whether a person rather than a bot controls the slot; set by ResetIdleTimeout and JoinParty,
    /// cleared by ResetActivePlayers.
    /// </summary>
    public bool[] pHuman;
    /// <summary>
    /// Count of true pActive entries from RecalcActivePlayers. playersActive - 1 selects the
    /// team-size row of every record array, so it must be 1 to 4 whenever records are read or
    /// written.
    /// </summary>
    public int playersActive = 0;
    public bool[] pDead;
    /// <summary>
    /// Set by CheckWinner for the winning slot after all four are cleared.
    /// </summary>
    public bool[] pWinner;
    /// <summary>
    /// Arena level 0–7 within the world; the third index of arenaTimesNormal and
    /// arenaPlayersNormal.
    /// </summary>
    public int challengeLevel;
    /// <summary>
    /// Character numbers of the active slots packed to the front, -1 for empty places; stored
    /// beside each new record as its team.
    /// </summary>
    public int[] challengeTeam;
    /// <summary>
    /// Kill count of the finished frenzy run, copied from levelManager in WeHaveAWinner before it
    /// is ranked.
    /// </summary>
    public int enduranceKills;
    /// <summary>
    /// Live beetle controller per slot, set by SpawnBeetle. Several coroutines poll until an entry
    /// is non-null before acting on it.
    /// </summary>
    public SteadyBeetCon[] pBrain;
    /// <summary>
    /// Health bar per slot. Spawn code activates it and DropPlayer hides it, so an entry must be
    /// assigned before either runs.
    /// </summary>
    public HealthBarScript[] pStatus;
    public Animator[] playerScoreBoard;

    public int[] playerScore; //Score for current set
    public int[] matchScore; //Score for current match, every time a level ends the second score is added to the match score and reset
    /// <summary>
    /// 0-based slot of the last winner found by CheckWinner.
    /// </summary>
    public int multiplayerWinner;
    /// <summary>
    /// Display names indexed by scene build index, 601 entries, with "No Name" for any index not
    /// set in NameAllLevels.
    /// </summary>
    public List<string> levelNames;

    /// <summary>
    /// Beetle template instantiated for every player and clone; each copy is configured and then
    /// switched on with SetActive(true).
    /// </summary>
    public Transform blankPlayer;
    public Transform scoreHealer;
    /// <summary>
    /// Camera controller of the current scene. CamSizeFollowthrough waits until it is set, and the
    /// reviver, pickup, shake and timing code read its fields.
    /// </summary>
    public MovingCameraScript theCamera;

    /// <summary>
    /// Countdown markers made by StartLevel, updated by Countdown and destroyed when the count
    /// reaches 0, or straight away when the mode has no count.
    /// </summary>
    List<GameObject> cDownersList;

    //------------------- GAMEMODE & LEVEL INFO -------------------//
    public const int MPHEAL_FULL = 0;
    /// <summary>
    /// Values of mpScoreHeal; InitData defaults it to MPHEAL_FULL.
    /// </summary>
    public const int MPHEAL_NONE = 1;
    public const int MPHEAL_PART = 2;

    /// <summary>
    /// Interface frame of the current scene. PauseGame opens its pause screen and SpawnBeetle reads
    /// p1Display from it outside open matches, so it must be set again after NewScene clears it.
    /// </summary>
    public FrameScript currentFrameGUI;
    public int enemyAmount;
    /// <summary>
    /// NewScene sets this and spawnCalls to the number of active slots; enemyAmount is reset to 0
    /// there.
    /// </summary>
    public int livingPlayers;
    public int spawnCalls;

    //------------------- MULTIPLAYER SELECT SETTINGS ----------- //
    public const int MP_SELECT_SHUFFLE = 0;
    /// <summary>
    /// Values of mpLevelSelectStyle used by MPSetNextLevel; party matches always take the shuffle
    /// path.
    /// </summary>
    public const int MP_SELECT_PLAYLIST = 1;

    //---------------------UNLOCKABLE CONTENT -------------------//
    public bool[] charUnlocks;
    /// <summary>
    /// Indexed by WORLD_ constant, ten entries on a fresh save with 0 to 5 unlocked;
    /// InitRandLevList, GetChampScreen, MPSetNextLevel and StartPlaylist read it.
    /// </summary>
    public bool[] worldUnlocks;
    /// <summary>
    /// Twenty flags on a fresh save, saved and loaded with the rest.
    /// </summary>
    public bool[] tutClears;

    //---------------------SETTINGS -------------------------//
    //General Game Values
    public int mpPowerupFreq;
    /// <summary>
    /// These multiplayer options, with mpPowerupFreq above, are each written by SaveData and
    /// restored by LoadSavedData.
    /// </summary>
    public int mpMatchtype;
    public bool mpMovingLevelsActive = false;
    public int mpMatchCap;
    public int mpTimeLimit;
    public int mpBotAmount;
    public int mpGameCap;
    public int mpLevelSelectStyle;
    public int partyCap;
    public int mpScoreHeal;

    //ARENA SCORES
    public bool[] arenaClears;
    /// <summary>
    /// Per world, set when an ultra run ranks on the world's last level; that also marks
    /// arenaClears for the world.
    /// </summary>
    public bool[] arenaClearsUltra;
    /// <summary>
    /// Top-three teams per [world][team size - 1][level 0–7][rank 0–2][member 0–3], -1 in unused
    /// member places; kept in step with arenaTimesNormal.
    /// </summary>
    public int[][][][][] arenaPlayersNormal;
    /// <summary>
    /// Ultra counterpart without the level index: [world][team size - 1][rank][member].
    /// </summary>
    public int[][][][] arenaPlayersUltra;
    /// <summary>
    /// Best times per [world][team size - 1][level][rank], lowest first; 1000 marks an empty rank.
    /// </summary>
    public float[][][][] arenaTimesNormal;
    /// <summary>
    /// Best ultra run totals per [world][team size - 1][rank], 1000 when empty.
    /// </summary>
    public float[][][] arenaTimesUltra;

    //ENDURANCE SCORES
    public int[][][][] endurancePlayersNormal;
    /// <summary>
    /// Frenzy teams per [world][team size - 1][rank][member], -1 when empty; the Normal table has
    /// the same shape.
    /// </summary>
    public int[][][][] endurancePlayersUltra;
    /// <summary>
    /// Best frenzy kills per [world][team size - 1][rank], highest first, 0 when empty; a new score
    /// must be strictly higher than an entry to take its place.
    /// </summary>
    public int[][][] enduranceKillsNormal;
    public int[][][] enduranceKillsUltra;

    //---------------------PLAYER STATS -------------------//
    public int statMatchesFinished = 0; //How many match ends the player has seen.
    public int statSkyDeaths = 0; //How many times the player has fallen into the killfloor.
    public int statUltraDeaths = 0; //How many times the player has been murdered by an ultra.
    public int statImpactDeaths = 0; //How many times the player has been murdered by a player's charge.
    public int statAllDeaths = 0; //How many times the player has died.

    //-------------UNLOCKES------------------//
    public int mawUnlockProg;
    public int factoryUnlockProg;
    //---------ACHIEVEMENTS -----------------//
    public int rupeesGot;
    /// <summary>
    /// Achievement flags, saved and restored one to one with BeetleData fields.
    /// </summary>
    public bool achSoloSensei;
    public bool achFlip;
    public bool achBossTrech;
    public bool achNoTox;
    public bool achShootVW;
    public bool achNoFlight;
    public bool achAllFlight;
    public bool achVVVVVVSkel;
    public bool achMinioncide;
    public bool achSenseiFirst;

    string fileLocation;
    /// <summary>
    /// Save format number written into each file; LoadSavedData discards a file whose number
    /// differs and starts from fresh defaults.
    /// </summary>
    private static int VERSION_CURRENT = 4;

    //-------------- SYSTEM OPTIONS -------------//
    public int difficulty = 1;
    /// <summary>
    /// From PlayerPrefs "Music"; when false, PlaySong records the song without playing it.
    /// </summary>
    public bool musicEnabled;
    /// <summary>
    /// From PlayerPrefs "SFX"; Update turns the SFX AudioSource on or off to match each frame, and
    /// PlaySound checks it as well.
    /// </summary>
    public bool sfxEnabled;
    /// <summary>
    /// From "ControlReminder"; lets StartLevel show the control list the first time.
    /// </summary>
    public bool controlReminders;
    /// <summary>
    /// From "PauseGuard"; makes PauseGame demand a quarter-second hold of the pause button.
    /// </summary>
    public bool pauseGuard;
    public bool rumbleActive;
    public bool keyboardMode;
    /// <summary>
    /// Selects the ultra record tables and the ultra pause layouts in arena and frenzy.
    /// </summary>
    public bool ultraMode;

    //===================AUDIO CONTROL===========================//
    //------------System Channels-------------//
    public AudioSource musicAudioChannel;
    public AudioSource sfxAudioChannel;

    //------------- MUSIC -------------//
    public AudioClip[] song;
    /// <summary>
    /// Index into song of the loaded clip. SONG_NONE (0) forces PlaySong to reload, and StopMusic
    /// sets -1.
    /// </summary>
    public int currentSong;
    /// <summary>
    /// Shuffled song indices built by StartPlaylist; playlistPosition points at the song playing.
    /// </summary>
    public List<int> playlist;
    public int playlistPosition;
    /// <summary>
    /// Keeps StartPlaylist from reshuffling mid-play and tells scene loads to carry the playlist
    /// over.
    /// </summary>
    public bool playlistIsPlaying;
    /// <summary>
    /// Seconds into the current song, counted in unscaled time by SongSwitcher.
    /// </summary>
    public float songTimer; //Helps savethe playlist mid switch.
    /// <summary>
    /// songTimer saved by TransferPlaylist, so the next SongSwitcher resumes from it instead of 0.
    /// </summary>
    float previousSongProgress;
    bool carryoverSong = false;
    /// <summary>
    /// True while a SongSwitcher runs; ResumeSongSwitcher checks it so a second one is not started.
    /// </summary>
    bool songSwitcherInProgress = false;
    /// <summary>
    /// Song ids are indices into the song clip array.
    /// </summary>
    public const int SONG_RANDOM = -1;
    public const int SONG_NONE = 0;
    public const int SONG_DEMO = 1;
    public const int SONG_FANFARE = 2;
    public const int SONG_HORRORVACUI = 3;
    public const int SONG_PEACOCKLORDS = 4;
    public const int SONG_SKY_WORLD = 5;
    public const int SONG_BUG_GUTS = 6;
    public const int SONG_DEEP = 7;
    public const int SONG_ROADKILL = 8;
    public const int SONG_FLIGHT = 9;
    public const int SONG_REQUIEM = 10;
    public const int SONG_WANDERBUG = 11;
    public const int SONG_MISCHIF = 12;
    public const int SONG_GLOW = 13;
    public const int SONG_FRACTURE = 14;
    public const int SONG_DIVEBOMB = 15;
    public const int SONG_KILLERBUGS = 16;
    public const int SONG_BTSOC = 17;
    public const int SONG_HAZARD = 18;
    public const int SONG_WINGED_WARRIORS = 19;
    public const int SONG_EXOSKEL = 20;

    //------------- SOUNDS ------------//
    public AudioClip sfxTerrainDamage;
    public AudioClip sfxBranchBreak;
    public AudioClip sfxTutorialChecklist;
    public AudioClip sfxRespawn;
    public AudioClip sfxCorpseBlop;
    public AudioClip sfxCorpseBlupup;
    public AudioClip sfxCantDash;
    public AudioClip sfxFruitSplat;
    public AudioClip sfxBigsplosion;
    public AudioClip sfxCancelAttack;
    public AudioClip sfxHadoLaunch;
    public AudioClip sfxHadoBounce;
    public AudioClip sfxHadoReady;
    public AudioClip sfxHadoPop;
    public AudioClip sfxThunder;
    public AudioClip sfxRupee;
    public AudioClip sfxForcebombCount;
    public AudioClip sfxWhiplash;
    public AudioClip sfxPupGot;
    public AudioClip sfxLand;
    public AudioClip sfxCountdownSound;
    public AudioClip sfxCountdownEnd;
    public AudioClip sfxClashStrong;
    public AudioClip sfxClashUltra;
    public AudioClip sfxTutSucess;
    public AudioClip sfxPointTally;
    public AudioClip sfxStartFlight;
    public AudioClip sfxMenuMove;
    public AudioClip sfxMenuBack;
    public AudioClip sfxMenuSelect;
    public AudioClip sfxTextTap;

    //------------------CONTROLS ----------------//
    public float normalForce;
    public float strongForce;
    public float ultraForce;
    /// <summary>
    /// Latch so ControlerDetached starts WaitForController only once; this class never sets it back
    /// to false.
    /// </summary>
    bool detachDetected;

    //========================= REWIRED BUTTONS ==========================//
    public const int ACTION_MENU_START = 18; //Basic Menu Navigation
    /// <summary>
    /// Rewired action ids passed to Player.GetButton and GetAxis; they must match the action ids
    /// defined in the Rewired input manager.
    /// </summary>
    public const int ACTION_MENU_CONFIRM = 0; //Basic Menu Navigation
    public const int ACTION_MENU_HORZ = 1; //Basic Menu Navigation
    public const int ACTION_MENU_VERT = 2; //Basic Menu Navigation
    public const int ACTION_MENU_BACK = 3; //Basic Menu Navigation
    public const int ACTION_MENU_TOGGLE = 4; //Toggle between item config and world select in versus pause screen.

    public const int ACTION_FIGHT_HORNUP = 5;
    public const int ACTION_FIGHT_HORNDOWN = 6;
    public const int ACTION_FIGHT_HORNAXIS = 7;
    public const int ACTION_FIGHT_WING = 8;
    public const int ACTION_FIGHT_PAUSE = 9;
    public const int ACTION_FIGHT_CANCELATTACK = 10;
    public const int ACTION_FIGHT_STICKCANCEL = 15;
    public const int ACTION_FIGHT_CANCELFLIGHT = 11;
    public const int ACTION_FIGHT_QUICKTURN = 12;
    public const int ACTION_FIGHT_BODYHORZ = 13;
    public const int ACTION_FIGHT_BODYVERT = 14;

    /// <summary>
    /// Rewired input manager prefab; LaunchRewired keeps its spawned copy in activeRewiredObject.
    /// </summary>
    public Rewired.InputManager rewiredObject; //REWIRED
    public Rewired.InputManager activeRewiredObject;

    //--------------- OBJECTS & PREFABS ---------------------//
    public GameObject theOneMenuSky;
    /// <summary>
    /// Effect shown at a respawn point during the delay before a beetle appears.
    /// </summary>
    public GameObject spawnPointPulse;
    public GameObject afterImage;
    public GameObject beetCorpse;
    public GameObject countdowner;
    public GameObject playerIdentifier;
    public GameObject winnerSpotlight;
    public GameObject beetBotSensor;
    public GameObject powerup;
    public GameObject retryQuitMenu;
    public GameObject unlockNotificator;

    public GameObject winBannerObject;
    /// <summary>
    /// Spawned copy of winBannerObject; its Animator "Winner" integer selects which winner is
    /// shown.
    /// </summary>
    public GameObject activeWinBanner;
    public GameObject whoPausedBar;
    public GameObject unPauseBar;
    public GameObject reStartBar;
    public GameObject setLevelBar;
    public GameObject setWorldBar;
    public GameObject setRulesBar;
    public GameObject setFightersBar;
    public GameObject quitBar;
    public GameObject rematchBar;
    public GameObject nextBar;
    public GameObject timeUpBanner;
    public GameObject aPrompt;
    public GameObject bPrompt;
    public GameObject controlList;

    public GameObject dropBar;

    /// <summary>
    /// Spawned high-score tab: PauseGame fills it and slides it in, and the Compare methods tell it
    /// the new score's rank.
    /// </summary>
    public GameObject pupupHighscore;

    //-------------Pause screen Assets ----------------//
    public GameObject mainPauseScreen;
    public GameObject tutorialPauseScreen;
    public GameObject partyPauseScreen;

    //-------------- COLOR CONFIGURATIONS -----------//

    //Body first then accent. Color array index determines order.
    public List<Color[]> colorList;
    /// <summary>
    /// Four energy colors per entry. Entries are added alongside colorList, though entry 4 differs
    /// between the two lists (see InitColorList).
    /// </summary>
    public List<Color[]> nrgColorList;
    /// <summary>
    /// Three acid colors filled by InitColorList.
    /// </summary>
    public Color[] acidColors;
    public Color[] worldDustColors;

    //--------------TOUGHNESS -----------//
    public const int TOUGH_NODEATH = 0;
    /// <summary>
    /// Values of mpToughness; LoadSavedData raises any loaded value below TOUGH_NORMAL to
    /// TOUGH_NORMAL.
    /// </summary>
    public const int TOUGH_NODAM = 1;
    public const int TOUGH_NORMAL = 2;
    public const int TOUGH_HEALTHDEATH = 3;
    public const int TOUGH_ONEHIT = 4;

    //--------------Tutorial Stats -----------//
    public int matchType;
    /// <summary>
    /// Values of matchType; spawning, pausing, dropping, game over and scene loading all branch on
    /// it.
    /// </summary>
    public const int MATCHTYPE_NULL = 0;
    public const int MATCHTYPE_TUTORIAL = 1;
    public const int MATCHTYPE_PARTY = 2;
    public const int MATCHTYPE_SURVIVAL = 3;
    public const int MATCHTYPE_KILLCOUNT = 4;
    public const int MATCHTYPE_ARENA = 5;
    public const int MATCHTYPE_FRENZY = 6;
    public const int MATCHTYPE_ADVENTURE = 7;
    public const int MATCHTYPE_OPEN = 8;



    public bool controllerMapCleared;
    //--------------CONTROLS -----------//
    float timeoutTime = 30f;
    /// <summary>
    /// Per slot (0–3), whether BeginIdleCount already started that player's idle timer; NewScene
    /// clears all four.
    /// </summary>
    bool[] countingStarted = new bool[4];

    public int charZeroValue;

    //------------ LEVEL STATUS ---------//
    public bool levelStarted;
    /// <summary>
    /// Set by WeHaveAWinner and Victory; the respawn coroutines check it so no beetle appears after
    /// the end. NewScene clears it.
    /// </summary>
    public bool levelEnded;
    public bool beetlesGenerated;
    /// <summary>
    /// Set by PauseGame and cleared by UnPauseGame; each pause also sets Time.timeScale to 0.
    /// </summary>
    public bool gamePaused;
    /// <summary>
    /// Set by FreezeGame (time stopped, no pause screen) and cleared by UnPauseGame;
    /// DeathRumbleFollowthrough stops when this or gamePaused is set.
    /// </summary>
    public bool gameFroze;

    //---------------CLOCK-----------------//
    public float timeLimit;
    public bool countUp;
    public bool timerActive;
    public bool timerRunning;
    /// <summary>
    /// When set, WeHaveAWinner copies the camera timer into totalTime, which CompareUltraArena
    /// ranks.
    /// </summary>
    public bool timerMultiLevel;
    public float totalTime;

    /// <summary>
    /// Set the first time StartLevel shows the control list and never cleared in this class, so the
    /// list shows at most once per run.
    /// </summary>
    bool shownControlList;

    //------------ SCENE CONSTANTS --------------//
    public const int SCENE_GAMELOADER = 1;
    /// <summary>
    /// Scene build indices from the build settings; MPSetNextLevel, NewScene and the pause and
    /// spawn checks compare the active scene's buildIndex against them.
    /// </summary>
    public const int SCENE_EA_WELCOME = 21;
    public const int SCENE_MAIN = 2;
    public const int SCENE_OLDTUTORIAL = 22;
    public const int SCENE_OPTIONS = 5;
    public const int SCENE_MP_SCORE = 25;
    public const int SCENE_CHAMP_RAND = 12;
    public const int SCENE_CHAMP_DEEPWOOD = 108;
    public const int SCENE_CHAMP_DESERT = 109;
    public const int SCENE_CHAMP_GHOSTLANDS = 110;
    public const int SCENE_CHAMP_PAINFOREST = 111;
    public const int SCENE_CHAMP_SLATE = 112;
    public const int SCENE_CHAMP_URBAN = 113;
    public const int SCENE_CHAMP_SKY = 218;
    public const int SCENE_CHAMP_MAW = 217;
    public const int SCENE_CHAMP_FACTORY = 216;

    public const int SCENE_CONFIG_MULTIPLAYER_1 = 7;
    public const int SCENE_CONFIG_MULTIPLAYER_2 = 35;
    public const int SCENE_CONFIG_MULTIPLAYER_3 = 104;
    public const int SCENE_CONFIG_CHALLENGE_1 = 13;
    public const int SCENE_CONFIG_CHALLENGE_2 = 105;
    public const int SCENE_CONFIG_CHALLENGE_3 = 33;
    public const int SCENE_DEBUGSPEED = 30;
    public const int SCENE_TUTORIAL_SELECT = 95;
    public const int SCENE_CLEARALL = 96;
    public const int SCENE_CREDITS = 107;
    public const int SCENE_TUTORIAL_01 = 85;
    public const int SCENE_TUTORIAL_02 = 86;
    public const int SCENE_TUTORIAL_03 = 87;
    public const int SCENE_TUTORIAL_04 = 88;
    public const int SCENE_TUTORIAL_05 = 89;
    public const int SCENE_TUTORIAL_06 = 90;
    public const int SCENE_TUTORIAL_07 = 91;
    public const int SCENE_TUTORIAL_08 = 92;
    public const int SCENE_TUTORIAL_09 = 93;
    public const int SCENE_TUTORIAL_10 = 94;
    public const int SCENE_TUTORIAL_11 = 98;
    public const int SCENE_TUTORIAL_12 = 99;
    public const int SCENE_TUTORIAL_13 = 100;
    public const int SCENE_TUTORIAL_14 = 101;
    public const int SCENE_TUTORIAL_15 = 102;
    public const int SCENE_TUTORIAL_16 = 103;

    /// <summary>
    /// SCENE_ADVENTURE_LEVEL_1 and SCENE_ARENA_JUNGLE_1 are both 3, so levelNames[3] holds the
    /// arena name written later in NameAllLevels.
    /// </summary>
    public const int SCENE_ADVENTURE_LEVEL_1 = 3;
    public const int SCENE_ADVENTURE_LEVEL_2 = 14;
    public const int SCENE_ADVENTURE_LEVEL_3 = 15;

    public const int SCENE_ARENA_LEVEL_SELECT = 106;

    public const int SCENE_ARENA_JUNGLE_1 = 3;
    public const int SCENE_ARENA_JUNGLE_2 = 16;
    public const int SCENE_ARENA_JUNGLE_3 = 17;
    public const int SCENE_ARENA_JUNGLE_4 = 18;
    public const int SCENE_ARENA_JUNGLE_5 = 19;
    public const int SCENE_ARENA_JUNGLE_6 = 20;
    public const int SCENE_ARENA_JUNGLE_7 = 114;
    public const int SCENE_ARENA_JUNGLE_8 = 115;
    public const int SCENE_ARENA_DEEPWOOD_1 = 117;
    public const int SCENE_ARENA_DEEPWOOD_2 = 118;
    public const int SCENE_ARENA_DEEPWOOD_3 = 119;
    public const int SCENE_ARENA_DEEPWOOD_4 = 120;
    public const int SCENE_ARENA_DEEPWOOD_5 = 121;
    public const int SCENE_ARENA_DEEPWOOD_6 = 122;
    public const int SCENE_ARENA_DEEPWOOD_7 = 123;
    public const int SCENE_ARENA_DEEPWOOD_8 = 124; //You may now refer to the deepforst by its proper name, "Underwood".
    public const int SCENE_ARENA_GHOSTLANDS_1 = 141;
    public const int SCENE_ARENA_GHOSTLANDS_2 = 142;
    public const int SCENE_ARENA_GHOSTLANDS_3 = 143;
    public const int SCENE_ARENA_GHOSTLANDS_4 = 144;
    public const int SCENE_ARENA_GHOSTLANDS_5 = 145;
    public const int SCENE_ARENA_GHOSTLANDS_6 = 146;
    public const int SCENE_ARENA_GHOSTLANDS_7 = 147;
    public const int SCENE_ARENA_GHOSTLANDS_8 = 148;
    public const int SCENE_ARENA_URBAN_1 = 173;
    public const int SCENE_ARENA_URBAN_2 = 174;
    public const int SCENE_ARENA_URBAN_3 = 175;
    public const int SCENE_ARENA_URBAN_4 = 176;
    public const int SCENE_ARENA_URBAN_5 = 177;
    public const int SCENE_ARENA_URBAN_6 = 178;
    public const int SCENE_ARENA_URBAN_7 = 179;
    public const int SCENE_ARENA_URBAN_8 = 180;
    public const int SCENE_ARENA_DESERT_1 = 125;
    public const int SCENE_ARENA_DESERT_2 = 126;
    public const int SCENE_ARENA_DESERT_3 = 127;
    public const int SCENE_ARENA_DESERT_4 = 128;
    public const int SCENE_ARENA_DESERT_5 = 129;
    public const int SCENE_ARENA_DESERT_6 = 130;
    public const int SCENE_ARENA_DESERT_7 = 131;
    public const int SCENE_ARENA_DESERT_8 = 132;
    public const int SCENE_ARENA_SLATE_1 = 165;
    public const int SCENE_ARENA_SLATE_2 = 166;
    public const int SCENE_ARENA_SLATE_3 = 167;
    public const int SCENE_ARENA_SLATE_4 = 168;
    public const int SCENE_ARENA_SLATE_5 = 169;
    public const int SCENE_ARENA_SLATE_6 = 170;
    public const int SCENE_ARENA_SLATE_7 = 171;
    public const int SCENE_ARENA_SLATE_8 = 172;
    public const int SCENE_ARENA_SKY_1 = 157;
    public const int SCENE_ARENA_SKY_2 = 158;
    public const int SCENE_ARENA_SKY_3 = 159;
    public const int SCENE_ARENA_SKY_4 = 160;
    public const int SCENE_ARENA_SKY_5 = 161;
    public const int SCENE_ARENA_SKY_6 = 162;
    public const int SCENE_ARENA_SKY_7 = 163;
    public const int SCENE_ARENA_SKY_8 = 164;
    public const int SCENE_ARENA_MAW_1 = 149;
    public const int SCENE_ARENA_MAW_2 = 150;
    public const int SCENE_ARENA_MAW_3 = 151;
    public const int SCENE_ARENA_MAW_4 = 152;
    public const int SCENE_ARENA_MAW_5 = 153;
    public const int SCENE_ARENA_MAW_6 = 154;
    public const int SCENE_ARENA_MAW_7 = 155;
    public const int SCENE_ARENA_MAW_8 = 156;
    public const int SCENE_ARENA_FACTORY_1 = 133;
    public const int SCENE_ARENA_FACTORY_2 = 134;
    public const int SCENE_ARENA_FACTORY_3 = 135;
    public const int SCENE_ARENA_FACTORY_4 = 136;
    public const int SCENE_ARENA_FACTORY_5 = 137;
    public const int SCENE_ARENA_FACTORY_6 = 138;
    public const int SCENE_ARENA_FACTORY_7 = 139;
    public const int SCENE_ARENA_FACTORY_8 = 140;

    /// <summary>
    /// Frenzy scenes, one per world.
    /// </summary>
    public const int SCENE_ENDURANCE_JUNGLE = 116;
    public const int SCENE_ENDURANCE_DEEPWOOD = 181;
    public const int SCENE_ENDURANCE_GHOSTLANDS = 184;
    public const int SCENE_ENDURANCE_URBAN = 188;
    public const int SCENE_ENDURANCE_DESERT = 182;
    public const int SCENE_ENDURANCE_SLATE = 187;
    public const int SCENE_ENDURANCE_SKY = 186;
    public const int SCENE_ENDURANCE_MAW = 185;
    public const int SCENE_ENDURANCE_FACTORY = 183;

    /// <summary>
    /// Multiplayer arenas, ten per world; AddMPLevels gathers them into the per-world pools.
    /// </summary>
    public const int SCENE_MP_SLATE_01 = 32;
    public const int SCENE_MP_SLATE_02 = 76;
    public const int SCENE_MP_SLATE_03 = 77;
    public const int SCENE_MP_SLATE_04 = 78;
    public const int SCENE_MP_SLATE_05 = 79;
    public const int SCENE_MP_SLATE_06 = 80;
    public const int SCENE_MP_SLATE_07 = 81;
    public const int SCENE_MP_SLATE_08 = 82;
    public const int SCENE_MP_SLATE_09 = 83;
    public const int SCENE_MP_SLATE_10 = 84;

    public const int SCENE_MP_JUNGLE_01 = 6;
    public const int SCENE_MP_JUNGLE_02 = 8;
    public const int SCENE_MP_JUNGLE_03 = 9;
    public const int SCENE_MP_JUNGLE_04 = 10;
    public const int SCENE_MP_JUNGLE_05 = 23;
    public const int SCENE_MP_JUNGLE_06 = 24;
    public const int SCENE_MP_JUNGLE_07 = 26;
    public const int SCENE_MP_JUNGLE_08 = 27;
    public const int SCENE_MP_JUNGLE_09 = 28;
    public const int SCENE_MP_JUNGLE_10 = 29;

    public const int SCENE_MOVE_JUNGLE_01 = 97;

    public const int SCENE_MP_DEEPFOREST_01 = 31;
    public const int SCENE_MP_DEEPFOREST_02 = 49;
    public const int SCENE_MP_DEEPFOREST_03 = 50;
    public const int SCENE_MP_DEEPFOREST_04 = 51;
    public const int SCENE_MP_DEEPFOREST_05 = 52;
    public const int SCENE_MP_DEEPFOREST_06 = 53;
    public const int SCENE_MP_DEEPFOREST_07 = 54;
    public const int SCENE_MP_DEEPFOREST_08 = 55;
    public const int SCENE_MP_DEEPFOREST_09 = 56;
    public const int SCENE_MP_DEEPFOREST_10 = 57;

    public const int SCENE_MP_GHOSTLANDS_01 = 34;
    public const int SCENE_MP_GHOSTLANDS_02 = 58;
    public const int SCENE_MP_GHOSTLANDS_03 = 59;
    public const int SCENE_MP_GHOSTLANDS_04 = 60;
    public const int SCENE_MP_GHOSTLANDS_05 = 61;
    public const int SCENE_MP_GHOSTLANDS_06 = 62;
    public const int SCENE_MP_GHOSTLANDS_07 = 63;
    public const int SCENE_MP_GHOSTLANDS_08 = 64;
    public const int SCENE_MP_GHOSTLANDS_09 = 65;
    public const int SCENE_MP_GHOSTLANDS_10 = 66;

    public const int SCENE_MP_URBAN_01 = 36;
    public const int SCENE_MP_URBAN_02 = 67;
    public const int SCENE_MP_URBAN_03 = 68;
    public const int SCENE_MP_URBAN_04 = 69;
    public const int SCENE_MP_URBAN_05 = 70;
    public const int SCENE_MP_URBAN_06 = 71;
    public const int SCENE_MP_URBAN_07 = 72;
    public const int SCENE_MP_URBAN_08 = 73;
    public const int SCENE_MP_URBAN_09 = 74;
    public const int SCENE_MP_URBAN_10 = 75;

    public const int SCENE_MP_DESERT_01 = 4;
    public const int SCENE_MP_DESERT_02 = 40;
    public const int SCENE_MP_DESERT_03 = 41;
    public const int SCENE_MP_DESERT_04 = 42;
    public const int SCENE_MP_DESERT_05 = 43;
    public const int SCENE_MP_DESERT_06 = 44;
    public const int SCENE_MP_DESERT_07 = 45;
    public const int SCENE_MP_DESERT_08 = 46;
    public const int SCENE_MP_DESERT_09 = 47;
    public const int SCENE_MP_DESERT_10 = 48;

    public const int SCENE_MP_SKY_01 = 37;
    public const int SCENE_MP_SKY_02 = 189;
    public const int SCENE_MP_SKY_03 = 190;
    public const int SCENE_MP_SKY_04 = 191;
    public const int SCENE_MP_SKY_05 = 192;
    public const int SCENE_MP_SKY_06 = 193;
    public const int SCENE_MP_SKY_07 = 194;
    public const int SCENE_MP_SKY_08 = 195;
    public const int SCENE_MP_SKY_09 = 196;
    public const int SCENE_MP_SKY_10 = 197;

    public const int SCENE_MP_MAW_01 = 38;
    public const int SCENE_MP_MAW_02 = 198;
    public const int SCENE_MP_MAW_03 = 199;
    public const int SCENE_MP_MAW_04 = 200;
    public const int SCENE_MP_MAW_05 = 201;
    public const int SCENE_MP_MAW_06 = 202;
    public const int SCENE_MP_MAW_07 = 203;
    public const int SCENE_MP_MAW_08 = 204;
    public const int SCENE_MP_MAW_09 = 205;
    public const int SCENE_MP_MAW_10 = 206;

    public const int SCENE_MP_FACTORY_01 = 39;
    public const int SCENE_MP_FACTORY_02 = 207;
    public const int SCENE_MP_FACTORY_03 = 208;
    public const int SCENE_MP_FACTORY_04 = 209;
    public const int SCENE_MP_FACTORY_05 = 210;
    public const int SCENE_MP_FACTORY_06 = 211;
    public const int SCENE_MP_FACTORY_07 = 212;
    public const int SCENE_MP_FACTORY_08 = 213;
    public const int SCENE_MP_FACTORY_09 = 214;
    public const int SCENE_MP_FACTORY_10 = 215;

    /// <summary>
    /// Per-world arena scene lists; ListArenaLevels fills only the jungle list, with its first six
    /// scenes.
    /// </summary>
    public List<int> arenaLevsJungle = new List<int>();
    public List<int> arenaLevsDeepwood = new List<int>();
    public List<int> arenaLevsUrban = new List<int>();
    public List<int> arenaLevsGhostlands = new List<int>();
    public List<int> arenaLevsDesert = new List<int>();
    public List<int> arenaLevsSky = new List<int>();
    public List<int> arenaLevsMaw = new List<int>();
    public List<int> arenaLevsFactory = new List<int>();
    public List<int> arenaLevsSlate = new List<int>();

    /// <summary>
    /// Per-world multiplayer pools. Each AddMPLevels call replaces them with new lists that are
    /// also placed in multiplayerLevels, so a scene MPSetNextLevel removes there is removed here
    /// too.
    /// </summary>
    public List<int> jungLevs = new List<int>();
    public List<int> forstLevs = new List<int>();
    public List<int> urbLevs = new List<int>();
    public List<int> ghostLevs = new List<int>();
    public List<int> desLevs = new List<int>();
    public List<int> skyLevs = new List<int>();
    public List<int> mawLevs = new List<int>();
    public List<int> sifaLevs = new List<int>();
    public List<int> slateLevs = new List<int>();

    public List<int> moveJungLevs = new List<int>();
    public List<int> moveForstLevs = new List<int>();
    public List<int> moveUrbLevs = new List<int>();
    public List<int> moveGhostLevs = new List<int>();
    public List<int> moveDesLevs = new List<int>();
    public List<int> moveSkyLevs = new List<int>();
    public List<int> moveMawLevs = new List<int>();
    public List<int> moveSifaLevs = new List<int>();
    public List<int> moveSlateLevs = new List<int>();
    /// <summary>
    /// When false, AddMPLevels leaves every pool empty; LoadSavedData and InitData set it to true.
    /// </summary>
    public bool mpStaticLevelsActive = true;

	//-------------------SCENE MANAGEMENT ------------------//
	public int nextMPScene;
	/// <summary>
	/// Level setup of the current scene. NewScene clears it; StartLevel, StartMenu, PauseGame,
	/// GameOver and the win code read it.
	/// </summary>
	public LevelSetupScript levelManager;
    public TutorialScript tutManager;

    //---------------- REVIVE/SPAWN CLOCK ---------------------//
    float resPrePulse = 1.5F;
    /// <summary>
    /// Pulse time before a beetle appears; resPrePulse (1.5 s) is the earlier wait used by
    /// Resurrection and ReBeetBotProcess.
    /// </summary>
    float resAfterPulse = 0.5F;
    /// <summary>
    /// Reviver pickup per slot (0–3), so each player has at most one out.
    /// </summary>
    PowerupScript[] revivers = new PowerupScript[4];
    float reviverCheckRate = 16; //intrval for a another revive chance when one hasn't already been spawned. Also used for toughness health add.

    //--------------------- POWERUP CLOCK ---------------------//
    public int mpToughness = TOUGH_NORMAL;
    /// <summary>
    /// Values of mpPowerupFreq. Besides choosing the interval in ActivatePups, the number is also
    /// the most pickups PupSpawnClock lets exist at once; RARE allows 1.
    /// </summary>
    public const int PUP_FREQ_OFF = 0;
    public const int PUP_FREQ_RARE = 1;
    public const int PUP_FREQ_DEFAULT = 2;
    public const int PUP_FREQ_CONSTANT = 3;
    /// <summary>
    /// Pickups counted by PupSpawnClock; destroyed entries compare equal to null and are removed.
    /// </summary>
    List<GameObject> spawnedPups = new List<GameObject>();

    //--------------- ULTRA SCREEN ---------------//
    public bool ulScreenUp;

    //-------------------- RANDOM SELECTOR -------//
    List<int> possibleWorlds = new List<int>();

    //---------------- REWIRED CONTROLLER STATUS -----------//
    void OnControllerConnected(ControllerStatusChangedEventArgs args)
    {
        SetKeyboardPlayer();
    }
    void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        SetKeyboardPlayer();
    }

    //--------------------- WIN STATE ---------------------//
    public int lastWinner;
    /// <summary>
    /// While true, EmergencyPauseFollowthrough opens no pause; NewScene clears it.
    /// </summary>
    public bool champScreen;

    //------------------ TEMPORARY MENU STUFF -----------//
    public GameObject nearCloud;
    public GameObject farCloud;
    /// <summary>
    /// Menu clouds made by CreateMenuClouds; FinishSceneLoad uses Count to tell whether they
    /// already exist.
    /// </summary>
    public List<GameObject> menuClouds = new List<GameObject>();
    
    /// <summary>
    /// AssignControllers gives player 0 the keyboard. UpdateCameraSize runs again here, restarting
    /// the coroutine LoadSavedData started in Awake.
    /// </summary>
    void Start()
    {
        AssignControllers();
        UpdateCameraSize();
        // Resets the stored PlayerPrefs "MainMenuOption" to 0.
        PlayerPrefs.SetInt("MainMenuOption", 0);
    }
    void Update()
    {
        // Keeps the SFX source's enabled state in step with the option every frame.
        sfxAudioChannel.enabled = sfxEnabled;
        CursorLogic();
    }   // end Update

    #region CURSOR STUFF

    Vector2 mousePos;
    bool mouseLive = false;
    /// <summary>
    /// Shows the system cursor for three seconds after the mouse last moved: any change of position
    /// restarts MouseLife, which holds mouseLive true meanwhile. With no mouse connected,
    /// Cursor.visible is left as it is.
    /// </summary>
    void CursorLogic()
    {
        if (ReInput.controllers.Mouse.isConnected)
        {
            if(ReInput.controllers.Mouse.screenPosition != mousePos)
            {
                mousePos = ReInput.controllers.Mouse.screenPosition;
                // Stop and start both use the method name, since StopCoroutine(string) only stops
                // runs started with the string form.
                StopCoroutine("MouseLife");
                StartCoroutine("MouseLife");
            }
            Cursor.visible = mouseLive;
        }
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so while Time.timeScale is 0 a cursor that has moved
    /// stays visible until time resumes.
    /// </summary>
    IEnumerator MouseLife()
    {
        mouseLive = true;
        yield return new WaitForSeconds(3);
        mouseLive = false;
    }

    #endregion

    #region SOUND

    /// <summary>
    /// PlayOneShot lets clips overlap on the one SFX channel; nothing plays while sound effects are
    /// off.
    /// </summary>
    public void PlaySound(AudioClip sound)
    {
        if (sfxEnabled)
        {
            sfxAudioChannel.PlayOneShot(sound);
        }
    }

    #endregion

    /// <summary>
    /// Returns the Rewired player (0–3) whose first joystick is con, or null when none matches; the
    /// loop does not stop early, so if two matched, the later player would be returned.
    /// </summary>
    public Player GetPlayerFromCon(Controller con)
    {
        Player player = null;
        Debug.Log("Con type " + con.type);

        for (int i = 0; i < 4; i++)
        {
            // Count is checked first, so Joysticks[0] is never read from a player without pads.
            if (ReInput.players.GetPlayer(i).controllers.Joysticks.Count > 0 && ReInput.players.GetPlayer(i).controllers.Joysticks[0] == con)
            {
                player = ReInput.players.GetPlayer(i);                
            }
        }
        return player;
    }

    /// <summary>
    /// True while PauseGame runs its checks; another pause request in that window is ignored.
    /// </summary>
    bool pauseInProg = false;

    /// <summary>
    /// Cleared by PauseGame, EmergencyPauseFollowthrough and WaitForSceneLoad.
    /// </summary>
    public bool emergencyEscaping = false;
    public bool escapeOverride = false;
    /// <summary>
    /// After 0.01 s, opens a pause with no pauser unless a pause is being checked, the game is
    /// already paused or the champion screen is up. openControlPause is set before the pause
    /// starts. The wait uses scaled time, so with time stopped it does not fire until time resumes.
    /// </summary>
    IEnumerator EmergencyPauseFollowthrough()
    {
        yield return new WaitForSeconds(0.01F);
        if (!pauseInProg)
        {
            if (!gamePaused)
            {
                if (!champScreen)
                {
                    openControlPause = true;
                    StartCoroutine(PauseGame(null, 0));
                    emergencyEscaping = false;
                }
            }
        }
    }

    /// <summary>
    /// Appends six world numbers to demoUnused; called from InitData on a fresh or reset save.
    /// </summary>
    void InitDemoWorlds()
    {
        demoUnused.Add(1);
        demoUnused.Add(5);
        demoUnused.Add(2);
        demoUnused.Add(3);
        demoUnused.Add(4);
        demoUnused.Add(9);
    }

    #region NAME LEVELS

    /// <summary>
    /// Builds levelNames, indexed by build index. All 601 slots (0–600) start as "No Name", so any
    /// index in that range can be read; the largest index given a name here is 215.
    /// </summary>
    void NameAllLevels()
    {
        levelNames = new List<string>();
        for (int i = 0; i < 601; i++ )
        {
            levelNames.Add("No Name");
        }        

        //Jungle
        levelNames[SCENE_MP_JUNGLE_01] = "Barb";
        levelNames[SCENE_MP_JUNGLE_02] = "The Bet";
        levelNames[SCENE_MP_JUNGLE_03] = "Top Branch";
        levelNames[SCENE_MP_JUNGLE_04] = "Tiger Trap";
        levelNames[SCENE_MP_JUNGLE_05] = "Tree Fort";
        levelNames[SCENE_MP_JUNGLE_06] = "Harvest";
        levelNames[SCENE_MP_JUNGLE_07] = "Nest";
        levelNames[SCENE_MP_JUNGLE_08] = "Banyon";
        levelNames[SCENE_MP_JUNGLE_09] = "The Knot";
        levelNames[SCENE_MP_JUNGLE_10] = "Red Ivy";

        //Deep Wood
        levelNames[SCENE_MP_DEEPFOREST_01] = "Hexwood";
        levelNames[SCENE_MP_DEEPFOREST_02] = "Lost Brothers";
        levelNames[SCENE_MP_DEEPFOREST_03] = "Will o' Wisp";
        levelNames[SCENE_MP_DEEPFOREST_04] = "Elder Arena";
        levelNames[SCENE_MP_DEEPFOREST_05] = "Trance";
        levelNames[SCENE_MP_DEEPFOREST_06] = "Mushwood";
        levelNames[SCENE_MP_DEEPFOREST_07] = "Mushroom Wars";
        levelNames[SCENE_MP_DEEPFOREST_08] = "Moonhollow";
        levelNames[SCENE_MP_DEEPFOREST_09] = "Circle";
        levelNames[SCENE_MP_DEEPFOREST_10] = "Fogbreak";

        //Ghostlands
        levelNames[SCENE_MP_GHOSTLANDS_01] = "Grave";
        levelNames[SCENE_MP_GHOSTLANDS_02] = "Fallen";
        levelNames[SCENE_MP_GHOSTLANDS_03] = "Death's Door";
        levelNames[SCENE_MP_GHOSTLANDS_04] = "Spooky Tree";
        levelNames[SCENE_MP_GHOSTLANDS_05] = "Barb II";
        levelNames[SCENE_MP_GHOSTLANDS_06] = "Bramble";
        levelNames[SCENE_MP_GHOSTLANDS_07] = "Horrorshow"; 
        levelNames[SCENE_MP_GHOSTLANDS_08] = "Hanging Tree";
        levelNames[SCENE_MP_GHOSTLANDS_09] = "No Questions";
        levelNames[SCENE_MP_GHOSTLANDS_10] = "Grasp";

        //Urban
        levelNames[SCENE_MP_URBAN_01] = "Kong";
        levelNames[SCENE_MP_URBAN_02] = "Rush Hour";
        levelNames[SCENE_MP_URBAN_03] = "Hideaway";
        levelNames[SCENE_MP_URBAN_04] = "Overflow Park";
        levelNames[SCENE_MP_URBAN_05] = "Bath";
        levelNames[SCENE_MP_URBAN_06] = "Showroom";
        levelNames[SCENE_MP_URBAN_07] = "Refinery";
        levelNames[SCENE_MP_URBAN_08] = "Skyline";
        levelNames[SCENE_MP_URBAN_09] = "Big Time";
        levelNames[SCENE_MP_URBAN_10] = "$$$";

        //Desert
        levelNames[SCENE_MP_DESERT_01] = "Remnant";
        levelNames[SCENE_MP_DESERT_02] = "Gold";
        levelNames[SCENE_MP_DESERT_03] = "Aloft";
        levelNames[SCENE_MP_DESERT_04] = "Sandcastle";
        levelNames[SCENE_MP_DESERT_05] = "Scale";
        levelNames[SCENE_MP_DESERT_06] = "Sacrifice";
        levelNames[SCENE_MP_DESERT_07] = "Factory";
        levelNames[SCENE_MP_DESERT_08] = "Dry";
        levelNames[SCENE_MP_DESERT_09] = "Temple";
        levelNames[SCENE_MP_DESERT_10] = "Downwind";

        //Sky
        levelNames[SCENE_MP_SKY_01] = "Parade";
        levelNames[SCENE_MP_SKY_02] = "Haze";
        levelNames[SCENE_MP_SKY_03] = "Highview";
        levelNames[SCENE_MP_SKY_04] = "Dream";
        levelNames[SCENE_MP_SKY_05] = "Heaven";
        levelNames[SCENE_MP_SKY_06] = "Cloud Cutter";
        levelNames[SCENE_MP_SKY_07] = "Mythology";
        levelNames[SCENE_MP_SKY_08] = "Partly Cloudy";
        levelNames[SCENE_MP_SKY_09] = "Eye";
        levelNames[SCENE_MP_SKY_10] = "Pillar";

        //The Maw
        levelNames[SCENE_MP_MAW_01] = "Ribbed";
        levelNames[SCENE_MP_MAW_02] = "Choke";
        levelNames[SCENE_MP_MAW_03] = "Cathedral";
        levelNames[SCENE_MP_MAW_04] = "Digestion";
        levelNames[SCENE_MP_MAW_05] = "Gastro";
        levelNames[SCENE_MP_MAW_06] = "Smile";
        levelNames[SCENE_MP_MAW_07] = "FSM";
        levelNames[SCENE_MP_MAW_08] = "Chomp";
        levelNames[SCENE_MP_MAW_09] = "Masticate";
        levelNames[SCENE_MP_MAW_10] = "Tooth Cake";

        //Factory District
        levelNames[SCENE_MP_FACTORY_01] = "Hydra";
        levelNames[SCENE_MP_FACTORY_02] = "Arrow";
        levelNames[SCENE_MP_FACTORY_03] = "Swan";
        levelNames[SCENE_MP_FACTORY_04] = "Flame";
        levelNames[SCENE_MP_FACTORY_05] = "Pearl";
        levelNames[SCENE_MP_FACTORY_06] = "Orchid";
        levelNames[SCENE_MP_FACTORY_07] = "Staff";
        levelNames[SCENE_MP_FACTORY_08] = "Tempest";
        levelNames[SCENE_MP_FACTORY_09] = "Looking Glass";
        levelNames[SCENE_MP_FACTORY_10] = "Lamp Post";

        //Slate
        levelNames[SCENE_MP_SLATE_01] = "Stage";
        levelNames[SCENE_MP_SLATE_02] = "Crossbars";
        levelNames[SCENE_MP_SLATE_03] = "Reticule";
        levelNames[SCENE_MP_SLATE_04] = "The Box";
        levelNames[SCENE_MP_SLATE_05] = "Maze";
        levelNames[SCENE_MP_SLATE_06] = "Duos";
        levelNames[SCENE_MP_SLATE_07] = "Cardio";
        levelNames[SCENE_MP_SLATE_08] = "Pockets";
        levelNames[SCENE_MP_SLATE_09] = "Contact";
        levelNames[SCENE_MP_SLATE_10] = "The Drop";

        //TUTORIALS
        levelNames[SCENE_TUTORIAL_01] = "Basic Lesson 1/8: Movement";
        levelNames[SCENE_TUTORIAL_02] = "Basic Lesson 2/8: Dashing";
        levelNames[SCENE_TUTORIAL_03] = "Basic Lesson 3/8: Attack";
        levelNames[SCENE_TUTORIAL_04] = "Basic Lesson 4/8: Turbo";
        levelNames[SCENE_TUTORIAL_05] = "Basic Lesson 5/8: Air Attack";
        levelNames[SCENE_TUTORIAL_06] = "Basic Lesson 6/8: Flips!";
        levelNames[SCENE_TUTORIAL_07] = "Basic Lesson 7/8: Fireball";
        levelNames[SCENE_TUTORIAL_08] = "Basic Lesson 8/8: How To Win";
        levelNames[SCENE_TUTORIAL_09] = "Advanced Lesson 1/8; Break Things";
        levelNames[SCENE_TUTORIAL_10] = "Advanced Lesson 2/8: Cancel Charge";
        levelNames[SCENE_TUTORIAL_11] = "Advanced Lesson 3/8: Bounce";
        levelNames[SCENE_TUTORIAL_12] = "Advanced Lesson 4/8: Quick Turn";
        levelNames[SCENE_TUTORIAL_13] = "Advanced Lesson 5/8: Counter";
        levelNames[SCENE_TUTORIAL_14] = "Advanced Lesson 6/8: Deflect Fireball";
        levelNames[SCENE_TUTORIAL_15] = "Advanced Lesson 7/8: Ultra";
        levelNames[SCENE_TUTORIAL_16] = "Advanced Lesson 8/8: The Final Lesson";

        //Frenzies
        levelNames[SCENE_ENDURANCE_JUNGLE] = "Painforest Frenzy";
        levelNames[SCENE_ENDURANCE_DEEPWOOD] = "Deepwood Frenzy";
        levelNames[SCENE_ENDURANCE_GHOSTLANDS] = "Ghostlands Frenzy";
        levelNames[SCENE_ENDURANCE_URBAN] = "Crash Frenzy";
        levelNames[SCENE_ENDURANCE_DESERT] = "Home Frenzy";
        levelNames[SCENE_ENDURANCE_SKY] = "Strato Frenzy";
        levelNames[SCENE_ENDURANCE_MAW] = "Maw Frenzy";
        levelNames[SCENE_ENDURANCE_FACTORY] = "Corp Frenzy";
        levelNames[SCENE_ENDURANCE_SLATE] = "Slate Frenzy";

        //Jungle Arenas
        levelNames[SCENE_ARENA_JUNGLE_1] = "Painforest 1, Into The Jungle";
        levelNames[SCENE_ARENA_JUNGLE_2] = "Painforest 2, Against the Wall";
        levelNames[SCENE_ARENA_JUNGLE_3] = "Painforest 3, Deathbounce";
        levelNames[SCENE_ARENA_JUNGLE_4] = "Painforest 4, Flapperstorm";
        levelNames[SCENE_ARENA_JUNGLE_5] = "Painforest 5, Out On A Limb";
        levelNames[SCENE_ARENA_JUNGLE_6] = "Painforest 6, Crushbox";
        levelNames[SCENE_ARENA_JUNGLE_7] = "Painforest 7, Underwood";
        levelNames[SCENE_ARENA_JUNGLE_8] = "Painforest 8, Ladybug Rumble";

        //Deepwood/Underwood Arenas
        levelNames[SCENE_ARENA_DEEPWOOD_1] = "Deepwood 1, Push Me";
        levelNames[SCENE_ARENA_DEEPWOOD_2] = "Deepwood 2, Pull You";
        levelNames[SCENE_ARENA_DEEPWOOD_3] = "Deepwood 3, The Blaster";
        levelNames[SCENE_ARENA_DEEPWOOD_4] = "Deepwood 4, Shooting Range";
        levelNames[SCENE_ARENA_DEEPWOOD_5] = "Deepwood 5, Dodgy";
        levelNames[SCENE_ARENA_DEEPWOOD_6] = "Deepwood 6, Dragonperch";
        levelNames[SCENE_ARENA_DEEPWOOD_7] = "Deepwood 7, Snail";
        levelNames[SCENE_ARENA_DEEPWOOD_8] = "Deepwood 8, Flashpoint";

        //Ghostlands Arenas
        levelNames[SCENE_ARENA_GHOSTLANDS_1] = "Ghostlands 1, The Hunter";
        levelNames[SCENE_ARENA_GHOSTLANDS_2] = "Ghostlands 2, The Hunted";
        levelNames[SCENE_ARENA_GHOSTLANDS_3] = "Ghostlands 3, Switchways";
        levelNames[SCENE_ARENA_GHOSTLANDS_4] = "Ghostlands 4, Deathtrap";
        levelNames[SCENE_ARENA_GHOSTLANDS_5] = "Ghostlands 5, Pitfall";
        levelNames[SCENE_ARENA_GHOSTLANDS_6] = "Ghostlands 6, Coffin Dance";
        levelNames[SCENE_ARENA_GHOSTLANDS_7] = "Ghostlands 7, Swarm";
        levelNames[SCENE_ARENA_GHOSTLANDS_8] = "Ghostlands 8, A Rad Roach";

        //Urban Arenas
        levelNames[SCENE_ARENA_URBAN_1] = "Crash 1, Jump Street";
        levelNames[SCENE_ARENA_URBAN_2] = "Crash 2, Damn Flipsters";
        levelNames[SCENE_ARENA_URBAN_3] = "Crash 3, Progress";
        levelNames[SCENE_ARENA_URBAN_4] = "Crash 4, Stacked";
        levelNames[SCENE_ARENA_URBAN_5] = "Crash 5, Extraction";
        levelNames[SCENE_ARENA_URBAN_6] = "Crash 6, Industry";
        levelNames[SCENE_ARENA_URBAN_7] = "Crash 7, Empire";
        levelNames[SCENE_ARENA_URBAN_8] = "Crash 8, Hit And Run";

        //Desert Arenas
        levelNames[SCENE_ARENA_DESERT_1] = "Home 1, The Road Home";
        levelNames[SCENE_ARENA_DESERT_2] = "Home 2, No Grave";
        levelNames[SCENE_ARENA_DESERT_3] = "Home 3, Jackle";
        levelNames[SCENE_ARENA_DESERT_4] = "Home 4, Balance";
        levelNames[SCENE_ARENA_DESERT_5] = "Home 5, Measure";
        levelNames[SCENE_ARENA_DESERT_6] = "Home 6, Sinister";
        levelNames[SCENE_ARENA_DESERT_7] = "Home 7, Reginment";
        levelNames[SCENE_ARENA_DESERT_8] = "Home 8, Temple Of The Scarab";

        //Slate Arenas
        levelNames[SCENE_ARENA_SLATE_1] = "Slate 1, Flurry";
        levelNames[SCENE_ARENA_SLATE_2] = "Slate 2, Heavy";
        levelNames[SCENE_ARENA_SLATE_3] = "Slate 3, Tricky";
        levelNames[SCENE_ARENA_SLATE_4] = "Slate 4, Flappy";
        levelNames[SCENE_ARENA_SLATE_5] = "Slate 5, H1";
        levelNames[SCENE_ARENA_SLATE_6] = "Slate 6, H2";
        levelNames[SCENE_ARENA_SLATE_7] = "Slate 7, Now Everybody";
        levelNames[SCENE_ARENA_SLATE_8] = "Slate 8, Hyperbole";

        //Sky Arenas
        levelNames[SCENE_ARENA_SKY_1] = "Strato 1, Kiss the Sky";
        levelNames[SCENE_ARENA_SKY_2] = "Strato 2, Up";
        levelNames[SCENE_ARENA_SKY_3] = "Strato 3, Drift";
        levelNames[SCENE_ARENA_SKY_4] = "Strato 4, Cloudlander";
        levelNames[SCENE_ARENA_SKY_5] = "Strato 5, Current";
        levelNames[SCENE_ARENA_SKY_6] = "Strato 6, Cloud Nine";
        levelNames[SCENE_ARENA_SKY_7] = "Strato 7, Groundless";
        levelNames[SCENE_ARENA_SKY_8] = "Strato 8, Skygem";

        //Maw Arenas
        levelNames[SCENE_ARENA_MAW_1] = "Maw 1, Eaten";
        levelNames[SCENE_ARENA_MAW_2] = "Maw 2, Junk Food";
        levelNames[SCENE_ARENA_MAW_3] = "Maw 3, :[";
        levelNames[SCENE_ARENA_MAW_4] = "Maw 4, Troubling";
        levelNames[SCENE_ARENA_MAW_5] = "Maw 5, Grincheart";
        levelNames[SCENE_ARENA_MAW_6] = "Maw 6, Underbite";
        levelNames[SCENE_ARENA_MAW_7] = "Maw 7, Sack";
        levelNames[SCENE_ARENA_MAW_8] = "Maw 8, Skullhead's Big Morning";

        //Factory Arenas
        levelNames[SCENE_ARENA_FACTORY_1] = "Corp 1, Pain Generator";
        levelNames[SCENE_ARENA_FACTORY_2] = "Corp 2, Sacritron";
        levelNames[SCENE_ARENA_FACTORY_3] = "Corp 3, Ghost Extractor";
        levelNames[SCENE_ARENA_FACTORY_4] = "Corp 4, Spotlight";
        levelNames[SCENE_ARENA_FACTORY_5] = "Corp 5, Homewrecker";
        levelNames[SCENE_ARENA_FACTORY_6] = "Corp 6, Stratodrive";
        levelNames[SCENE_ARENA_FACTORY_7] = "Corp 7, Pacemaker";
        levelNames[SCENE_ARENA_FACTORY_8] = "Corp 8, Mechanoclysm";
    }
	
	#endregion

    /// <summary>
    /// Gives the keyboard to the first player, in slot order 0–3, who has no joystick: that
    /// player's keyboard maps in categories 0 and 1 are enabled and everyone else's disabled. If
    /// all four have pads, player 0 gets the keyboard as well. Example: pads on players 0 and 1
    /// only → player 2 gets it, players 0, 1 and 3 do not.
    /// </summary>
    public void SetKeyboardPlayer()
    {
        bool keyboardAssigned = false;
        for (int i = 0; i < 4; i++)
        {
            // keyboardAssigned makes only the first match count; later players without pads fall
            // through to the disable branch.
            if (!keyboardAssigned && ReInput.players.Players[i].controllers.joystickCount < 1)
            {
                keyboardAssigned = true;
                // Map categories 0 and 1 are switched together in every branch.
                foreach (ControllerMap controlMap in ReInput.players.GetPlayer(i).controllers.maps.GetAllMapsInCategory(0, ControllerType.Keyboard))
                {
                    controlMap.enabled = true;
                }
                foreach (ControllerMap controlMap in ReInput.players.GetPlayer(i).controllers.maps.GetAllMapsInCategory(1, ControllerType.Keyboard))
                {
                    controlMap.enabled = true;
                }
            }
            else
            {
                foreach (ControllerMap controlMap in ReInput.players.GetPlayer(i).controllers.maps.GetAllMapsInCategory(0, ControllerType.Keyboard))
                {
                    controlMap.enabled = false;
                }
                foreach (ControllerMap controlMap in ReInput.players.GetPlayer(i).controllers.maps.GetAllMapsInCategory(1, ControllerType.Keyboard))
                {
                    controlMap.enabled = false;
                }
            }
        }
        if (!keyboardAssigned)
        {
            foreach (ControllerMap controlMap in ReInput.players.GetPlayer(0).controllers.maps.GetAllMapsInCategory(0, ControllerType.Keyboard))
            {
                controlMap.enabled = true;
            }
            foreach (ControllerMap controlMap in ReInput.players.GetPlayer(0).controllers.maps.GetAllMapsInCategory(1, ControllerType.Keyboard))
            {
                controlMap.enabled = true;
            }
        }
    }

    #region RUMBLE

    /// <summary>
    /// Stops vibration on every joystick of all four Rewired players; WaitForSceneLoad calls it
    /// before the new scene activates.
    /// </summary>
    public void StopAllRumbles()
    {
        for(int i =0; i<4; i++)
        {
            foreach (Joystick joystick in ReInput.players.Players[i].controllers.Joysticks)
            {
                joystick.StopVibration();
            }
        }
    }

    /// <summary>
    /// Takes a 1-based player number; 0 or less is ignored. Only a human player with at least one
    /// joystick is touched: existing vibration stops, and with rumble on the fading follow-through
    /// starts.
    /// </summary>
    public void DeathRumble(int playerNum)
    {
        if(playerNum > 0)
        {
            if (pHuman[playerNum-1])
            {
                if (ReInput.players.Players[playerNum-1].controllers.joystickCount > 0)
                {
                    foreach (Joystick joystick in ReInput.players.Players[playerNum - 1].controllers.Joysticks)
                    {
                        joystick.StopVibration();
                    }
                    if (rumbleActive)
                    {
                        StartCoroutine(DeathRumbleFollowthrough(playerNum));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fades vibration over 1.25 s of scaled time: each frame both motors get rumbleDuration -
    /// timer, so after 0.5 s the value is 0.75. A freeze or pause ends it early, and vibration is
    /// stopped at the end in every case.
    /// </summary>
    IEnumerator DeathRumbleFollowthrough(int playerNum)
    {
        float timer = 0;
        float rumbleDuration = 1.25F;
        // Time.deltaTime is 0 while time is stopped, so in that case it is the freeze and pause
        // checks that end the loop.
        while (timer < rumbleDuration && !gameFroze && !gamePaused)
        {
            foreach (Joystick joystick in ReInput.players.GetPlayer(playerNum-1).controllers.Joysticks)
            {
                if(joystick.supportsVibration)
                {
                    joystick.SetVibration(rumbleDuration - timer, rumbleDuration - timer);
                }
            }
            timer += Time.deltaTime;
            yield return null;
        }
        foreach (Joystick joystick in ReInput.players.Players[playerNum-1].controllers.Joysticks)
        {
            joystick.StopVibration();
        }
    }

    #endregion

    /// <summary>
    /// Restarts CamSizeFollowthrough by name so only one copy runs when it is called again
    /// (LoadSavedData and Start both call it).
    /// </summary>
    public void UpdateCameraSize()
    {
        StopCoroutine("CamSizeFollowthrough");
        StartCoroutine("CamSizeFollowthrough");
    }

    /// <summary>
    /// Waits for a camera, switches to full screen at the last entry of Screen.resolutions, derives
    /// camSizeFactor from chosenRes and sets the orthographic size to Screen.height / (32 ×
    /// camSizeFactor). One world unit then spans 16 × camSizeFactor screen pixels. Whole factors
    /// turn shader pixel snapping on, fractional ones turn it off.
    /// </summary>
    IEnumerator CamSizeFollowthrough()
    {
        while (theCamera == null)
        {
            yield return null;
        }
        Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
        float camBase = 16;
        if (chosenRes == RES_AUTO_STRETCH)
        {
            // Stretch scales freely: at 1080 px tall the factor is 3, at 900 px it is 2.5 and
            // pixel snap goes off. Either way the half-height is 1080 / 96 = 900 / 80 = 11.25
            // units.
            camSizeFactor = Screen.height / 360f;            
        }
        else if (chosenRes == RES_VVVVVV)
        {
            // Same scale as stretch but negated, so the orthographic size below comes out
            // negative, e.g. -11.25.
            camSizeFactor = -((float)Screen.height / 360f);
        }
        else if (chosenRes == RES_AUTO_BOX)
        {
            // Box takes the largest whole factor the height allows: a 1000 px screen gets 2,
            // giving an orthographic size of 1000 / 64 = 15.625, so more of the level shows
            // instead of scaling.
            if (Screen.height >= 2160)
            {
                camSizeFactor = 6;
            }
            else if (Screen.height >= 1800)
            {
                camSizeFactor = 5;
            }
            else if (Screen.height >= 1440)
            {
                camSizeFactor = 4;
            }
            else if (Screen.height >= 1080)
            {
                camSizeFactor = 3;
            }
            else if (Screen.height >= 720)
            {
                camSizeFactor = 2;
            }
            else
            {
                camSizeFactor = 1;
            }
        }
        else if(chosenRes == RES_360_X_450)
        {
            // The fixed options ignore the screen height. A chosenRes outside 0–7 matches no
            // branch and keeps the previous factor.
            camSizeFactor = 1;
        }
        else if(chosenRes == RES_720_X_900)
        {
            camSizeFactor = 2;
        }
        else if(chosenRes == RES_1080_X_1380)
        {
            camSizeFactor = 3;
        }
        else if(chosenRes == RES_1440_X_1800)
        {
            camSizeFactor = 4;
        }
        else if(chosenRes == RES_1800_X_2250)
        {
            camSizeFactor = 5;
        }

        // Snapping only for whole factors, where each art pixel covers a whole number of screen
        // pixels.
        if (camSizeFactor != Mathf.Floor(camSizeFactor))
        {
            SetPixelSnap(false);
        }
        else
        {
            SetPixelSnap(true);
        }

        theCamera.GetComponent<Camera>().orthographicSize = (Screen.height) / (camBase * 2 * camSizeFactor);
    }

    /// <summary>
    /// Sets the PixelSnap float and the PIXELSNAP_ON keyword on a fixed set of materials loaded
    /// from Resources. These are shared assets, so every renderer using them sees the change. Each
    /// path must exist under a Resources folder: a missing one loads as null and the next call on
    /// it throws. The last three materials get PixelSnap 0 in both branches; only their keyword
    /// changes.
    /// </summary>
    void SetPixelSnap(bool on)
    {
        if (on)
        {
            Material newMat = Resources.Load("Materials/NewDefaultMat") as Material;
            newMat.SetFloat("PixelSnap", 1);
            newMat.EnableKeyword("PIXELSNAP_ON");
            Material flashMat = Resources.Load("Materials/BodyflashCantdash") as Material;
            flashMat.SetFloat("PixelSnap", 1);
            flashMat.EnableKeyword("PIXELSNAP_ON");
            Material colorShiftMat = Resources.Load("Materials/ColorShiftMat") as Material;
            colorShiftMat.SetFloat("PixelSnap", 1);
            colorShiftMat.EnableKeyword("PIXELSNAP_ON");
            Material flasherNRG = Resources.Load("Materials/Flasher-NRG") as Material;
            flasherNRG.SetFloat("PixelSnap", 1);
            flasherNRG.EnableKeyword("PIXELSNAP_ON");
            Material flashMat2 = Resources.Load("Materials/FlashMat") as Material;
            flashMat2.SetFloat("PixelSnap", 1);
            flashMat2.EnableKeyword("PIXELSNAP_ON");
            Material runestoneMat = Resources.Load("Materials/RunestoneMat") as Material;
            runestoneMat.SetFloat("PixelSnap", 1);
            runestoneMat.EnableKeyword("PIXELSNAP_ON");
            Material simpMat = Resources.Load("Materials/SimpleReplaceMat") as Material;
            simpMat.SetFloat("PixelSnap", 1);
            simpMat.EnableKeyword("PIXELSNAP_ON");
            Material targetP1Mat = Resources.Load("Materials/TutTargMatP1") as Material;
            targetP1Mat.SetFloat("PixelSnap", 1);
            targetP1Mat.EnableKeyword("PIXELSNAP_ON");
            Material targetP2Mat = Resources.Load("Materials/TutTargMatP2") as Material;
            targetP2Mat.SetFloat("PixelSnap", 1);
            targetP2Mat.EnableKeyword("PIXELSNAP_ON");
            Material targetP3Mat = Resources.Load("Materials/TutTargMatP3") as Material;
            targetP3Mat.SetFloat("PixelSnap", 1);
            targetP3Mat.EnableKeyword("PIXELSNAP_ON");
            Material targetP4Mat = Resources.Load("Materials/TutTargMatP4") as Material;
            targetP4Mat.SetFloat("PixelSnap", 1);
            targetP4Mat.EnableKeyword("PIXELSNAP_ON");
            Material whiteout = Resources.Load("Materials/Whiteout") as Material;
            whiteout.SetFloat("PixelSnap", 1);
            whiteout.EnableKeyword("PIXELSNAP_ON");
            Material beetle = Resources.Load("Materials/BeetleMat") as Material;
            beetle.SetFloat("PixelSnap", 0);
            beetle.EnableKeyword("PIXELSNAP_ON");
            Material firefly = Resources.Load("Materials/FireflyMat") as Material;
            firefly.SetFloat("PixelSnap", 0);
            firefly.EnableKeyword("PIXELSNAP_ON");
            Material scarab = Resources.Load("Materials/ScarabMat") as Material;
            scarab.SetFloat("PixelSnap", 0);
            scarab.EnableKeyword("PIXELSNAP_ON");
        }
        else
        {
            Material newMat = Resources.Load("Materials/NewDefaultMat") as Material;
            newMat.SetFloat("PixelSnap", 0);
            newMat.DisableKeyword("PIXELSNAP_ON");
            Material flashMat = Resources.Load("Materials/BodyflashCantdash") as Material;
            flashMat.SetFloat("PixelSnap", 0);
            flashMat.DisableKeyword("PIXELSNAP_ON");
            Material colorShiftMat = Resources.Load("Materials/ColorShiftMat") as Material;
            colorShiftMat.SetFloat("PixelSnap", 0);
            colorShiftMat.DisableKeyword("PIXELSNAP_ON");
            Material flasherNRG = Resources.Load("Materials/Flasher-NRG") as Material;
            flasherNRG.SetFloat("PixelSnap", 0);
            flasherNRG.DisableKeyword("PIXELSNAP_ON");
            Material flashMat2 = Resources.Load("Materials/FlashMat") as Material;
            flashMat2.SetFloat("PixelSnap", 0);
            flashMat2.DisableKeyword("PIXELSNAP_ON");
            Material runestoneMat = Resources.Load("Materials/RunestoneMat") as Material;
            runestoneMat.SetFloat("PixelSnap", 0);
            runestoneMat.DisableKeyword("PIXELSNAP_ON");
            Material simpMat = Resources.Load("Materials/SimpleReplaceMat") as Material;
            simpMat.SetFloat("PixelSnap", 0);
            simpMat.DisableKeyword("PIXELSNAP_ON");
            Material targetP1Mat = Resources.Load("Materials/TutTargMatP1") as Material;
            targetP1Mat.SetFloat("PixelSnap", 0);
            targetP1Mat.DisableKeyword("PIXELSNAP_ON");
            Material targetP2Mat = Resources.Load("Materials/TutTargMatP2") as Material;
            targetP2Mat.SetFloat("PixelSnap", 0);
            targetP2Mat.DisableKeyword("PIXELSNAP_ON");
            Material targetP3Mat = Resources.Load("Materials/TutTargMatP3") as Material;
            targetP3Mat.SetFloat("PixelSnap", 0);
            targetP3Mat.DisableKeyword("PIXELSNAP_ON");
            Material targetP4Mat = Resources.Load("Materials/TutTargMatP4") as Material;
            targetP4Mat.SetFloat("PixelSnap", 0);
            targetP4Mat.DisableKeyword("PIXELSNAP_ON");
            Material whiteout = Resources.Load("Materials/Whiteout") as Material;
            whiteout.SetFloat("PixelSnap", 0);
            whiteout.DisableKeyword("PIXELSNAP_ON");
            Material beetle = Resources.Load("Materials/BeetleMat") as Material;
            beetle.SetFloat("PixelSnap", 0);
            beetle.DisableKeyword("PIXELSNAP_ON");
            Material firefly = Resources.Load("Materials/FireflyMat") as Material;
            firefly.SetFloat("PixelSnap", 0);
            firefly.DisableKeyword("PIXELSNAP_ON");
            Material scarab = Resources.Load("Materials/ScarabMat") as Material;
            scarab.SetFloat("PixelSnap", 0);
            scarab.DisableKeyword("PIXELSNAP_ON");
        }
    }

    /// <summary>
    /// Adds the first six jungle arena scenes to arenaLevsJungle. Awake calls it once; a second
    /// call would append them again.
    /// </summary>
    void ListArenaLevels()
    {
        //Jungle
        arenaLevsJungle.Add(SCENE_ARENA_JUNGLE_1);
        arenaLevsJungle.Add(SCENE_ARENA_JUNGLE_2);
        arenaLevsJungle.Add(SCENE_ARENA_JUNGLE_3);
        arenaLevsJungle.Add(SCENE_ARENA_JUNGLE_4);
        arenaLevsJungle.Add(SCENE_ARENA_JUNGLE_5);
        arenaLevsJungle.Add(SCENE_ARENA_JUNGLE_6);
    }

	#region ADJUST MP LEVELS
	/// <summary>
	/// Rebuilds every world's multiplayer pool: a new outer list, an empty placeholder at 0, then
	/// one list per world in WORLD_ order (jungle 1, forest 2, urban 3, ghostlands 4, desert 5,
	/// factory 6, maw 7, sky 8, slate 9). MPSetNextLevel calls it whenever the chosen world's pool
	/// is empty, which refills every other pool too.
	/// </summary>
	public void AddMPLevels()
    {
		//Placeholder
		multiplayerLevels = new List<List<int>>();
		// Index 0 is WORLD_RANDOM, which never draws from a pool, so it stays empty.
		List<int> noMap = new List<int>();
		multiplayerLevels.Add (noMap);

		//Jungle
		jungLevs = new List<int> ();
        // With static levels off the list stays empty; it is still added so later indices keep
        // their world numbers.
        if (mpStaticLevelsActive)
        {
            jungLevs.Add(SCENE_MP_JUNGLE_01);
            jungLevs.Add(SCENE_MP_JUNGLE_02);
            jungLevs.Add(SCENE_MP_JUNGLE_03);
            jungLevs.Add(SCENE_MP_JUNGLE_04);
            jungLevs.Add(SCENE_MP_JUNGLE_05);
            jungLevs.Add(SCENE_MP_JUNGLE_06);
            jungLevs.Add(SCENE_MP_JUNGLE_07);
            jungLevs.Add(SCENE_MP_JUNGLE_08);
            jungLevs.Add(SCENE_MP_JUNGLE_09);
            jungLevs.Add(SCENE_MP_JUNGLE_10);
        }
        multiplayerLevels.Add (jungLevs);

		//Forest
		forstLevs = new List<int> ();
        if (mpStaticLevelsActive)
        {
            forstLevs.Add(SCENE_MP_DEEPFOREST_01);
            forstLevs.Add(SCENE_MP_DEEPFOREST_02);
            forstLevs.Add(SCENE_MP_DEEPFOREST_03);
            forstLevs.Add(SCENE_MP_DEEPFOREST_04);
            forstLevs.Add(SCENE_MP_DEEPFOREST_05);
            forstLevs.Add(SCENE_MP_DEEPFOREST_06);
            forstLevs.Add(SCENE_MP_DEEPFOREST_07);
            forstLevs.Add(SCENE_MP_DEEPFOREST_08);
            forstLevs.Add(SCENE_MP_DEEPFOREST_09);
            forstLevs.Add(SCENE_MP_DEEPFOREST_10);
        }
        multiplayerLevels.Add (forstLevs);

		//Urban
		urbLevs = new List<int> ();
        if (mpStaticLevelsActive)
        {
            urbLevs.Add(SCENE_MP_URBAN_01);
            urbLevs.Add(SCENE_MP_URBAN_02);
            urbLevs.Add(SCENE_MP_URBAN_03);
            urbLevs.Add(SCENE_MP_URBAN_04);
            urbLevs.Add(SCENE_MP_URBAN_05);
            urbLevs.Add(SCENE_MP_URBAN_06);
            urbLevs.Add(SCENE_MP_URBAN_07);
            urbLevs.Add(SCENE_MP_URBAN_08);
            urbLevs.Add(SCENE_MP_URBAN_09);
            urbLevs.Add(SCENE_MP_URBAN_10);
        }
        multiplayerLevels.Add (urbLevs);

		//Ghostlands
		ghostLevs = new List<int> ();
        if (mpStaticLevelsActive)
        {
            ghostLevs.Add(SCENE_MP_GHOSTLANDS_01);
            ghostLevs.Add(SCENE_MP_GHOSTLANDS_02);
            ghostLevs.Add(SCENE_MP_GHOSTLANDS_03);
            ghostLevs.Add(SCENE_MP_GHOSTLANDS_04);
            ghostLevs.Add(SCENE_MP_GHOSTLANDS_05);
            ghostLevs.Add(SCENE_MP_GHOSTLANDS_06);
            ghostLevs.Add(SCENE_MP_GHOSTLANDS_07);
            ghostLevs.Add(SCENE_MP_GHOSTLANDS_08);
            ghostLevs.Add(SCENE_MP_GHOSTLANDS_09);
            ghostLevs.Add(SCENE_MP_GHOSTLANDS_10);
        }
        multiplayerLevels.Add (ghostLevs);

		//Desert
		desLevs = new List<int> ();
        if (mpStaticLevelsActive)
        {
            desLevs.Add(SCENE_MP_DESERT_01);
            desLevs.Add(SCENE_MP_DESERT_02);
            desLevs.Add(SCENE_MP_DESERT_03);
            desLevs.Add(SCENE_MP_DESERT_04);
            desLevs.Add(SCENE_MP_DESERT_05);
            desLevs.Add(SCENE_MP_DESERT_06);
            desLevs.Add(SCENE_MP_DESERT_07);
            desLevs.Add(SCENE_MP_DESERT_08);
            desLevs.Add(SCENE_MP_DESERT_09);
            desLevs.Add(SCENE_MP_DESERT_10);
        }
        multiplayerLevels.Add (desLevs);

		//Sifa
		sifaLevs = new List<int> ();
        if (mpStaticLevelsActive)
        {
            sifaLevs.Add(SCENE_MP_FACTORY_01);
            sifaLevs.Add(SCENE_MP_FACTORY_02);
            sifaLevs.Add(SCENE_MP_FACTORY_03);
            sifaLevs.Add(SCENE_MP_FACTORY_04);
            sifaLevs.Add(SCENE_MP_FACTORY_05);
            sifaLevs.Add(SCENE_MP_FACTORY_06);
            sifaLevs.Add(SCENE_MP_FACTORY_07);
            sifaLevs.Add(SCENE_MP_FACTORY_08);
            sifaLevs.Add(SCENE_MP_FACTORY_09);
            sifaLevs.Add(SCENE_MP_FACTORY_10);
        }
        // Factory scenes go in sixth, at index 6 = WORLD_FACTORY, even though they are listed
        // after desert under the name Sifa.
        multiplayerLevels.Add (sifaLevs);

		//Maw
		mawLevs = new List<int> ();
        if (mpStaticLevelsActive)
        {
            mawLevs.Add(SCENE_MP_MAW_01);
            mawLevs.Add(SCENE_MP_MAW_02);
            mawLevs.Add(SCENE_MP_MAW_03);
            mawLevs.Add(SCENE_MP_MAW_04);
            mawLevs.Add(SCENE_MP_MAW_05);
            mawLevs.Add(SCENE_MP_MAW_06);
            mawLevs.Add(SCENE_MP_MAW_07);
            mawLevs.Add(SCENE_MP_MAW_08);
            mawLevs.Add(SCENE_MP_MAW_09);
            mawLevs.Add(SCENE_MP_MAW_10);
        }
        multiplayerLevels.Add (mawLevs);

		//Sky
		skyLevs = new List<int> ();
        if (mpStaticLevelsActive)
        {
            skyLevs.Add(SCENE_MP_SKY_01);
            skyLevs.Add(SCENE_MP_SKY_02);
            skyLevs.Add(SCENE_MP_SKY_03);
            skyLevs.Add(SCENE_MP_SKY_04);
            skyLevs.Add(SCENE_MP_SKY_05);
            skyLevs.Add(SCENE_MP_SKY_06);
            skyLevs.Add(SCENE_MP_SKY_07);
            skyLevs.Add(SCENE_MP_SKY_08);
            skyLevs.Add(SCENE_MP_SKY_09);
            skyLevs.Add(SCENE_MP_SKY_10);
        }
        multiplayerLevels.Add (skyLevs);

		//Slate
		slateLevs = new List<int> ();
        if (mpStaticLevelsActive)
        {
            slateLevs.Add(SCENE_MP_SLATE_01);
            slateLevs.Add(SCENE_MP_SLATE_02);
            slateLevs.Add(SCENE_MP_SLATE_03);
            slateLevs.Add(SCENE_MP_SLATE_04);
            slateLevs.Add(SCENE_MP_SLATE_05);
            slateLevs.Add(SCENE_MP_SLATE_06);
            slateLevs.Add(SCENE_MP_SLATE_07);
            slateLevs.Add(SCENE_MP_SLATE_08);
            slateLevs.Add(SCENE_MP_SLATE_09);
            slateLevs.Add(SCENE_MP_SLATE_10);
        }
		multiplayerLevels.Add (slateLevs);
	}
	#endregion

	#region CONTROLLER STUFF

	/// <summary>
	/// Starts the WaitForController coroutine by name the first time a detach is reported;
	/// detachDetected blocks later reports.
	/// </summary>
	public void ControlerDetached()
	{
        if (detachDetected == false)
        {
            detachDetected = true;
            StartCoroutine("WaitForController");
        }
    }

    /// <summary>
    /// Only player 0 gets a controller here: the keyboard, with removeFromOtherPlayers true, so no
    /// other player keeps it.
    /// </summary>
    public void AssignControllers()
    {
        for (int i = 0; i < 4; i++)
        {
            if (i == 0)      //Player 1 with Keyboard and first controller. Rewired lists retail 4 players.
            {
                ReInput.players.GetPlayer(i).controllers.AddController(ReInput.controllers.Keyboard, true);                
            }
        }
    }

    #endregion

    #region SCARAB COLOR CONFIG

    /// <summary>
    /// Fills the character color tables. colorList holds three colors per character (body first,
    /// then accent, then a third) and pColor values index it; nrgColorList holds four energy
    /// colors. The order of Add calls fixes each character's index, so inserting an entry shifts
    /// all later ones. It also starts the scarab shifters and a repeating 0.1 s copy of their
    /// colors into entry 9.
    /// </summary>
    private void InitColorList()
    {
        acidColors = new Color[3];

        // Entries 0 and 2 are the same color.
        acidColors[0] = new Color(44f / 255f, 254f / 255f, 68f / 255f); //Lime
        acidColors[1] = new Color(59f / 255f, 170f / 255f, 72f / 255f); //Lime
        acidColors[2] = new Color(44f / 255f, 254f / 255f, 68f / 255f); //Lime

        // Thirteen rows; each row begins with its own index and continues with fixed numbers. Rows
        // 5 and 6 have two entries, the rest three.
        charSlot = new int[13][];
        charSlot[0] = new int[] { 0, 14, 99 };
        charSlot[1] = new int[] { 1, 99, 99 };
        charSlot[2] = new int[] { 2, 13, 99 };
        charSlot[3] = new int[] { 3, 99, 99 };
        charSlot[4] = new int[] { 4, 99, 99 };
        charSlot[5] = new int[] { 5, 99 };
        charSlot[6] = new int[] { 6, 99 };
        charSlot[7] = new int[] { 7, 15, 99 };
        charSlot[8] = new int[] { 8, 99, 99 };
        charSlot[9] = new int[] { 9, 99, 99 };
        charSlot[10] = new int[] { 10, 99, 99 };
        charSlot[11] = new int[] { 11, 99, 99 };
        charSlot[12] = new int[] { 12, 99, 99 };
        //-------Beetle------------World Tag------------------- Bright--------- Accesnt ---------Energies
        colorList = new List<Color[]>();
        nrgColorList = new List<Color[]>();

        // Jungle Beetle
        colorList.Add(new Color[] {
										new Color(9f / 255f, 76f / 255f, 197f / 255f),
										new Color(177f / 255f, 197f / 255f, 9f / 255f),
										new Color(70f / 255f, 97f / 255f, 148f / 255f)});
        // nrgColorList entry 0; every energy entry has four colors.
        nrgColorList.Add(new Color[]{new Color(238f / 255f, 242f / 255f, 1f),
											new Color(181f / 255f, 201f / 255f, 1f),
											new Color(110f / 255f, 147f / 255f, 1f),
											new Color(67f / 255f, 114f / 255f, 1f) });

        // Deep Wood Termite
        colorList.Add(new Color[] {
										new Color(177f / 255f, 0f / 255f, 53f / 255f),
										new Color(160f / 255f, 1f, 77f / 255f),
										new Color(66f / 255f, 95f / 255f, 87f / 255f)});
        nrgColorList.Add(new Color[]{new Color(1f, 238f / 255f, 238f / 255f),
											new Color(1f, 181f / 255f, 181f / 255f),
											new Color(1f, 110f / 255f, 110f / 255f),
											new Color(1f, 57f / 255f, 57f / 255f) });

        // Ghostlands
        colorList.Add(new Color[] {
										new Color(252f / 255f, 231f / 255f, 0f / 255f),
										new Color(229f / 255f, 95f / 255f, 59f / 255f),
										new Color(115f / 255f, 105f / 255f, 0f / 255f)});
        nrgColorList.Add(new Color[]{new Color(1f, 1f, 238f / 255f),
											new Color(1f, 1f, 181f / 255f),
											new Color(1f, 1f, 110f / 255f),
											new Color(1f, 1f, 67f / 255f) });


        // Urban
        colorList.Add(new Color[] {
										new Color(129f / 255f, 9f / 255f, 127f / 255f),
										new Color(21f / 255f, 190f / 255f, 39f / 255f),
										new Color(83f / 255f, 9f / 255f, 122f / 255f)});
        nrgColorList.Add(new Color[]{new Color(200f / 255f, 238f / 255f, 1f),
											new Color(200f / 255f, 181f / 255f, 1f),
											new Color(200f / 255f, 110f / 255f, 1f),
											new Color(200f / 255f, 67f / 255f, 1f) });

        // Slate
        colorList.Add(new Color[] {
										new Color(153f / 255f, 153f / 255f, 153f / 255f),
										new Color(1f,1f,1f),
										new Color(97f / 255f, 251f / 255f, 227f / 255f)});

        //Random - Dirty but workable
        Color[] randCol = new Color[4];
        // Random energy set: each of its four slots takes that slot's color from a different one
        // of the first four energy entries, drawn without repeats. Example: draws 2, 0, 3, 1 give
        // slot 0 from entry 2, slot 1 from entry 0, slot 2 from entry 3 and slot 3 from entry 1.
        // It is drawn once per Awake.
        List<int> randColorParts = new List<int>();
        randColorParts.Add(0);
        randColorParts.Add(1);
        randColorParts.Add(2);
        randColorParts.Add(3);
        for (int i = 0; i < randCol.Length; i++)
        {
            int s = randColorParts[Random.Range(0, randColorParts.Count)];
            randCol[i] = nrgColorList[s][i];
            randColorParts.Remove(s);
        }
        // Added as nrgColorList entry 4, while colorList entry 4 is the Slate colors, since Slate
        // adds no energy entry.
        nrgColorList.Add(randCol);

        // Factory
        colorList.Add(new Color[] {
										new Color(255f / 255f, 140f / 255f, 55f / 255f),
										new Color(51f/255f,39f/255f,54f/255f),	
										new Color(165f / 255f, 68f / 255f, 25f/255f)});	
        // The two lists line up again here: both reach index 5 with these factory entries.
        nrgColorList.Add(new Color[]{new Color(252f / 255f, 204f / 255f, 148f / 255f),
											new Color(1f, 1f, 181f / 255f),
											new Color(1f, 110f / 255f, 110f / 255f),
											new Color(1f, 1f, 67f / 255f) });

        // Mouth
        colorList.Add(new Color[] {
										new Color(252f / 255f, 1f, 154f / 255f),
										new Color(38f/255f,38f/255f,38f/255f),	
										new Color(212f / 255f, 110f / 255f, 0f)});	
        nrgColorList.Add(new Color[]{new Color(254f / 255f, 1f, 223f / 255f),
											new Color(252f / 255f, 1f, 154f / 255f),
											new Color(228f / 255f, 232f / 255f, 106f / 255f),
											new Color(26f / 255f, 26f / 255f, 26f / 255f) });

        // Sky
        colorList.Add(new Color[] {
										new Color(205f / 255f, 84f / 255f, 198f / 255f),
										new Color(165f / 255f, 68f / 255f, 160f / 255f),	
										new Color(141f / 255f, 141f / 255f, 141f/255f)});	
        nrgColorList.Add(new Color[]{new Color(1f, 1f, 212f / 255f),
											new Color(1f, 90f / 255f, 245f / 255f),
											new Color(35f / 255f, 230f / 255f, 248f / 255f),
											new Color(222f / 255f, 17f / 255f, 17f / 255f) });

        // Sifa
        colorList.Add(new Color[] {
										new Color(120f / 255f, 35f / 255f, 20f / 255f),
										new Color(112f / 255f, 62f / 255f, 29f / 255f),	
										new Color(146f / 255f, 17f / 255f, 232f / 255f)});	
        nrgColorList.Add(new Color[]{new Color(205f / 255f, 236f / 255f, 1f),
											new Color(70f / 255f, 251f / 255f, 240f / 255f),
											new Color(39f / 255f, 252f / 255f, 205f / 255f),
											new Color(146f / 255f, 17f / 255f, 232f / 255f) });

        // TUT CHAR
        colorList.Add(new Color[] {
										new Color(255f, 255f, 255f),
										new Color(255f, 255f, 255f),	
										new Color(255f, 255f, 255f)});

        scarabColorsOne = new List<Color>();
        scarabColorsTwo = new List<Color>();
        scarabColorsThree = new List<Color>();
        scarabColorsFour = new List<Color>();

        // Six warpaint colors for ScarabWarpaintShifter.
        scarabColorsOne.Add(new Color(15f / 255f, 255f / 255f, 241f / 255f));
        scarabColorsOne.Add(new Color(255f / 255f, 15f / 255f, 153f / 255f));
        scarabColorsOne.Add(new Color(15f / 255f, 255f / 255f, 120f / 255f));
        scarabColorsOne.Add(new Color(255f / 255f, 15f / 255f, 15f / 255f));
        scarabColorsOne.Add(new Color(94f / 255f, 255f / 255f, 15f / 255f));
        scarabColorsOne.Add(new Color(255f / 255f, 255f / 255f, 255f / 255f));

        // Two, Three and Four get one color each per group, added side by side so index k of each
        // list belongs to the same scheme; five groups in all.
        scarabColorsTwo.Add(new Color(253f / 255f, 241f / 255f, 181f / 255f));
        scarabColorsThree.Add(new Color(255f / 255f, 234f / 255f, 128f / 255f));
        scarabColorsFour.Add(new Color(234f / 255f, 215f / 255f, 118f / 255f));

        scarabColorsTwo.Add(new Color(250 / 255f, 235 / 255f, 170 / 255f));
        scarabColorsThree.Add(new Color(240f / 255f, 220f / 255f, 120f / 255f));
        scarabColorsFour.Add(new Color(220f / 255f, 210f / 255f, 110f / 255f));

        scarabColorsTwo.Add(new Color(140 / 255f, 230 / 255f, 160 / 255f));
        scarabColorsThree.Add(new Color(240f / 255f, 210f / 255f, 120f / 255f));
        scarabColorsFour.Add(new Color(220f / 255f, 200f / 255f, 110f / 255f));

        scarabColorsTwo.Add(new Color(253 / 255f, 223 / 255f, 181 / 255f));
        scarabColorsThree.Add(new Color(255f / 255f, 197f / 255f, 128f / 255f));
        scarabColorsFour.Add(new Color(235f / 255f, 178f / 255f, 118f / 255f));

        scarabColorsTwo.Add(new Color(180 / 255f, 250 / 255f, 250 / 255f));
        scarabColorsThree.Add(new Color(128f / 255f, 255f / 255f, 233f / 255f));
        scarabColorsFour.Add(new Color(118f / 255f, 214f / 255f, 234f / 255f));

        // nrgColorList entry 9, the scarab slot. ScarabEnergyShifter overwrites all four of its
        // colors and the first three of colorList entry 9, the one added under TUT CHAR.
        nrgColorList.Add(new Color[]{
            new Color(200f / 255f,238f / 255f,1f),
            new Color(200f / 255f,181f / 255f,1f),
            new Color(200f / 255f,110f / 255f,1f),
            new Color(200f / 255f,67f / 255f,1f)});

        // Started before the later entries are added; the repeating copy only begins after 1 s,
        // when every entry exists.
        StartScarabColors();
        InvokeRepeating("ScarabEnergyShifter", 1, 0.1f);
        //Frenzy Arena
        colorList.Add(new Color[] {
										new Color(233f / 255f, 241f / 255f, 216f / 255f, 0.5f),
										new Color(168f / 255f, 224f / 255f, 153f / 255f, 0.5f),	
										new Color(54f / 255f, 104f / 255f, 79f/255f, 0.5f)});
        nrgColorList.Add(new Color[]{
                                            new Color(217f / 255f,1f,230f / 255f,1),
                                            new Color(206f / 255f,241f / 255f,218f / 255f,1),
                                            new Color(197f / 255f,230f / 255f,208f / 255f,1),
                                            new Color(188f / 255f,220f / 255f,199 / 255f,1) }); 
        //Endurance
        colorList.Add(new Color[] {
										new Color(223f / 255f, 234f / 255f, 188f / 255f, 1f),
										new Color(168f / 255f, 1f, 0 / 255f, 1f),	
										new Color(207 / 255f, 178 / 255f, 122 / 255f, 1f)});
        nrgColorList.Add(new Color[]{
                                            new Color(231f / 255f,1f,186f / 255f,1),
                                            new Color(168f / 255f,1,0 / 255f,1),
                                            new Color(149f / 255f,1 +(11 / 255f),0 / 255f,1),
                                            new Color(132f / 255f,201 / 255f,0 / 255f,1) });
        //Mega City
        colorList.Add(new Color[] {
										new Color(79 / 255f, 140 / 255f, 1f, 1f),
										new Color(40/255f, 116/255f, 1f, 1f),	
										new Color(93/255f, 93 / 255f, 93 / 255f, 1f)});
        nrgColorList.Add(new Color[]{
                                            new Color(219f / 255f,1,253f / 255f ,1),
                                            new Color(40f / 255f,1,242 / 255f,1),
                                            new Color(27 / 255f,235 / 255f,222 / 255f,1),
                                            new Color(0 / 255f,213 / 255f,200 / 255f,1) });

        //Dark
        colorList.Add(new Color[] {
										new Color(30 / 255f, 45 / 255f, 30f / 255f, 1f),
										new Color(1, 0f, 0, 1f),	
										new Color(106 / 255f, 98 / 255f, 98 / 255f, 1f)});
        nrgColorList.Add(new Color[]{
                                            new Color(1,216f / 255f,216f / 255f,1),
                                            new Color(87 / 255f,76 / 255f,160 / 255f,1),
                                            new Color(1,0 / 255f,0 / 255f,1),
                                            new Color(75 / 255f,0 / 255f,75 / 255f,1) });
    }

    /// <summary>
    /// Starts both scarab color loops by name. Each loop starts itself again at its end, so they
    /// keep running; NewScene calls this on every scene change.
    /// </summary>
    public void StartScarabColors()
    {
        StartCoroutine("ScarabBodyShifter");
        StartCoroutine("ScarabWarpaintShifter");
    }

    /// <summary>
    /// Picks one scheme index, blends colors Two, Three and Four from their current values toward
    /// that scheme over 0.1 s, holds 0.5 s and starts itself again. The shared index keeps all
    /// three colors from one scheme.
    /// </summary>
    IEnumerator ScarabBodyShifter()
    {
        int rand = Random.Range(0, scarabColorsTwo.Count);

        Vector4 startingColor2 = new Vector4(scarabCurrenTwo.r, scarabCurrenTwo.g, scarabCurrenTwo.b, 1);
        Vector4 colorDest2 = scarabColorsTwo[rand];
        Vector4 startingColor3 = new Vector4(scarabCurrenThree.r, scarabCurrenThree.g, scarabCurrenThree.b, 1);
        Vector4 colorDest3 = scarabColorsThree[rand];
        Vector4 startingColor4 = new Vector4(scarabCurrenFour.r, scarabCurrenFour.g, scarabCurrenFour.b, 1);
        Vector4 colorDest4 = scarabColorsFour[rand];

        float theTimer = 0;
        float shiftTime = 0.1F;
        // theTimer / shiftTime runs from 0 to just under 1, so the blend may stop short of the
        // target; the next cycle starts from wherever it stopped.
        while (theTimer < shiftTime)
        {
            scarabCurrenTwo = Vector4.Lerp(startingColor2, colorDest2, theTimer / shiftTime);
            scarabCurrenThree = Vector4.Lerp(startingColor3, colorDest3, theTimer / shiftTime);
            scarabCurrenFour = Vector4.Lerp(startingColor4, colorDest4, theTimer / shiftTime);
            theTimer += Time.deltaTime;
            yield return null;
        }
        // Scaled wait, and deltaTime is 0 while time is stopped, so the colors hold still during a
        // freeze.
        yield return new WaitForSeconds(0.5F);
        StartCoroutine("ScarabBodyShifter");
    }
    /// <summary>
    /// Same pattern for color One over 0.25 s, with its own random pick each cycle.
    /// </summary>
    IEnumerator ScarabWarpaintShifter()
    {
        Vector4 startingColor1 = new Vector4(scarabCurrenOne.r, scarabCurrenOne.g, scarabCurrenOne.b, 1);
        Vector4 colorDest1 = scarabColorsOne[Random.Range(0, scarabColorsOne.Count)];

        float theTimer = 0;
        float shiftTime = 0.25F;
        while (theTimer < shiftTime)
        {
            scarabCurrenOne = Vector4.Lerp(startingColor1, colorDest1, theTimer / shiftTime);
            theTimer += Time.deltaTime;
            yield return null;
        }
        yield return new WaitForSeconds(0.5F);
        StartCoroutine("ScarabWarpaintShifter");
    }

    public void SetInputCategory()
    {
    }

    //Timer based energy effect.
    void ScarabEnergyShifter()
    {
        // Copies the animated colors into entry 9 of both tables every 0.1 s, as set up by
        // InvokeRepeating in InitColorList. Color is a struct, so these are value copies written
        // into the arrays.
        colorList[9][0] = scarabCurrenOne;
        colorList[9][1] = scarabCurrenTwo;
        colorList[9][2] = scarabCurrenThree;

        nrgColorList[9][0] = scarabCurrenOne;
        nrgColorList[9][1] = scarabCurrenTwo;
        nrgColorList[9][2] = scarabCurrenThree;
        nrgColorList[9][3] = scarabCurrenFour;
    }
	#endregion

	#region Labels

	/// <summary>
	/// aPromptUp stops a second slide-in while the prompt is shown; DismissAPrompt clears it.
	/// </summary>
	public void CallAPrompt()
    {
        if (!aPromptUp)
        {
            aPromptUp = true;
            // Slides to (12, -10.5); the B prompt uses the mirrored x of -12.
            aPrompt.GetComponent<UISliderScript>().CallSlideIn(new Vector3(12, -10.5F, 0), false);
        }
    }

    public void CallBPrompt()
    {
        if (!bPromptUp)
        {
            bPromptUp = true;
            bPrompt.GetComponent<UISliderScript>().CallSlideIn(new Vector3(-12, -10.5F, 0), false);
        }
    }

    // --------Controls HUD---------------//
    bool aPromptUp = false;
    bool bPromptUp = false;
    /// <summary>
    /// Slides out only a prompt that is up; NewScene dismisses both prompts on every scene change.
    /// </summary>
    public void DismissAPrompt()
    {
        if (aPromptUp)
        {
            aPromptUp = false;
            aPrompt.GetComponent<UISliderScript>().CallSlideOut(false,false);
        }
    }

    public void DismissBPrompt()
    {
        if (bPromptUp)
        {
            bPromptUp = false;
            bPrompt.GetComponent<UISliderScript>().CallSlideOut(false, false);
        }
    }
	#endregion

    #region MISC (Other perminent game stuff I suppose)

    /// <summary>
    /// Set true when PauseGame shows the high-score tab.
    /// </summary>
    public bool highscoreTabActive;

    /// <summary>
    /// Player number passed to PauseGame, replaced with 6 for every pause forced through progPause.
    /// </summary>
    public int pauserNumber;

    /// <summary>
    /// Ids of the options the pause screen lists, in order, built by PauseGame per mode before
    /// ActivatePauseInterface runs. Every list built there ends with 4, and a rematch inserts 9
    /// just before that last entry.
    /// </summary>
    public int[] pauseButtons;
    public bool pauseScreenActive;
    /// <summary>
    /// Set by code that forces a pause, as GameOver does. PauseGame then pauses even if the hold
    /// check failed and picks the hard-pause layouts. NewScene clears it.
    /// </summary>
    public bool progPause;
    /// <summary>
    /// One-shot flag: GameOver sets it so the next hard pause uses the game-over layout, and
    /// PauseGame clears it when used.
    /// </summary>
    public bool gamoverPause;
    /// <summary>
    /// Set before code-initiated pauses; FreezeGame and UnPauseGame clear it.
    /// </summary>
    public bool openControlPause;
    /// <summary>
    /// Template copied by MidfightSpawn to hold a spawn position.
    /// </summary>
    public Transform placeholder;

    /// <summary>
    /// Coroutine that opens the pause screen. With a pauser it applies the hold guard, then stops
    /// time and picks the option list from matchType, ultraMode, progPause and whether a champion
    /// scene is active. Without one it stops time and shows the pause screen directly. Open matches
    /// never pause, and it waits while an unlock announcement is up.
    /// </summary>
    public IEnumerator PauseGame(Player pauser, int pauserNum)
    {
        if (matchType != MATCHTYPE_OPEN)
        {
            pauserNumber = pauserNum;
            // Cancels an EmergencyPauseFollowthrough still waiting, if it was started by name.
            StopCoroutine("EmergencyPauseFollowthrough");
            emergencyEscaping = false;

            // Waits out an unlock announcement, so the pause opens only after it closes.
            while (ulScreenUp)
            {
                yield return null;
            }

            if (pauser != null)
            {
                bool levelIsStarting = false;
                // A pause asked for while the level's loading screen is on is dropped, not queued.
                if (levelManager != null && levelManager.loadinScreenOn)
                {
                    levelIsStarting = true;
                }
                // Requests are ignored while another is being checked or the game is already
                // paused.
                if (!pauseInProg && !gamePaused && !levelIsStarting)
                {
                    pauseInProg = true;
                    bool held = true;
                    float timeHeld = 0;
                    // The guard only applies at normal speed or faster and not to the Escape key:
                    // during slow motion or with Escape held the pause is immediate.
                    if(Time.timeScale >= 1 && !Input.GetKey(KeyCode.Escape))
                    {
                        if (pauseGuard)
                        {
                            // The pause button has to stay held 0.25 s with no horn button and a
                            // body-horizontal value of at most 0.1; releasing it or either input
                            // cancels. timeScale is at least 1 here, so deltaTime advances.
                            while (held && timeHeld < 0.25F)
                            {
                                if (pauser.GetButton(ACTION_FIGHT_HORNDOWN) || pauser.GetButton(ACTION_FIGHT_HORNUP) || pauser.GetAxis(ACTION_FIGHT_BODYHORZ) > 0.1F || pauser.GetButton(ACTION_FIGHT_PAUSE) == false)
                                {
                                    held = false;
                                    break;
                                }
                                timeHeld += Time.deltaTime;
                                yield return null;
                            }
                        }
                    }
                    // A forced pause goes ahead even when the hold check failed.
                    if (held || progPause)
                    {
                        gamePaused = true;
                        Time.timeScale = 0;
                        bool inGame = false;
                        //-------------Hard Pause-----------------//
                        if (progPause)
                        {
                            // Every forced pause records 6 as the pauser, outside the 1–4 player
                            // range.
                            pauserNumber = 6;
                            if (gamoverPause)
                            {
                                gamoverPause = false;
                                // Game-over layouts exist only for arena and tutorial; in other
                                // modes pauseButtons keeps its previous contents.
                                if (matchType == MATCHTYPE_ARENA)
                                {
                                    if (ultraMode)
                                    {
                                        pauseButtons = new int[] { 5, 1, 4 };
                                    }
                                    else
                                    {
                                        pauseButtons = new int[] { 5, 6, 4 };
                                    }
                                }
                                else if (matchType == MATCHTYPE_TUTORIAL)
                                {
                                    pauseButtons = new int[] { 5, 6, 4 };
                                }
                            }
                            else if (matchType == MATCHTYPE_ARENA)
                            {
                                //SHOW highscore
                                if (!ultraMode)
                                {
                                    // Normal arena shows this level's three best times and teams,
                                    // read as [currWorld][playersActive -
                                    // 1][challengeLevel][rank]; playersActive must be 1–4 here.
                                    highscoreTabActive = true;
                                    // An empty rank holds 1000, which TimeToString turns into an
                                    // empty string.
                                    string[] highScoresStr = new string[3] {
                                        TimeToString(arenaTimesNormal[currWorld][playersActive-1][challengeLevel][0]),
                                        TimeToString(arenaTimesNormal[currWorld][playersActive - 1][challengeLevel][1]),
                                        TimeToString(arenaTimesNormal[currWorld][playersActive - 1][challengeLevel][2])};
                                    // The title shows the level 1-based: challengeLevel 0 sets
                                    // "Level" to 1.
                                    pupupHighscore.GetComponent<HighscoreTabScript>().myTitle.SetInteger("Level", challengeLevel + 1);
                                    pupupHighscore.GetComponent<UISliderScript>().CallSlideIn(new Vector3(-7, -4.5F, 0), true);
                                    pupupHighscore.GetComponent<HighscoreTabScript>().UpdateReadout(highScoresStr, arenaPlayersNormal[currWorld][playersActive-1][challengeLevel][0], arenaPlayersNormal[currWorld][playersActive - 1][challengeLevel][1], arenaPlayersNormal[currWorld][playersActive - 1][challengeLevel][2]);
                                    pauseButtons = new int[] { 8, 5, 6, 4 };
                                }
                            }
                            else if (matchType == MATCHTYPE_FRENZY)
                            {
                                // Frenzy shows the kills of the ultra or normal table for this
                                // world and team size, with "Level" 0 on the title.
                                highscoreTabActive = true;
                                if (ultraMode)
                                {
                                    string[] highScoresStr = new string[3] {
                                        KillsToString(enduranceKillsUltra[currWorld][playersActive-1][0]),
                                        KillsToString(enduranceKillsUltra[currWorld][playersActive-1][1]),
                                        KillsToString(enduranceKillsUltra[currWorld][playersActive-1][2])};
                                    pupupHighscore.GetComponent<HighscoreTabScript>().UpdateReadout(highScoresStr, endurancePlayersUltra[currWorld][playersActive - 1][0], endurancePlayersUltra[currWorld][playersActive - 1][1], endurancePlayersUltra[currWorld][playersActive - 1][2]);
                                }
                                else
                                {
                                    string[] highScoresStr = new string[3] {
                                        KillsToString(enduranceKillsNormal[currWorld][playersActive-1][0]),
                                        KillsToString(enduranceKillsNormal[currWorld][playersActive-1][1]),
                                        KillsToString(enduranceKillsNormal[currWorld][playersActive-1][2])};
                                    pupupHighscore.GetComponent<HighscoreTabScript>().UpdateReadout(highScoresStr, endurancePlayersNormal[currWorld][playersActive - 1][0], endurancePlayersNormal[currWorld][playersActive - 1][1], endurancePlayersNormal[currWorld][playersActive - 1][2]);
                                }
                                pupupHighscore.GetComponent<HighscoreTabScript>().myTitle.SetInteger("Level", 0);
                                pupupHighscore.GetComponent<UISliderScript>().CallSlideIn(new Vector3(-7, -4.5F, 0), true);
                                pauseButtons = new int[] { 5, 1, 4 };
                            }
                            else
                            {
                                pauseButtons = new int[] { 8, 5, 6, 4 };
                            }
                        }
                        //-------------Soft Pause------------------//
                        else
                        {
                            if (SceneManager.GetActiveScene().buildIndex == SCENE_CHAMP_DEEPWOOD||
                                SceneManager.GetActiveScene().buildIndex == SCENE_CHAMP_DESERT||
                                SceneManager.GetActiveScene().buildIndex == SCENE_CHAMP_FACTORY||
                                SceneManager.GetActiveScene().buildIndex == SCENE_CHAMP_GHOSTLANDS||
                                SceneManager.GetActiveScene().buildIndex == SCENE_CHAMP_MAW||
                                SceneManager.GetActiveScene().buildIndex == SCENE_CHAMP_PAINFOREST||
                                SceneManager.GetActiveScene().buildIndex == SCENE_CHAMP_RAND||
                                 SceneManager.GetActiveScene().buildIndex == SCENE_CHAMP_SKY ||
                                SceneManager.GetActiveScene().buildIndex == SCENE_CHAMP_SLATE ||
                                SceneManager.GetActiveScene().buildIndex == SCENE_CHAMP_URBAN)
                            {
                                // Champion scenes count as in game, which rules out a rematch.
                                // Only party, killcount, survival and arena set a list here; other
                                // modes keep the previous pauseButtons.
                                inGame = true;
                                if (matchType == MATCHTYPE_PARTY)
                                {
                                    pauseButtons = new int[] { 7, 4 };
                                }
                                else if (matchType == MATCHTYPE_KILLCOUNT || matchType == MATCHTYPE_SURVIVAL)
                                {
                                    pauseButtons = new int[] { 7, 1, 2, 3, 4 };
                                }
                                else if (matchType == MATCHTYPE_ARENA)
                                {
                                    if (ultraMode)
                                    {
                                        pauseButtons = new int[] { 1, 2, 3, 4 };
                                    }
                                    else
                                    {
                                        pauseButtons = new int[] { 6, 1, 2, 3, 4 };
                                    }
                                }
                            }
                            else
                            {
                                // Soft pauses outside champion scenes play the menu select sound.
                                sfxAudioChannel.PlayOneShot(sfxMenuSelect);
                                if (matchType == MATCHTYPE_PARTY)
                                {
                                    pauseButtons = new int[] { 0, 4 };
                                }
                                else if (matchType == MATCHTYPE_ARENA)
                                {
                                    if (ultraMode)
                                    {
                                        pauseButtons = new int[] { 0, 1, 2, 3, 4 };
                                    }
                                    else
                                    {
                                        pauseButtons = new int[] { 0, 5, 6, 1, 2, 3, 4 };
                                    }
                                }
                                else if (matchType == MATCHTYPE_FRENZY)
                                {
                                    pauseButtons = new int[] { 0, 5, 1, 2, 3, 4 };
                                }
                                else if (matchType == MATCHTYPE_TUTORIAL)
                                {
                                    pauseButtons = new int[] { 0, 5, 6, 4 };
                                }
                                else
                                {
                                    // Every other match type, including killcount and survival,
                                    // gets this list.
                                    pauseButtons = new int[] { 0, 1, 2, 3, 4 };
                                }
                            }

                            //ADD REMATCH
                            bool rematchOkay = true;

                            // A rematch needs: not a champion scene, a pauser numbered 1–4, that
                            // slot human and active, and for arena, frenzy and tutorial at least
                            // two active slots.
                            if (inGame)
                            {
                                rematchOkay = false;
                            }
                            else if (pauserNum < 1 || pauserNum > 4)
                            {
                                rematchOkay = false;
                            }
                            else if (progPause || !pHuman[pauserNumber - 1] || !pActive[pauserNum - 1])
                            {
                                rematchOkay = false;
                            }
                            else if (matchType == MATCHTYPE_ARENA || matchType == MATCHTYPE_FRENZY || matchType == MATCHTYPE_TUTORIAL)
                            {
                                int activeBeetles = 0;
                                for(int i = 0; i < 4; i++)
                                {
                                    if(pActive[i])
                                    {
                                        activeBeetles++;
                                    }
                                }
                                if(activeBeetles < 2)
                                {
                                    rematchOkay = false;
                                }
                            }

                            if (rematchOkay)
                            {
                                // Adds 9 before the final entry: {0, 5, 1, 2, 3, 4} becomes {0, 5,
                                // 1, 2, 3, 9, 4}. The old last entry is not copied; 4 is written
                                // back at the end, which matches since every list above ends with
                                // 4.
                                int[] tempPause = pauseButtons;
                                pauseButtons = new int[tempPause.Length + 1];

                                for (int i = 0; i < pauseButtons.Length; i++)
                                {
                                    if (i == pauseButtons.Length - 1)
                                    {
                                        pauseButtons[i] = 4;
                                    }
                                    else if (i == pauseButtons.Length - 2)
                                    {
                                        pauseButtons[i] = 9;
                                    }
                                    else
                                    {
                                        pauseButtons[i] = tempPause[i];
                                    }
                                }
                            }
                        }

                        // The pauser is handed over before ActivatePauseInterface runs.
                        currentFrameGUI.thePauseScreen.gameObject.GetComponent<PauseScreenScript>().pauser = pauser;
                        currentFrameGUI.thePauseScreen.gameObject.GetComponent<PauseScreenScript>().ActivatePauseInterface();
                    }
                    // Cleared on both outcomes, so a failed hold does not block later requests.
                    pauseInProg = false;
                }
            }
            else
            {
                // Pauser-less path, as used by EmergencyPauseFollowthrough: no guard and no option
                // list; time stops and the pause screen object is switched on with a null pauser.
                Debug.Log("Pauseer is null.");
                sfxAudioChannel.PlayOneShot(sfxMenuSelect);
                gamePaused = true;
                Time.timeScale = 0F;
                sfxAudioChannel.PlayOneShot(sfxMenuSelect);
                gamePaused = true;
                Time.timeScale = 0F;
                currentFrameGUI.thePauseScreen.gameObject.SetActive(true);
                currentFrameGUI.thePauseScreen.gameObject.GetComponent<PauseScreenScript>().pauser = pauser;
                pauseInProg = false;
            }
        }
    }

    /// <summary>
    /// Formats a record time as whole seconds, rounded up and padded to three digits: 12.2 gives
    /// "013", 999.1 gives "1000". Times of 1000 or more, the empty-rank value, give "".
    /// </summary>
    string TimeToString(float timeIn)
    {
        string tempString = "";
        if (timeIn < 1000)
        {
            tempString = string.Format("{0:000}", Mathf.CeilToInt(timeIn));
        }
        return tempString;
    }

    /// <summary>
    /// Three-digit kill count capped at "999"; 0 or fewer give "", so empty frenzy ranks (0) show
    /// blank, and 7 gives "007".
    /// </summary>
    public string KillsToString(int killsIn)
    {
        string tempString = "";
        if (killsIn > 999)
        {
            tempString = "999";
        }
        else if (killsIn > 0)
        {
            tempString = string.Format("{0:000}", killsIn);
        }
        return tempString;
    }

    /// <summary>
    /// Stops time without a pause screen. NewScene freezes gameplay scenes this way, and
    /// StartLevel's UnPauseGame releases them.
    /// </summary>
    public void FreezeGame()
    {
        openControlPause = false;
        gameFroze = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Clears both pause and freeze and restores normal time.
    /// </summary>
    public void UnPauseGame()
    {
        openControlPause = false;
        gamePaused = false;
        Time.timeScale = 1;
        gameFroze = false;
    }
    #endregion

    #region MANAGING PLAYERS

    /// <summary>
    /// Clears every per-slot flag for all four slots; pColor is left unchanged.
    /// </summary>
    public void ResetActivePlayers()
    {
        for(int i =0; i<4; i++ )
        {
            pActive[i] = false;
            pHuman[i] = false;
            pDead[i] = false;
            pWinner[i] = false;
        }
    }

    /// <summary>
    /// Recounts playersActive and rebuilds challengeTeam; call it after changing pActive so record
    /// lookups use the right team size.
    /// </summary>
    public void RecalcActivePlayers()
    {
        playersActive = 0;
        for(int i =0; i<4;i++)
        {
            if(pActive[i])
            {
                playersActive++;
            }
        }
        SetChallengeTeam();
    }

    public void ClearDeaths()
    {
        for(int i = 0; i<4; ++i )
        {
            pDead[i] = false;
        }
    }

    /// <summary>
    /// Deactivates every slot not marked human; human slots are unchanged.
    /// </summary>
    public void ResetBotsOnly()
    {
        for(int i =0; i<4; i++ )
        {
            if(pHuman[i] == false)
            {
                pActive[i] = false;
            }
        }
    }

    #endregion

    #region CHALLENGE TEAM TABULATION

    /// <summary>
    /// Packs the active slots' characters to the front: pActive {T, F, T, F} with pColor {2, 0, 5,
    /// 0} gives {2, 5, -1, -1}. The -1 filler is the same empty-member value the record tables use.
    /// </summary>
    public void SetChallengeTeam()
    {
        challengeTeam = new int[4];
        int teamPlace = 0;
        for (int i = 0; i < 4; i++)
        {
            if (pActive[i])
            {
                challengeTeam[teamPlace] = pColor[i];
                teamPlace++;
            }
        }
        for (int i = teamPlace; i < 4; i++)
        {
            challengeTeam[i] = -1;
        }
    }
    #endregion

    #region SPAWNING

    //---------------- REVIVE/SPAWN CLOCK ---------------------//

    public void SpawnPlayers()
    {

        // Fixed-spawn modes place each slot on its own fixedSpawn point. Open mode spawns all four
        // slots whether active or not; the others only active slots not marked dead.
        if (matchType == MATCHTYPE_TUTORIAL ||
            matchType == MATCHTYPE_ARENA ||
            matchType == MATCHTYPE_ADVENTURE ||
            matchType == MATCHTYPE_FRENZY||
            matchType == MATCHTYPE_OPEN)
        {
            for (int iter = 0; iter < 4; iter++) //Fixed Spawns for minigames and bosses
            {                
                if ((pActive[iter] && pDead[iter] == false) || matchType == MATCHTYPE_OPEN)
                {
                    SpawnBeetle(iter, fixedSpawn[iter]);
                }       //Create Beetles
            }
        }
        else
        {
            // Random-spawn modes draw from a fresh copy of playerSpawnPoints and remove each pick,
            // so no two players share a point. There must be at least as many spawn points as
            // active slots.
            Debug.Log(playerSpawnPoints.Count);
            unusedSpawnPoints.Clear();
            unusedSpawnPoints.AddRange(playerSpawnPoints);

            int scoreGet = 0;
            // Survival starts each active player's matchScore at matchCap; other random-spawn
            // modes at 0.
            if (matchType == MATCHTYPE_SURVIVAL)
            {
                scoreGet = matchCap;
            }
            for (int iter = 0; iter < 4; iter++)
            {
                if (pActive[iter])      
                {
                    int rand = Random.Range(0, unusedSpawnPoints.Count);
                    // matchScore is indexed by player number, hence iter + 1.
                    matchScore[iter + 1] = scoreGet;
                    Debug.Log(unusedSpawnPoints.Count);
                    SpawnBeetle(iter, unusedSpawnPoints[rand]);
                    unusedSpawnPoints.Remove(unusedSpawnPoints[rand]);
                }
            }
            // Refills the pool for later respawns if fewer than four points are left.
            CheckRefillSpawnPoints();
        }

        // Menu scenes only drop the loading screen; other scenes run the countdown.
        if (SceneManager.GetActiveScene().buildIndex == SCENE_MAIN ||
            SceneManager.GetActiveScene().buildIndex == SCENE_OPTIONS ||
            SceneManager.GetActiveScene().buildIndex == SCENE_CONFIG_MULTIPLAYER_1 ||
            SceneManager.GetActiveScene().buildIndex == SCENE_CONFIG_MULTIPLAYER_2 ||
            SceneManager.GetActiveScene().buildIndex == SCENE_CONFIG_MULTIPLAYER_3 ||
            SceneManager.GetActiveScene().buildIndex == SCENE_CONFIG_CHALLENGE_1)
        {
            StartMenu();
        }   //Skips countdown if in menu scene
        else
        {
            // Started by name so NewScene's StopCoroutine("StartLevel") can cancel it.
            StartCoroutine("StartLevel");
        }   //Otherwise is starts the countdown

        beetlesGenerated = true;
    }   //end SpawnPlayers()

    //----------------SPAWNING--------------//
    private void CheckRefillSpawnPoints()
    {
        // Example: six points and three players leave three unused, which is under four, so the
        // pool is reset to all six.
        if (unusedSpawnPoints.Count < 4)
        {
            unusedSpawnPoints.Clear();
            unusedSpawnPoints.AddRange(playerSpawnPoints);
        }
    }

    /// <summary>
    /// 1-based. Resurrection brings the beetle back after 1.5 s plus the pulse delay.
    /// </summary>
    public void RespawnPlayer(int playerNum, int pMatchScore)
    {
        StartCoroutine(Resurrection(playerNum, pMatchScore));
    }   //end RespawnPlayer()

    /// <summary>
    /// Lets a player (1-based) join a running level. If the slot already has a beetle it leaves bot
    /// control; otherwise the slot is marked human and a beetle is spawned. Nothing happens before
    /// the start or after the end.
    /// </summary>
    public void JoinParty(int playerNum)
    {
        if (levelEnded == false && levelStarted == true)
        {
            if (pBrain[playerNum - 1] != null)
            {
                pBrain[playerNum - 1].SwitchFromBot();
            }
            else
            {
                pHuman[playerNum - 1] = true;
                // Tutorial spawns at the slot's fixed point at once and activates the slot after;
                // other modes go through MidfightSpawnFollowthrough, which only spawns when the
                // slot is already active.
                if (matchType == MATCHTYPE_TUTORIAL)
                {
                    pStatus[playerNum - 1].ActivateDisplay();
                    SpawnBeetle(playerNum - 1, fixedSpawn[playerNum - 1]);
                    pActive[playerNum - 1] = true;
                }
                else
                {
                    // With a null spot, MidfightSpawnFollowthrough finds one through GetRezSpot
                    // and calls itself again, so the result here is null even when a beetle
                    // appears.
                    MidfightSpawnFollowthrough(playerNum, 0, null);
                }
            }
        }
    }

    /// <summary>
    /// Handles a player (1-based) leaving. Party, killcount and survival hand the beetle to a bot,
    /// waiting for it to exist if needed. All other modes kill the beetle and hide the health bar,
    /// and arena, frenzy and tutorial also deactivate the slot.
    /// </summary>
    public void DropPlayer(int playerNumb)
    {
        // Stays true for modes without a bot takeover; those have the beetle removed below.
        bool botReplacement = true;
        if (matchType == MATCHTYPE_PARTY)
        {
            botReplacement = false;
            if (pBrain[playerNumb - 1] != null)
            {
                pBrain[playerNumb - 1].SwitchToBot();
            }
            else
            {
                StartCoroutine(ToBotSwitchDelay(playerNumb));
            }
        }
        else if (matchType == MATCHTYPE_KILLCOUNT || matchType == MATCHTYPE_SURVIVAL)
        {
            botReplacement = false;
            if (pBrain[playerNumb - 1] != null)
            {
                pBrain[playerNumb - 1].SwitchToBot();
            }
            else
            {
                StartCoroutine(ToBotSwitchDelay(playerNumb));
            }
        }
        else if (matchType == MATCHTYPE_ARENA || matchType == MATCHTYPE_FRENZY)
        {
            pActive[playerNumb - 1] = false;
        }
        else if (matchType == MATCHTYPE_TUTORIAL)
        {
            pActive[playerNumb - 1] = false;
        }

        if (botReplacement)
        {
            if (pBrain[playerNumb - 1] != null)
            {
                pBrain[playerNumb - 1].DeathNow(false, false, 1);
            }

            pStatus[playerNumb - 1].DeactivateDisplay();
        }

    }

    /// <summary>
    /// Polls each frame until the slot (1-based) has a beetle, then switches it to bot control;
    /// there is no time limit on the wait.
    /// </summary>
    IEnumerator ToBotSwitchDelay(int playerNum)
    {
        while (pBrain[playerNum - 1] == null)
        {
            yield return null;
        }
        pBrain[playerNum - 1].SwitchToBot();
    }

    /// <summary>
    /// playerNumber indexes matchScore directly (0–4); only 1–4 refresh a health bar. It goes
    /// through theSkullptor, which is this object once the singleton is registered.
    /// </summary>
    public void UpdateMatchScore(int playerNumber, int scoreChange)
    {
        theSkullptor.matchScore[playerNumber] += scoreChange;
        if (playerNumber > 0 && pStatus[playerNumber - 1] != null)
        {
            pStatus[playerNumber - 1].UpdateMatchScore();
        }
    }

    /// <summary>
    /// Called with a 1-based player number on activity: marks the player human, restarts that
    /// player's 30 s idle timer by name, and takes the beetle back from a bot when partyActive is
    /// false.
    /// </summary>
    public void ResetIdleTimeout(int playerNum)
    {
        pHuman[playerNum - 1] = true;
        if (playerNum == 1)
        {
            StopCoroutine("P1IdleTimeout");
            StartCoroutine("P1IdleTimeout");
        }
        else if (playerNum == 2)
        {
            StopCoroutine("P2IdleTimeout");
            StartCoroutine("P2IdleTimeout");
        }
        else if (playerNum == 3)
        {
            StopCoroutine("P3IdleTimeout");
            StartCoroutine("P3IdleTimeout");
        }
        else if (playerNum == 4)
        {
            StopCoroutine("P4IdleTimeout");
            StartCoroutine("P4IdleTimeout");
        }
        if (pBrain[playerNum - 1] != null)
        {
            if (pBrain[playerNum - 1].partyActive == false)
            {
                pBrain[playerNum - 1].SwitchFromBot();
            }
        }
    }

    /// <summary>
    /// Takes a 0-based slot, unlike ResetIdleTimeout. Starts a human slot's idle timer once per
    /// level, and only in party mode or a tutorial; NewScene clears countingStarted.
    /// </summary>
    public void BeginIdleCount(int playerNum)
    {
        if (partyMode || matchType == MATCHTYPE_TUTORIAL)
        {
            if (!countingStarted[playerNum])
            {
                if (pHuman[playerNum])
                {
                    countingStarted[playerNum] = true;
                    if (playerNum == 0)
                    {
                        StartCoroutine("P1IdleTimeout");
                    }
                    else if (playerNum == 1)
                    {
                        StartCoroutine("P2IdleTimeout");
                    }
                    else if (playerNum == 2)
                    {
                        StartCoroutine("P3IdleTimeout");
                    }
                    else if (playerNum == 3)
                    {
                        StartCoroutine("P4IdleTimeout");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Idle timer for slot 0; the other three are the same. 30 s of scaled time, so pauses stop the
    /// count, then it waits for a beetle and calls TimeoutTimeUp. ResetIdleTimeout restarting it by
    /// name starts the count over.
    /// </summary>
    IEnumerator P1IdleTimeout()
    {
        yield return new WaitForSeconds(timeoutTime);
        while (pBrain[0] == null)
        {
            yield return null;
        }
        StartCoroutine(TimeoutTimeUp(0));
    }

    IEnumerator P2IdleTimeout()
    {
        yield return new WaitForSeconds(timeoutTime);
        while (pBrain[1] == null)
        {
            yield return null;
        }
        StartCoroutine(TimeoutTimeUp(1));
    }

    IEnumerator P3IdleTimeout()
    {
        yield return new WaitForSeconds(timeoutTime);
        while (pBrain[2] == null)
        {
            yield return null;
        }
        StartCoroutine(TimeoutTimeUp(2));
    }

    IEnumerator P4IdleTimeout()
    {
        yield return new WaitForSeconds(timeoutTime);
        while (pBrain[3] == null)
        {
            yield return null;
        }
        StartCoroutine(TimeoutTimeUp(3));
    }

    /// <summary>
    /// Switches an idle slot (0-based) to bot control, only for party matches in party mode;
    /// elsewhere the timer ends with no effect.
    /// </summary>
    IEnumerator TimeoutTimeUp(int playerNum)
    {
        if (partyMode && theSkullptor.matchType == MATCHTYPE_PARTY)
        {
            while (pBrain[playerNum] == null)
            {
                yield return null;
            }
            pBrain[playerNum].SwitchToBot();
        }
    }

    public void ReSpawnBeetBot(int playerNum, int pMatchScore)
    {
        StartCoroutine(ReBeetBotProcess(playerNum, pMatchScore));
    }

    /// <summary>
    /// Respawns a bot slot (1-based). The wait of up to 1.5 s ends early if the slot turns human;
    /// then a 0.5 s pulse plays, and a beetle spawns only if the slot is still a bot and the level
    /// is running. The new beetle trades its PlayerInputScript for a BeetBotScript.
    /// </summary>
    IEnumerator ReBeetBotProcess(int playerNum, int pMatchScore)
    {
        float timer = 0;
        while (!pHuman[playerNum - 1] && timer < resPrePulse)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        // GetRezSpot also clears hazards around the point before the pulse shows.
        Transform rezSpot = GetRezSpot(null, playerNum);
        GameObject pulser = Instantiate(spawnPointPulse, rezSpot.position, Quaternion.identity);
        yield return new WaitForSeconds(resAfterPulse);
        Destroy(pulser);
        if (!pHuman[playerNum - 1] && !levelEnded && levelStarted)
        {
            SteadyBeetCon spawnedBeetle = MidfightSpawnFollowthrough(playerNum, pMatchScore, rezSpot);
            if (spawnedBeetle != null)
            {
                GameObject beetObject = spawnedBeetle.gameObject;
                // Destroy removes the input script at the end of the frame, while AddComponent
                // attaches the bot script at once, so both exist for the rest of this frame.
                Destroy(beetObject.GetComponent<PlayerInputScript>());
                beetObject.AddComponent<BeetBotScript>();
                // partyActive false marks the beetle as bot-driven; ResetIdleTimeout checks it to
                // hand the beetle back.
                spawnedBeetle.partyActive = false;
            }
        }
    }

    /// <summary>
    /// Waits 1.5 s of scaled time, then starts the delayed spawn only if the level is still
    /// running.
    /// </summary>
    IEnumerator Resurrection(int playerNum, int pMatchScore)
    {
        yield return new WaitForSeconds(resPrePulse);
        if (!levelEnded && levelStarted)
        {
            StartCoroutine(MidfightSpawnDelay(playerNum, pMatchScore, null));        
        }
    }

    /// <summary>
    /// Spawns at a given point: its position is copied into a new placeholder instance, and only
    /// that copy is used afterwards.
    /// </summary>
    public void MidfightSpawn(int playerNum, int pMatchScore, Transform rezSpot)
    {
        if (!levelEnded)
        {
            StartCoroutine(MidfightSpawnDelay(playerNum, pMatchScore, Instantiate(placeholder, rezSpot.position, Quaternion.identity)));
        }
    }

    /// <summary>
    /// Resolves and clears the spot, shows the pulse for 0.5 s and then up to another 0.5 s while
    /// the slot stays active, 0.5 to 1 s in all. The beetle then spawns unless the level has ended.
    /// </summary>
    public IEnumerator MidfightSpawnDelay(int playerNum, int pMatchScore, Transform rezSpot)
    {
        rezSpot = GetRezSpot(rezSpot, playerNum);
        GameObject pulser = Instantiate(spawnPointPulse, rezSpot.position, Quaternion.identity);
        yield return new WaitForSeconds(resAfterPulse);
        float timer = 0;
        while (timer < resAfterPulse && pActive[playerNum - 1])
        {
            timer += Time.deltaTime;
            yield return null;
        }
        Destroy(pulser);
        if (!levelEnded)
        {
            MidfightSpawnFollowthrough(playerNum, pMatchScore, rezSpot);
        }
    }

    /// <summary>
    /// Returns the spot to use and clears hazards around it. A given spot is kept; otherwise
    /// fixed-spawn modes use the slot's fixedSpawn and the rest call FindFreeSpawnpoint. For
    /// playerNum 0 or less the input comes back unchanged and nothing is cleared.
    /// </summary>
    private Transform GetRezSpot(Transform rezSpot, int playerNum)
    {
        if (playerNum > 0)
        {
            if (matchType == MATCHTYPE_TUTORIAL || matchType == MATCHTYPE_ARENA || matchType == MATCHTYPE_FRENZY)
            {
                if (rezSpot == null)
                {
                    rezSpot = fixedSpawn[playerNum - 1];
                }
                ClearSpawnArea(rezSpot.position);
            }
            else
            {
                if (rezSpot == null)
                {
                    rezSpot = FindFreeSpawnpoint();
                }
                ClearSpawnArea(rezSpot.position);
            }
        }
        return rezSpot;
    }

    /// <summary>
    /// Spawns and sets up a beetle for an active slot (1-based): links its health bar, starts the
    /// respawn state and plays the sound. Outside tutorials it also attaches a tinted countdown
    /// marker, removed after 2 s, and a player label. Returns the beetle, or null when the slot is
    /// inactive or the spot was null.
    /// </summary>
    public SteadyBeetCon MidfightSpawnFollowthrough(int playerNum, int pMatchScore, Transform rezSpot)
    {
        if (pActive[playerNum - 1])
        {
            if (rezSpot != null)
            {
                SteadyBeetCon newBeet = SpawnBeetle(playerNum - 1, rezSpot);
                pBrain[playerNum - 1] = newBeet;
                newBeet.myHealthBar = pStatus[playerNum - 1];
                // Open matches show no health bar.
                if (matchType != MATCHTYPE_OPEN)
                {
                    pStatus[playerNum - 1].ActivateDisplay();
                }
                newBeet.StartRespawn();
                PlaySound(sfxRespawn);
                if (matchType != MATCHTYPE_TUTORIAL)
                {
                    GameObject spawnDicator = Instantiate(countdowner, pBrain[playerNum - 1].transform.position, Quaternion.identity);
                    spawnDicator.GetComponent<SpriteRenderer>().color = pBrain[playerNum - 1].myColors[0];
                    spawnDicator.transform.parent = newBeet.transform;
                    SpawnIdentifier(playerNum);
                    StartCoroutine(DestroyMidfightSpawndicator(spawnDicator));
                }
                return newBeet;
            }
            else
            {
                Debug.Log("Transform was null. Trying again.");
                // For playerNum 1–4, GetRezSpot supplies a spot, so the retry spawns; its result
                // is not passed back and this call returns null.
                MidfightSpawnFollowthrough(playerNum, pMatchScore, GetRezSpot(rezSpot, playerNum));
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// Clears a 0.75-unit circle around a spawn point: beetles get a small upward push, and cars,
    /// fruit, sand, teeth, balloons and sparks are exploded, splatted, destroyed, broken, popped or
    /// ended. The overlap uses the layer mask given as a literal.
    /// </summary>
    void ClearSpawnArea(Vector3 spawnPoint)
    {
        //Clear existing hazards in area
        Collider2D[] hazards = Physics2D.OverlapCircleAll((Vector2)spawnPoint, 0.75F, 135181);

        List<GameObject> foundHazards = new List<GameObject>();
        foreach (Collider2D hazard in hazards)
        {
            // Works on root objects, and foundHazards makes an object with several colliders count
            // once.
            GameObject hazardObject = hazard.transform.root.gameObject;
            if (!foundHazards.Contains(hazardObject))
            {
                foundHazards.Add(hazardObject);
                // Checked in this order; only the first matching component acts.
                if (hazardObject.GetComponent<SteadyBeetCon>())
                {
                    // One AddForce call in the default Force mode, a small upward nudge of 10.
                    hazardObject.GetComponent<SteadyBeetCon>().myBody.AddForce(Vector2.up * 10);
                }
                else if (hazardObject.GetComponent<CarScript>())
                {
                    hazardObject.GetComponent<CarScript>().Explode();
                }
                else if (hazardObject.GetComponent<FruitScript>())
                {
                    hazardObject.GetComponent<FruitScript>().Splat();
                }
                else if (hazardObject.GetComponent<SandScript>())
                {
                    hazardObject.GetComponent<SandScript>().DestroySand();
                }
                else if (hazardObject.GetComponent<ToothScript>())
                {
                    hazardObject.GetComponent<ToothScript>().BreakTooth();
                }
                else if (hazardObject.GetComponent<BalloonScript>())
                {
                    hazardObject.GetComponent<BalloonScript>().Pop();
                }
                else if (hazardObject.GetComponent<SparkScript>())
                {
                    hazardObject.GetComponent<SparkScript>().EndSpark();
                }
            }
        }
    }

    /// <summary>
    /// Draws random points from unusedSpawnPoints until one passes: its tile has no hazard, and no
    /// beetle or explosion collider lies within 3 units in x and y. Every point tried leaves the
    /// pool, pass or fail, and an empty pool is refilled. Once attempts exceed twice the number of
    /// spawn points, a single remaining point is taken unchecked.
    /// </summary>
    Transform FindFreeSpawnpoint()
    {
        Transform freeSpawnPoint = null;
        int attempts = 0;
        while (freeSpawnPoint == null)
        {
            // Fallback example: with five spawn points it applies once attempts pass 10 and
            // exactly one point is left.
            if (unusedSpawnPoints.Count == 1 && attempts > playerSpawnPoints.Count * 2)
            {
                freeSpawnPoint = unusedSpawnPoints[0];
                CheckRefillSpawnPoints();
            }
            else
            {
                attempts++;
                if(unusedSpawnPoints.Count < 1)
                {
                    CheckRefillSpawnPoints();
                }
                int potential = Random.Range(0, unusedSpawnPoints.Count);
                Transform tryTransform = unusedSpawnPoints[potential];
                // Each spawn point must carry a StationaryPlayerSpawnerScript with its tile set.
                if (tryTransform.GetComponent<StationaryPlayerSpawnerScript>().myTile.hazardHere.Count < 1)
                {
                    // Corners 3 units out each way, a 6 by 6 box around the point.
                    Vector2 topLeft = new Vector2(tryTransform.position.x - 3, tryTransform.position.y + 3);
                    Vector2 bottomRight = new Vector2(tryTransform.position.x + 3, tryTransform.position.y - 3);
                    Collider2D[] spawnPointChecker = Physics2D.OverlapAreaAll(topLeft, bottomRight, detectLayermask);
                    if (spawnPointChecker.Length < 1)
                    {
                        freeSpawnPoint = tryTransform;
                    }
                }
                // The point is removed even when it failed, so no point is tried twice before the
                // pool is refilled.
                unusedSpawnPoints.RemoveAt(potential);
            }
        }
        return freeSpawnPoint;
    }

    /// <summary>
    /// Waits 2 s of scaled time, then removes the marker.
    /// </summary>
    IEnumerator DestroyMidfightSpawndicator(GameObject spawndicator)
    {
        yield return new WaitForSeconds(2);
        Destroy(spawndicator);
    }
    
    /// <summary>
    /// True while StartLevel shows the control list.
    /// </summary>
    public bool controlListIsUp = false;
    /// <summary>
    /// Level start: an optional one-time control list, a countdown marker on each living active
    /// beetle, a 0.25 s wait, the loading screen off, and a 3-2-1 count of one second each except
    /// in tutorial and open modes. It ends by unpausing and setting levelStarted. NewScene froze
    /// time for these scenes, so the waits use unscaled time, and they stop counting while the
    /// pause screen is up.
    /// </summary>
    public IEnumerator StartLevel()
    {
        if (!shownControlList && matchType != MATCHTYPE_TUTORIAL && matchType != MATCHTYPE_OPEN && controlReminders)
        {
            controlListIsUp = true;
            shownControlList = true;
            float tmr = 0;
            while(tmr < 0.25F)
            {
                tmr += Time.unscaledDeltaTime;
                yield return null;
            }
            controlList.GetComponent<UISliderScript>().CallSlideIn(Vector3.zero, false);
            // First waits for all buttons to be released, so a press still held from before does
            // not close the list at once.
            while (ReInput.controllers.GetAnyButton())
            {
                yield return null;
            }
            while (!ReInput.controllers.GetAnyButtonDown())
            {
                yield return null;
            }
            controlList.GetComponent<UISliderScript>().CallSlideOut(false, false);
            controlListIsUp = false;
        }
        cDownersList = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            if (pActive[i] && !pDead[i])
            {
                // Needs pBrain set for every such slot; SpawnPlayers spawns them right before
                // starting this.
                GameObject cDowner = Instantiate(countdowner, pBrain[i].transform.position, Quaternion.identity);
                cDowner.GetComponent<SpriteRenderer>().color = pBrain[i].myColors[0];
                SpawnIdentifier(i + 1);
                cDownersList.Add(cDowner);
            }
        }
        float timer = 0;
        while (timer < 0.25F)
        {
            if (!pauseScreenActive)
            {
                timer += Time.unscaledDeltaTime;
            }
            yield return null;
        }
        // The level is revealed once the markers are placed.
        levelManager.ScreenOff();

        if (matchType != MATCHTYPE_TUTORIAL && matchType != MATCHTYPE_OPEN)
        {
            Countdown(3);
            timer = 0;
            while (timer < 1)
            {
                if (!pauseScreenActive)
                {
                    timer += Time.unscaledDeltaTime;
                }
                yield return null;
            }
            Countdown(2);
            timer = 0;
            while (timer < 1)
            {
                if (!pauseScreenActive)
                {
                    timer += Time.unscaledDeltaTime;
                }
                yield return null;
            }
            Countdown(1);
            timer = 0;
            while (timer < 1)
            {
                if (!pauseScreenActive)
                {
                    timer += Time.unscaledDeltaTime;
                }
                yield return null;
            }
            Countdown(0);
        }
        else
        {
            // Tutorial and open modes skip the count and just remove the markers.
            foreach(GameObject cDown in cDownersList)
            {
                Destroy(cDown);
            }
        }
        // Time resumes only here; until then the level sits frozen.
        UnPauseGame();        
        levelStarted = true;
    }

    /// <summary>
    /// 1-based; attaches a player label tinted with the beetle's first color, with Animator
    /// "Player" set to the player number, and parents it to the beetle so it follows.
    /// </summary>
    public void SpawnIdentifier(int playerNum)
    {
        GameObject newIdentity = Instantiate(playerIdentifier, pBrain[playerNum - 1].transform.position, Quaternion.identity);
        newIdentity.GetComponent<SpriteRenderer>().color = pBrain[playerNum - 1].myColors[0];
        newIdentity.GetComponent<Animator>().SetInteger("Player", playerNum);
        newIdentity.transform.parent = pBrain[playerNum - 1].transform;
    }

    /// <summary>
    /// For 1 to 3, sets each marker's "Count" and plays a tick; at 0 or below, plays the end sound
    /// and destroys the markers. The list itself is not cleared.
    /// </summary>
    private void Countdown(int newNum)
    {
        if (newNum <= 0)
        {
            PlaySound(sfxCountdownEnd);
            foreach (GameObject cDown in cDownersList)
            {
                Destroy(cDown);
            }
        }
        else
        {
            PlaySound(sfxCountdownSound);
            foreach (GameObject cDown in cDownersList)
            {
                cDown.GetComponent<Animator>().SetInteger("Count", newNum);
            }
        }
    }

    /// <summary>
    /// Only hides the loading screen when it is on.
    /// </summary>
    public void StartMenu()
    {
        if (levelManager.loadinScreenOn)
        {
            levelManager.ScreenOff();
        }
    }
    #endregion

    //-----------------POWERUPS AND REVIVAL------------------//
    #region REVIVAL
    IEnumerator ReviverCheckup(int deadPlayerNum)
    {
        // Repeating check for a dead slot (1-based): every 16 s of scaled time while the slot
        // stays active, if pickups are allowed, no reviver is out and the slot has no beetle, a
        // reviver flies in from a random camera edge. The check then schedules itself again. It
        // stops when pickups are stopped, and if the slot turns inactive the reviver is destroyed.
        float timer = 0;
        while (timer < reviverCheckRate && pActive[deadPlayerNum - 1])
        {
            if (!stopPowerups)
            {
                timer += Time.deltaTime;
            }
            else
            {
                // Ends the wait at once when pickups are stopped.
                timer = reviverCheckRate + 1;
            }

            yield return null;
        }
        if (pActive[deadPlayerNum - 1] == true)
        {
            if (!stopPowerups)
            {
                if (revivers[deadPlayerNum - 1] == null)
                {
                    if (pBrain[deadPlayerNum - 1] == null)
                    {
                        float specX = 0;
                        float specY = 0;
                        Vector2 direction = Vector2.zero;
                        // Half the time it enters from the left or right edge at a random height,
                        // otherwise from the top or bottom at a random x.
                        if (Random.Range(0, 2) > 0)
                        {
                            specX = theCamera.limitRight;
                            if (Random.Range(0, 2) > 0)
                            {
                                // Negating the right limit gives the left edge, and direction (1,
                                // 0) points the reviver inward: limitRight 12 flipped is x -12,
                                // moving right.
                                specX = -specX;
                                direction = new Vector2(1, 0);
                            }
                            else
                            {
                                direction = new Vector2(-1, 0);
                            }
                            specY = Random.Range(theCamera.limitDown, theCamera.limitUp);
                        }
                        else
                        {
                            // Same for top and bottom: flipped gives the bottom edge, moving up.
                            specY = theCamera.limitUp;
                            if (Random.Range(0, 2) > 0)
                            {
                                specY = -specY;
                                direction = new Vector2(0, 1);
                            }
                            else
                            {
                                direction = new Vector2(0, -1);
                            }
                            specX = Random.Range(theCamera.limitLeft, theCamera.limitRight);
                        }
                        // Limits act as offsets from the camera here, and the -z term puts the
                        // point at z 0: camera at (2, 1, -10) with offsets (-12, 3) gives (-10, 4,
                        // 0).
                        Vector3 specPoint = theCamera.transform.position + new Vector3(specX, specY, -theCamera.transform.position.z);
                        // The speed factor is a whole number from 2 to 7, since integer
                        // Random.Range leaves out its upper bound.
                        revivers[deadPlayerNum - 1] = SpawnReviver(deadPlayerNum, specPoint, direction * Random.Range(2, 8));
                    }
                }
                StartCoroutine(ReviverCheckup(deadPlayerNum));
            }
        }
        else
        {
            Destroy(revivers[deadPlayerNum - 1]);
        }
    }

    /// <summary>
    /// Drops a stationary reviver at the death point if the slot has none, then starts a checkup
    /// chain; each call starts its own chain.
    /// </summary>
    public void StartReviver(int deadPlayerNum, Vector3 deathPoint)
    {
        if (revivers[deadPlayerNum - 1] == null)
        {
            revivers[deadPlayerNum - 1] = SpawnReviver(deadPlayerNum, deathPoint, Vector2.zero);
        }
        StartCoroutine(ReviverCheckup(deadPlayerNum));
    }
    #endregion

    #region POWERUPS
    bool stopPowerups = false;
    /// <summary>
    /// Cancels the pickup clock and blocks reviver checks for 1 s of scaled time. NewScene calls
    /// this before freezing gameplay scenes, so there the block lasts until time resumes and one
    /// more second passes.
    /// </summary>
    public void StopPowerupSpawns()
    {
        stopPowerups = true;
        CancelInvoke("PupSpawnClock");
        StartCoroutine(ResetPupSwitch());
    }

    IEnumerator ResetPupSwitch()
    {
        yield return new WaitForSeconds(1);
        stopPowerups = false;
    }

    /// <summary>
    /// Starts the repeating pickup clock: every 10 s by default and in party matches, 30 s for
    /// rare, 5 s for constant. Party matches start it even with pickups off, though SpawnPowerup
    /// then makes nothing.
    /// </summary>
    public void ActivatePups()
    {
        if (mpPowerupFreq > 0 || matchType == MATCHTYPE_PARTY)
        {
            spawnedPups = new List<GameObject>();
            float pupPause = 10;//Constant-ly
            if (matchType != MATCHTYPE_PARTY)
            {
                if (mpPowerupFreq == PUP_FREQ_RARE)
                {
                    pupPause = 30;       //Rare
                }
                else if (mpPowerupFreq == PUP_FREQ_CONSTANT)
                {
                    pupPause = 5;          //Often
                }
            }
            // First tick after one interval, then every interval; StopPowerupSpawns cancels it.
            InvokeRepeating("PupSpawnClock", pupPause, pupPause);
        }
    }

    /// <summary>
    /// Each tick counts live pickups and, if fewer than mpPowerupFreq, spawns one with a 1 in 4
    /// chance at a random camera edge, moving inward. Example: on DEFAULT (2), with two pickups
    /// alive nothing spawns.
    /// </summary>
    void PupSpawnClock()
    {
        int myPups = 0;
        for (int i = 0; i < spawnedPups.Count; i++)
        {
            if (spawnedPups[i] == null)
            {
                spawnedPups.RemoveAt(i);
            }
            else
            {
                myPups += 1;
            }
        }
        if (myPups < mpPowerupFreq && Random.Range(0, 4) == 0)
        {
            int rand = Random.Range(0, 4);
            float spawnX = 0;
            float spawnY = 0;
            Vector2 direction = Vector2.zero;

            if (rand == 0)
            {
                spawnY = theCamera.limitUp;
                spawnX = Random.Range(theCamera.limitLeft, theCamera.limitRight);
                direction = Vector2.down;
            }
            else if (rand == 1)
            {
                spawnY = theCamera.limitDown;
                spawnX = Random.Range(theCamera.limitLeft, theCamera.limitRight);
                direction = Vector2.up;
            }
            else if (rand == 2)
            {
                spawnX = theCamera.limitLeft;
                spawnY = Random.Range(theCamera.limitDown, theCamera.limitUp);
                direction = Vector2.right;
            }
            else if (rand == 3)
            {
                spawnX = theCamera.limitRight;
                spawnY = Random.Range(theCamera.limitDown, theCamera.limitUp);
                direction = Vector2.left;
            }
            // The limits are used as world coordinates here, not as offsets from the camera.
            Vector3 spawnPoint = new Vector3(spawnX, spawnY, 0);
            SpawnPowerup(0, spawnPoint, direction);
        }
    }

    /// <summary>
    /// Makes a pickup of the given type, or a weighted random one for PowerupScript.PUP_NULL; a
    /// zero direction makes it stationary. Returns null and makes nothing while pickups are off
    /// (mpPowerupFreq 0).
    /// </summary>
    public GameObject SpawnPowerup(int type, Vector3 spawnPoint, Vector2 direction)
    {
        GameObject pup = null;
        if (mpPowerupFreq > 0)
        {
            pup = Instantiate(powerup, spawnPoint, Quaternion.identity);
            PowerupScript pupScr = pup.GetComponent<PowerupScript>();

            if (type == PowerupScript.PUP_NULL)
            {
                // Weighted draw from 13 entries: types 2, 3, 4, 5 and 8 have a 2 in 13 chance
                // each, types 6, 7 and 9 a 1 in 13 chance.
                List<int> randDist = new List<int>();
                randDist.Add(2);
                randDist.Add(2);
                randDist.Add(3);
                randDist.Add(3);
                randDist.Add(4);
                randDist.Add(4);
                randDist.Add(5);
                randDist.Add(5);
                randDist.Add(6);
                randDist.Add(7);
                randDist.Add(8);
                randDist.Add(8);
                randDist.Add(9);
                type = randDist[Random.Range(0, randDist.Count)];
            }

            pupScr.type = type;
            if (direction == Vector2.zero)
            {
                pupScr.stationary = true;
            }
            else
            {
                pupScr.stationary = false;
                pupScr.drection = direction;
            }
            pupScr.init = true;
        }
        return pup;
    }

    /// <summary>
    /// Makes a reviver pickup for a player (1-based) whose slot has none, tinted with the body
    /// color of the player's character and a 75% darker copy. Returns its script, or null when one
    /// already exists; the caller stores it in revivers.
    /// </summary>
    PowerupScript SpawnReviver(int playerNum, Vector3 spawnPoint, Vector2 direction)
    {
        Debug.Log("Spawn reviver.");
        PowerupScript revScr = null;
        if (playerNum < 1 || revivers[playerNum - 1] == null)
        {
            GameObject pup = Instantiate(powerup, spawnPoint, Quaternion.identity);
            revScr = pup.GetComponent<PowerupScript>();
            if (direction == Vector2.zero)
            {
                revScr.stationary = true;
            }
            else
            {
                revScr.stationary = false;
            }
            Color mainBit = colorList[pColor[playerNum - 1]][0];
            // Example: body (0.8, 0.4, 0.2) gives the dark color (0.6, 0.3, 0.15).
            float darkMod = 0.75F;
            pup.GetComponent<BitsDancerScript>().bitColors = new Color[] { mainBit, new Color(mainBit.r * darkMod, mainBit.g * darkMod, mainBit.b * darkMod, 1) };
            revScr.type = PowerupScript.PUP_REVIVER;
            revScr.revivlPlayer = playerNum;
            revScr.init = true;
        }
        return revScr;
    }
    #endregion

    #region CLONES
    /// <summary>
    /// Spawns a half-transparent copy of a beetle on a tile only if the tile is void type, holds no
    /// hazard and no player, and no misc-terrain collider lies within 0.5 units. Returns whether it
    /// spawned; the clone joins the original's myClones and gets a faint light-magenta aura.
    /// </summary>
    public bool SpawnClone(SteadyBeetCon originalBeet, Tile spawnTile)
    {
        if (spawnTile.hazardHere.Count < 1 && spawnTile.tileType == Tile.TTYPE_VOID && spawnTile.playerHere.Count < 1 && !Physics2D.OverlapCircle(spawnTile.tilePosition, 0.5F, 1 << LAYER_MISC_TERRAIN))
        {
            Transform newClone = Instantiate(blankPlayer, spawnTile.tilePosition, Quaternion.identity);
            SteadyBeetCon cloneCon = newClone.GetComponent<SteadyBeetCon>();
            cloneCon.character = pColor[originalBeet.playerNumber - 1];
            cloneCon.playerNumber = originalBeet.playerNumber;
            cloneCon.clone = true;
            cloneCon.gameObject.SetActive(true);
            newClone.GetComponent<SpriteRenderer>().color = new Color(newClone.GetComponent<SpriteRenderer>().color.r,
                                                                      newClone.GetComponent<SpriteRenderer>().color.g,
                                                                      newClone.GetComponent<SpriteRenderer>().color.b,
                                                                      0.5F);
            originalBeet.myClones.Add(cloneCon);
            cloneCon.myAura.color = new Color(1F, 0.5F, 1F, 0.1F);
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Spawns a slot's beetle (0-based, unlike most public spawn calls) 0.25 units below the point,
    /// sets its character and 1-based playerNumber, and records it in pBrain. It faces the
    /// spawner's faceRight direction, or a random one for a bare point. Needs currentFrameGUI
    /// outside open matches.
    /// </summary>
    SteadyBeetCon SpawnBeetle(int playerNum, Transform spawnPoint)
    {
        Vector3 altSpawn = new Vector3(spawnPoint.position.x, spawnPoint.position.y - 0.25f, spawnPoint.position.z);
        //If this is refactored to fixed spawns, make a separate function for things like spawn friction and beat configuration.
        Transform newBeetle = Instantiate(blankPlayer, altSpawn, Quaternion.identity);
        SteadyBeetCon newBeeCon = newBeetle.GetComponent<SteadyBeetCon>();
        newBeeCon.character = pColor[playerNum];
        newBeeCon.playerNumber = playerNum + 1;
        if (matchType != MATCHTYPE_OPEN)
        {
            newBeeCon.colorMarker = currentFrameGUI.p1Display;
        }
        newBeeCon.gameObject.SetActive(true);
        if (spawnPoint.GetComponent<StationaryPlayerSpawnerScript>())
        {
            if (!spawnPoint.GetComponent<StationaryPlayerSpawnerScript>().faceRight)
            {
                newBeeCon.AboutFace();
            }
        }
        else if (spawnPoint.GetComponent<FixedSpawnerScript>())
        {
            if (!spawnPoint.GetComponent<FixedSpawnerScript>().faceRight)
            {
                newBeeCon.AboutFace();
            }
        }
        else
        {
            if (Random.Range(0, 2) > 0)
            {
                newBeeCon.AboutFace();
            }
        }
        pBrain[playerNum] = newBeeCon;
        return newBeeCon;
    }

    //Level Modifures
    public void ShakeCamera(float shakeIntensity, float shakeDuration)
    {
        // Starts a shake: new random offsets now and every 0.1 s, ending after shakeDuration.
        // Restarting ShakeTimer by name lets a new shake set the end time. Each call adds another
        // repeating ShakeShifter, and CancelInvoke in the timer stops all of them.
        theCamera.shakeModX = Random.Range(-shakeIntensity, shakeIntensity);
        theCamera.shakeModY = Random.Range(-shakeIntensity, shakeIntensity);
        theCamera.shakeIntensity = shakeIntensity;
        theCamera.cameraShaking = true;
        InvokeRepeating("ShakeShifter", 0.1F, 0.1F);
        StopCoroutine("ShakeTimer");
        StartCoroutine("ShakeTimer", shakeDuration);
    }

    void ShakeShifter()
    {
        theCamera.shakeModX = Random.Range(-theCamera.shakeIntensity, theCamera.shakeIntensity);
        theCamera.shakeModY = Random.Range(-theCamera.shakeIntensity, theCamera.shakeIntensity);
    }

    /// <summary>
    /// The wait uses scaled time, so the shake's end is delayed while time is stopped.
    /// </summary>
    IEnumerator ShakeTimer(float duration)
    {
        yield return new WaitForSeconds(duration);
        CancelInvoke("ShakeShifter");
        theCamera.shakeModX = 0;
        theCamera.shakeModY = 0;
        theCamera.cameraShaking = false;
    }

    #region MUSIC and SOUND CODE
    /// <summary>
    /// Plays song[songID] unless it is already the current song, so repeated calls do not restart
    /// it. With music off it only records the id and clip, which still lets SongSwitcher time the
    /// song's length.
    /// </summary>
    public void PlaySong(int songID, bool loopSong)
    {
        if (musicEnabled)
        {
            bool proceed = false;
            if (songID != currentSong)
            {
                proceed = true;
            }
            if (proceed)
            {
                currentSong = songID;
                musicAudioChannel.clip = song[songID];
                musicAudioChannel.Play();
                // Loop is set after Play; the playlist passes false and relies on SongSwitcher to
                // move on.
                musicAudioChannel.loop = loopSong;
            }
        }
        else
        {
            currentSong = songID;
            musicAudioChannel.clip = song[songID];
        }
    }

    /// <summary>
    /// Ends playlist mode: the position is advanced and wrapped, the switcher stopped and the
    /// carry-over state cleared.
    /// </summary>
    private void StopPlaylist()
    {
        playlistPosition++;
        if (playlistPosition >= playlist.Count)
        {
            playlistPosition = 0;
        }
        StopCoroutine("SongSwitcher");
        playlistIsPlaying = false;
        carryoverSong = false;
        songSwitcherInProgress = false;
    }

    /// <summary>
    /// Keeps the playlist going across a scene load: the switcher stops but its time into the song
    /// is stored. ResumeSongSwitcher, called from WaitForSceneLoad, restarts timing from there: 50
    /// s into a 120 s song, the new switcher counts on from 50 and advances at 122.
    /// </summary>
    private void TransferPlaylist()
    {
        StopCoroutine("SongSwitcher");
        songSwitcherInProgress = false;
        carryoverSong = true;
        previousSongProgress = songTimer;
    }

    /// <summary>
    /// Starts a SongSwitcher unless one is already running.
    /// </summary>
    private void ResumeSongSwitcher()
    {
        if (!songSwitcherInProgress)
        {
            StartCoroutine("SongSwitcher");
        }
    }

    /// <summary>
    /// Moves to the next song, wrapping to the start, and plays it. currentSong is set to 0 first
    /// so PlaySong's same-song check cannot skip a song that repeats, as in a one-song list.
    /// </summary>
    private void AdvancePlaylist()
    {
        playlistPosition++;
        if (playlistPosition >= playlist.Count)
        {
            playlistPosition = 0;
        }
        currentSong = 0;
        PlaySong(playlist[playlistPosition], false);
        StartCoroutine("SongSwitcher");
    }

    /// <summary>
    /// Builds a shuffled playlist for a category id (0 all, 1 fast, 2 flight, 3 kill, 4 slow, 5
    /// family, 6 competitive, 7 arena, 8 dungeon, 9 tutorials) and plays its first song. Nothing
    /// happens while a playlist is already playing. Only ids 0–9 fill the pool, and playlist[0] is
    /// read straight after, so callers must pass one of them.
    /// </summary>
    public void StartPlaylist(int playlistID)
    {
        if (!playlistIsPlaying)
        {
            List<int> playSongs = new List<int>();
            List<int> availableSongs = new List<int>();
            if (playlistID == 0) //All Songs
            {
                availableSongs.Add(SONG_FLIGHT);
                availableSongs.Add(SONG_GLOW);
                availableSongs.Add(SONG_BUG_GUTS);
                availableSongs.Add(SONG_BTSOC);
                availableSongs.Add(SONG_WANDERBUG);
                // Three songs join the full list only after worlds 8, 7 and 6 are unlocked.
                if (worldUnlocks[8])
                {
                    availableSongs.Add(SONG_SKY_WORLD);
                }
                if (worldUnlocks[7])
                {
                    availableSongs.Add(SONG_ROADKILL);
                }
                if (worldUnlocks[6])
                {
                    availableSongs.Add(SONG_DEEP);
                }
                availableSongs.Add(SONG_MISCHIF);
                availableSongs.Add(SONG_FRACTURE);
                availableSongs.Add(SONG_DIVEBOMB);
                availableSongs.Add(SONG_KILLERBUGS);
                availableSongs.Add(SONG_REQUIEM);
                availableSongs.Add(SONG_HAZARD);
                availableSongs.Add(SONG_WINGED_WARRIORS);
                availableSongs.Add(SONG_EXOSKEL);
            }
            else if (playlistID == 1) //Fast
            {
                availableSongs.Add(SONG_FLIGHT);
                availableSongs.Add(SONG_DIVEBOMB);
                availableSongs.Add(SONG_EXOSKEL);
            }
            else if (playlistID == 2) //Flight
            {
                availableSongs.Add(SONG_GLOW);
                availableSongs.Add(SONG_HAZARD);
                availableSongs.Add(SONG_WINGED_WARRIORS);
            }
            else if (playlistID == 4) //Slow
            {
                availableSongs.Add(SONG_BUG_GUTS);
                availableSongs.Add(SONG_REQUIEM);
                availableSongs.Add(SONG_FRACTURE);
            }
            else if (playlistID == 3) //Kill
            {
                availableSongs.Add(SONG_BTSOC);
                availableSongs.Add(SONG_KILLERBUGS);
                availableSongs.Add(SONG_DIVEBOMB);
            }
            else if (playlistID == 5) //Family
            {
                availableSongs.Add(SONG_WANDERBUG);
                availableSongs.Add(SONG_KILLERBUGS);
                availableSongs.Add(SONG_EXOSKEL);
            }
            else if (playlistID == 8) //Dungeon
            {
                availableSongs.Add(SONG_SKY_WORLD);
                availableSongs.Add(SONG_MISCHIF);
                availableSongs.Add(SONG_WINGED_WARRIORS);
            }
            else if (playlistID == 7) //Arena
            {
                availableSongs.Add(SONG_ROADKILL);
                availableSongs.Add(SONG_MISCHIF);
                availableSongs.Add(SONG_FRACTURE);
            }
            else if (playlistID == 6) //Competitive
            {
                availableSongs.Add(SONG_DEEP);
                availableSongs.Add(SONG_REQUIEM);
                availableSongs.Add(SONG_HAZARD);
            }
            else if (playlistID == 9) //Tutorials
            {
                availableSongs.Add(SONG_MISCHIF);
                availableSongs.Add(SONG_DIVEBOMB);                
                availableSongs.Add(SONG_KILLERBUGS);
                availableSongs.Add(SONG_REQUIEM);
                availableSongs.Add(SONG_FRACTURE);
                availableSongs.Add(SONG_HAZARD);
                availableSongs.Add(SONG_WINGED_WARRIORS);
                availableSongs.Add(SONG_EXOSKEL);
            }
            //Create the list to be played
            int totalSongs = availableSongs.Count;
            // Draws without repeats, giving a random order of the whole pool.
            for (int i = 0; i < totalSongs; i++)
            {
                int pick = Random.Range(0, availableSongs.Count);
                playSongs.Add(availableSongs[pick]);
                availableSongs.RemoveAt(pick);
            }
            playlistIsPlaying = true;
            playlistPosition = 0;
            playlist = playSongs;
            PlaySong(playlist[0], false);
            // Started by name so StopPlaylist and TransferPlaylist can stop it.
            StartCoroutine("SongSwitcher");
        }
    }

    /// <summary>
    /// Times the current song in unscaled seconds and advances the playlist 2 s after its clip
    /// ends, so pauses do not hold it back. A carried-over run resumes from the stored time.
    /// </summary>
    IEnumerator SongSwitcher()
    {
        songSwitcherInProgress = true;
        // Read from the clip, so song[currentSong] must be assigned.
        float endTime = song[currentSong].length + 2;
        //Playlist continuity processing
        if (!carryoverSong)
        {
            songTimer = 0;
        }
        else
        {
            songTimer = previousSongProgress;
        }

        //TIMERED PLAY
        while (songTimer < endTime)
        {
            songTimer += Time.unscaledDeltaTime;
            yield return null;
        }
        carryoverSong = false;
        songSwitcherInProgress = false;
        AdvancePlaylist();
    }

    /// <summary>
    /// -1 makes the next PlaySong call always switch.
    /// </summary>
    public void StopMusic()
    {
        musicAudioChannel.Stop();
        playlistIsPlaying = false;
        currentSong = -1;
    }
    #endregion

    #region UNLOCK ANNOUNCEMENT

    public void AnnounceUnlock(int unlockKey)
    {
        StartCoroutine(ExecuteULAnnounce(unlockKey));
    }

    /// <summary>
    /// Shows the unlock popup with PauseGame held off through ulScreenUp. It waits for every button
    /// to be released, then at least 1.5 s unscaled, then a new press before sliding out.
    /// </summary>
    IEnumerator ExecuteULAnnounce(int unlockKey)
    {
        ulScreenUp = true;
        unlockNotificator.GetComponent<UnlockPopupScript>().unlockKey = unlockKey;
        unlockNotificator.GetComponent<UISliderScript>().CallSlideIn(Vector3.zero, true);
        float timer = 0;
        while (ReInput.controllers.GetAnyButton())
        {
            yield return null;
        }
        while (timer < 1.5F)
        {
            timer += Time.unscaledDeltaTime;
            yield return null;
        }
        while (!ReInput.controllers.GetAnyButtonDown())
        {
            yield return null;
        }
        unlockNotificator.GetComponent<UISliderScript>().CallSlideOut(false, false);
        ulScreenUp = false;
    }
    #endregion

    #region WIN AND LOSE EFFECTS
    /// <summary>
    /// Ends a failed level once it has started. Arena forces a game-over pause for the first active
    /// slot; adventure reloads the same scene; survival and killcount go on to
    /// levelManager.nextLevel; frenzy does nothing here; other modes return to the main menu.
    /// </summary>
    public void GameOver()
    {
        if (levelStarted)
        {
            //--------ARENA MODE------//
            if (matchType == MATCHTYPE_ARENA)
            {
                // The 0-based index fetches the Rewired player and is passed as pauserNum;
                // PauseGame replaces it with 6 since progPause is set.
                int playerNum = 0;
                for(int i = 0; i < 4; i++ )
                {
                    if(pActive[i])
                    {
                        playerNum = i;
                        break;
                    }
                }
                CleanUpWinBanner();
                progPause = true;
                gamoverPause = true;
                openControlPause = true;
                StartCoroutine(PauseGame(ReInput.players.GetPlayer(playerNum), playerNum));
            }
            //--------ADVENTURE MODE-----//
            else if (matchType == MATCHTYPE_ADVENTURE)
            {
                NewScene(SceneManager.GetActiveScene().buildIndex);
            }
            //------------SURVIVAL------------//
            else if (matchType == MATCHTYPE_SURVIVAL || matchType == MATCHTYPE_KILLCOUNT)
            {
                NewScene(levelManager.nextLevel);
                Debug.Log("Skipping score 'cause everyone dead.");
            }
            else if (matchType != MATCHTYPE_FRENZY)
            {
                NewScene(SCENE_MAIN);
            }
        }
    }

    #endregion

    #region SELECT NEXT MP LEVEL

    /// <summary>
    /// Fills the world draw pool: the five base worlds always, the four later ones only once
    /// unlocked. worldUnlocks needs at least ten entries.
    /// </summary>
    void InitRandLevList()
    {
        //Random world
        possibleWorlds = new List<int>();
        possibleWorlds.Add(WORLD_JUNGLE);
        possibleWorlds.Add(WORLD_DEEPFOREST);
        possibleWorlds.Add(WORLD_GHOSTLANDS);
        possibleWorlds.Add(WORLD_URBAN);
        possibleWorlds.Add(WORLD_DESERT);
        if (worldUnlocks[WORLD_SLATE])
        {
            possibleWorlds.Add(WORLD_SLATE);
        }
        if (worldUnlocks[WORLD_SKY])
        {
            possibleWorlds.Add(WORLD_SKY);
        }
        if (worldUnlocks[WORLD_MAW])
        {
            possibleWorlds.Add(WORLD_MAW);
        }
        if (worldUnlocks[WORLD_FACTORY])
        {
            possibleWorlds.Add(WORLD_FACTORY);
        }
    }

    /// <summary>
    /// Picks the next multiplayer scene into nextMPScene. Shuffle style and every party match: on a
    /// random world with demo starters left, take the next starter; otherwise pick a world (a
    /// random draw without repeats, or currWorld) and a random scene from its pool, removed so it
    /// is not repeated until the pools are rebuilt. Playlist style reads the next mpLevelPlaylist
    /// slot and wraps. AddMPLevels must have run once.
    /// </summary>
    public void MPSetNextLevel()
    {
        if(mpLevelSelectStyle == MP_SELECT_SHUFFLE || matchType == MATCHTYPE_PARTY)
        {
            if (demoStarterLevels.Count < 1 || currWorld != WORLD_RANDOM)
            {
                int worldKey = 0;
                if (currWorld == WORLD_RANDOM)
                {
                    int randOne = UnityEngine.Random.Range(0, possibleWorlds.Count);
                    worldKey = possibleWorlds[randOne];
                    possibleWorlds.RemoveAt(randOne);
                    // Draw pool used up, so it is refilled. In this branch currWorld is
                    // WORLD_RANDOM, so each currWorld check holds and every base or unlocked world
                    // goes back in.
                    if (possibleWorlds.Count < 1)
                    {
                        if (currWorld != WORLD_JUNGLE)
                        {
                            possibleWorlds.Add(WORLD_JUNGLE);
                        }
                        if (currWorld != WORLD_DEEPFOREST)
                        {
                            possibleWorlds.Add(WORLD_DEEPFOREST);
                        }
                        if (currWorld != WORLD_GHOSTLANDS)
                        {
                            possibleWorlds.Add(WORLD_GHOSTLANDS);
                        }
                        if (currWorld != WORLD_URBAN)
                        {
                            possibleWorlds.Add(WORLD_URBAN);
                        }
                        if (currWorld != WORLD_DESERT)
                        {
                            possibleWorlds.Add(WORLD_DESERT);
                        }
                        if (worldUnlocks[WORLD_SLATE] && currWorld != WORLD_SLATE)
                        {
                            possibleWorlds.Add(WORLD_SLATE);
                        }
                        if (worldUnlocks[WORLD_SKY] && currWorld != WORLD_SKY)
                        {
                            possibleWorlds.Add(WORLD_SKY);
                        }
                        if (worldUnlocks[WORLD_MAW] && currWorld != WORLD_MAW)
                        {
                            possibleWorlds.Add(WORLD_MAW);
                        }
                        if (worldUnlocks[WORLD_FACTORY] && currWorld != WORLD_FACTORY)
                        {
                            possibleWorlds.Add(WORLD_FACTORY);
                        }
                    }
                }
                else
                {
                    worldKey = currWorld;
                }
                // Empty pool: rebuild all pools, which refills this one.
                if (multiplayerLevels[worldKey].Count < 1)
                {
                    AddMPLevels();
                }
                nextMPScene = multiplayerLevels[worldKey][Random.Range(0, multiplayerLevels[worldKey].Count)];
                multiplayerLevels[worldKey].Remove(nextMPScene);
            }
            else
            {
                nextMPScene = demoStarterLevels[0];
                demoStarterLevels.Remove(demoStarterLevels[0]);
            }
        }
        else if(mpLevelSelectStyle == MP_SELECT_PLAYLIST)
        {
            // Example: playlist {6, 8, 0, ...} at position 1 yields scene 8; slot 2 is 0, so the
            // position goes back to 0.
            nextMPScene = mpLevelPlaylist[mpLevelPlaylistPosition];
            mpLevelPlaylistPosition += 1;
            if (mpLevelPlaylistPosition > mpLevelPlaylist.Length - 1 || mpLevelPlaylist[mpLevelPlaylistPosition] == 0)
            {
                mpLevelPlaylistPosition = 0;
            }
        }
    }

    /// <summary>
    /// 0 is the empty-slot value MPSetNextLevel wraps on.
    /// </summary>
    public void ClearMPLevelPlaylsit()
    {
        for (int i = 0; i < mpLevelPlaylist.Length; i++)
        {
            mpLevelPlaylist[i] = 0;
        }
        mpLevelPlaylistPosition = 0;
    }

    /// <summary>
    /// Returns the champion scene for the current world, drawing a random base or unlocked world
    /// when it is WORLD_RANDOM. A local list shadows the shared possibleWorlds, so that draw pool
    /// is untouched. A world with no branch falls back to SCENE_CHAMP_RAND.
    /// </summary>
    public int GetChampScreen()
    {
        int chosenWorld = theSkullptor.currWorld;
        int champScreen = SCENE_CHAMP_RAND;
        if (theSkullptor.currWorld == WORLD_RANDOM)
        {
            List<int> possibleWorlds = new List<int>();
            possibleWorlds.Add(WORLD_JUNGLE);
            possibleWorlds.Add(WORLD_DEEPFOREST);
            possibleWorlds.Add(WORLD_GHOSTLANDS);
            possibleWorlds.Add(WORLD_URBAN);
            possibleWorlds.Add(WORLD_DESERT);
            if (worldUnlocks[WORLD_SLATE])
            {
                possibleWorlds.Add(WORLD_SLATE);
            }
            if (worldUnlocks[WORLD_SKY])
            {
                possibleWorlds.Add(WORLD_SKY);
            }
            if (worldUnlocks[WORLD_MAW])
            {
                possibleWorlds.Add(WORLD_MAW);
            }
            if (worldUnlocks[WORLD_FACTORY])
            {
                possibleWorlds.Add(WORLD_FACTORY);
            }
            chosenWorld = possibleWorlds[Random.Range(0, possibleWorlds.Count)];
        }

        if (chosenWorld == WORLD_JUNGLE)
        {
            champScreen = SCENE_CHAMP_PAINFOREST;
        }
        else if (chosenWorld == WORLD_DEEPFOREST)
        {
            champScreen = SCENE_CHAMP_DEEPWOOD;
        }
        else if (chosenWorld == WORLD_GHOSTLANDS)
        {
            champScreen = SCENE_CHAMP_GHOSTLANDS;
        }
        else if (chosenWorld == WORLD_URBAN)
        {
            champScreen = SCENE_CHAMP_URBAN;
        }
        else if (chosenWorld == WORLD_DESERT)
        {
            champScreen = SCENE_CHAMP_DESERT;
        }
        else if (chosenWorld == WORLD_SLATE)
        {
            champScreen = SCENE_CHAMP_SLATE;
        }
        else if (chosenWorld == WORLD_SKY)
        {
            champScreen = SCENE_CHAMP_SKY;
        }
        else if (chosenWorld == WORLD_MAW)
        {
            champScreen = SCENE_CHAMP_MAW;
        }
        else if (chosenWorld == WORLD_FACTORY)
        {
            champScreen = SCENE_CHAMP_FACTORY;
        }
        return champScreen;
    }
    #endregion

    /// <summary>
    /// Marks the level ended at once, but only loads nextLevel when the level had started.
    /// </summary>
    public void Victory(int nextLevel)
    {
        levelEnded = true;
        if (levelStarted)
        {
            NewScene(nextLevel);
        }
    }

    //-----------MULTIPLAYER CONFIG SETTINGS-----------//

    #region WIN TABS

    #region SCORING

    public void ResetScores()
    {
        // Zeros all five playerScore slots; Awake, and NewScene for arena, frenzy and adventure,
        // call it.
        for (int i = 0; i < playerScore.Length; i++)
        {
            playerScore[i] = 0;
        }
    }

    public void ResetTimeSettings()
    {
        timerActive = false;
        timerRunning = false;
        timerMultiLevel = false;
        totalTime = 0;
    }

    /// <summary>
    /// Can have a negative result.
    /// </summary>
    /// <param name="playerNumber">The playerss post-game ID number</param>
    /// <param name="adjustmentAmount">The Change in score.</param>
    public void AdjustPlayerScore(int playerNumber, int adjustmentAmount)
    {
        // Clamps the result to 0..cap, with partyCap in party matches and mpGameCap otherwise.
        // Example: cap 2, score 1, +3 gives 2; then -5 gives 0.
        int cap = mpGameCap;
        if (matchType == MATCHTYPE_PARTY)
        {
            cap = partyCap;
        }
        playerScore[playerNumber] += adjustmentAmount;
        if (playerScore[playerNumber] < 0)
        {
            playerScore[playerNumber] = 0;
        }
        else if (playerScore[playerNumber] > cap)
        {
            playerScore[playerNumber] = cap;
        }
    }

    public void ResetWinner()
    {
        for (int i = 0; i < 4; i++)
        {
            pWinner[i] = false;
        }
    }

    /// <summary>
    /// Returns true if a winner is found.
    /// </summary>
    /// <returns></returns>
    public bool CheckWinner()
    {
        // A winner needs at least the cap and a score strictly above all three others, so a tie at
        // the top gives no winner: cap 2 with scores 2, 2, 0, 0 returns false. playerScore index p
        // (1–4) maps to slot p - 1 in multiplayerWinner and pWinner. ResetWinner runs first, so a
        // false result leaves every pWinner clear.
        ResetWinner();
        int cap = mpGameCap;
        if (matchType == MATCHTYPE_PARTY)
        {
            cap = partyCap;
        }
        if (playerScore[1] >= cap)
        {
            if (playerScore[1] > playerScore[2] && playerScore[1] > playerScore[3] && playerScore[1] > playerScore[4])
            {
                multiplayerWinner = 0;
                pWinner[multiplayerWinner] = true;
                return true;
            }
        }
        if (playerScore[2] >= cap)
        {
            if (playerScore[2] > playerScore[1] && playerScore[2] > playerScore[3] && playerScore[2] > playerScore[4])
            {
                multiplayerWinner = 1;
                pWinner[1] = true;
                return true;
            }
        }
        if (playerScore[3] >= cap)
        {
            if (playerScore[3] > playerScore[1] && playerScore[3] > playerScore[2] && playerScore[3] > playerScore[4])
            {
                multiplayerWinner = 2;
                pWinner[2] = true;
                return true;
            }
        }
        if (playerScore[4] >= cap)
        {
            if (playerScore[4] > playerScore[1] && playerScore[4] > playerScore[3] && playerScore[4] > playerScore[2])
            {
                multiplayerWinner = 3;
                pWinner[3] = true;
                return true;
            }
        }
        return false;
    }
    #endregion

    #region SLOW VICTORY DISPLAY

    /// <summary>
    /// Slides the time-up banner in and restarts its 1.5 s scaled timer by name, so a repeat call
    /// resets the time before it slides out.
    /// </summary>
    public void CallTimeUp()
    {
        timeUpBanner.GetComponent<UISliderScript>().CallSlideIn(new Vector3(0, 4, 0), true);
        StopCoroutine("TimeUpDuration");
        StartCoroutine("TimeUpDuration");
    }

    IEnumerator TimeUpDuration()
    {
        yield return new WaitForSeconds(1.5F);
        timeUpBanner.GetComponent<UISliderScript>().CallSlideOut(true, false);
    }

    /// <summary>
    /// Ends the level for a 1-based winner: WeHaveAWinner ranks, saves and slows time. The banner
    /// shows the player number in killcount, survival and party, 0 otherwise, and a spotlight is
    /// attached to the winner's beetle if it exists. The banner does not slide in while an unlock
    /// popup is up.
    /// </summary>
    public void WinnerSpotlight(int playerNum)
    {
        WeHaveAWinner();
        if (matchType == MATCHTYPE_KILLCOUNT || matchType == MATCHTYPE_SURVIVAL || matchType == MATCHTYPE_PARTY)
        {
            activeWinBanner.GetComponent<Animator>().SetInteger("Winner", playerNum);
            lastWinner = playerNum;
        }
        else
        {
            activeWinBanner.GetComponent<Animator>().SetInteger("Winner", 0);
            lastWinner = 0;
        }
        if (ulScreenUp == false)
        {
            activeWinBanner.GetComponent<UISliderScript>().CallSlideIn(new Vector3(0, 0, 0), true);
        }
        SteadyBeetCon winPlayer = pBrain[playerNum - 1];
        if (winPlayer != null)
        {
            GameObject spotlight = Instantiate(winnerSpotlight, winPlayer.transform.position, Quaternion.identity);
            spotlight.transform.parent = winPlayer.transform;
        }
    }

    public void MultiWinner()
    {
        WeHaveAWinner();
    }

    /// <summary>
    /// Shared end of a level: marks it ended, captures the multi-level time, ranks arena or frenzy
    /// results into the records, saves and starts the slow-motion ramp. Ultra arena only ranks on
    /// the last level, since its record is the run's total time.
    /// </summary>
    void WeHaveAWinner()
    {
        lastWinner = 0;
        levelEnded = true;
        if (timerMultiLevel)
        {
            totalTime = theCamera.timeValue;
        }
        if (matchType == MATCHTYPE_ARENA)
        {
            if (ultraMode)
            {
                if (levelManager.lastLevel)
                {
                    CompareUltraArena();
                }
            }
            else
            {
                CompareNormalArena();
            }
        }
        else if (matchType == MATCHTYPE_FRENZY)
        {
            enduranceKills = levelManager.finalEnduranceScore;
            if (ultraMode)
                CompareUltraEndurance();
            else
                CompareNormalEndurance();
        }
        // Saves after every win, so records and unlocks changed above are stored at once.
        SaveData();

        StartCoroutine("WinnerSlowup");
    }

    /// <summary>
    /// Drops time to 0.1 and ramps it back using scaled deltaTime, so the rise speeds up with time
    /// itself: timeScale grows as 0.1·e^t in real seconds and reaches 1 after about 2.3 s (ln 10).
    /// </summary>
    IEnumerator WinnerSlowup()
    {
        Time.timeScale = 0.1F;
        while (Time.timeScale < 1)
        {
            Time.timeScale += Time.deltaTime;
            yield return null;
        }
        Time.timeScale = 1;
    }

    #endregion

    #region SCORE COMPARISONS
    /// <summary>
    /// Inserts this level's time (the camera timer) into the three best for
    /// [currWorld][playersActive - 1][challengeLevel], lowest first, with the team beside it. If
    /// the world is not yet cleared and all eight levels now have a time under 1000 for this team
    /// size, the world is marked cleared and its character unlocked. finalPosition (0–2, or 3 when
    /// unranked) goes to the high-score tab.
    /// </summary>
    private void CompareNormalArena()
    {
        float curTime = theCamera.timeValue;
        int finalPosition = 3;
        for (int i = 0; i < 3; i++)
        {
            // Strictly lower only; equalling a record does not place.
            if (curTime < arenaTimesNormal[currWorld][playersActive - 1][challengeLevel][i])
            {
                finalPosition = i;
                // Shifts worst first: for rank 0, old 1 moves to 2 and 0 to 1; for rank 1, only 1
                // moves to 2; rank 2 is overwritten. Example: {30, 45, 1000} and a new 40 → rank 1
                // → {30, 40, 45}; the old rank 2 entry drops off.
                if (i + 2 < 3)
                {
                    arenaTimesNormal[currWorld][playersActive - 1][challengeLevel][i + 2] = arenaTimesNormal[currWorld][playersActive - 1][challengeLevel][i + 1];
                    for (int r = 0; r < 4; r++)
                    {
                        arenaPlayersNormal[currWorld][playersActive - 1][challengeLevel][i + 2][r] = arenaPlayersNormal[currWorld][playersActive - 1][challengeLevel][i + 1][r];
                    }
                    arenaTimesNormal[currWorld][playersActive - 1][challengeLevel][i + 1] = arenaTimesNormal[currWorld][playersActive - 1][challengeLevel][i];
                    for (int r = 0; r < 4; r++)
                    {
                        arenaPlayersNormal[currWorld][playersActive - 1][challengeLevel][i + 1][r] = arenaPlayersNormal[currWorld][playersActive - 1][challengeLevel][i][r];
                    }
                }
                else if (i + 1 < 3)
                {
                    arenaTimesNormal[currWorld][playersActive - 1][challengeLevel][i + 1] = arenaTimesNormal[currWorld][playersActive - 1][challengeLevel][i];
                    for (int r = 0; r < 4; r++)
                    {
                        arenaPlayersNormal[currWorld][playersActive - 1][challengeLevel][i + 1][r] = arenaPlayersNormal[currWorld][playersActive - 1][challengeLevel][i][r];
                    }
                }
                arenaTimesNormal[currWorld][playersActive - 1][challengeLevel][i] = curTime;
                for (int r = 0; r < 4; r++)
                {
                    arenaPlayersNormal[currWorld][playersActive - 1][challengeLevel][i][r] = challengeTeam[r];
                }
                break;
            }
        }
        if (!arenaClears[currWorld])
        {
            bool allClears = true;
            // Only this team size's table counts, and only rank 0 of each level.
            for (int i = 0; i < 8; i++)
            {
                if (arenaTimesNormal[currWorld][playersActive - 1][i][0] >= 1000F)
                {
                    allClears = false;
                    break;
                }
            }
            if (allClears)
            {
                arenaClears[currWorld] = true;
                //Award populator
                if (currWorld == WORLD_JUNGLE)
                {
                    // Each world unlocks its character once; the announce key is a separate
                    // number, e.g. character 5 is announced with key 3.
                    if (!charUnlocks[5])
                    {
                        charUnlocks[5] = true;
                        AnnounceUnlock(3);
                    }
                }
                else if (currWorld == WORLD_DEEPFOREST)
                {
                    if (!charUnlocks[6])
                    {
                        charUnlocks[6] = true;
                        AnnounceUnlock(4);
                    }
                }
                else if (currWorld == WORLD_GHOSTLANDS)
                {
                    if (!charUnlocks[8])
                    {
                        charUnlocks[8] = true;
                        AnnounceUnlock(6);
                    }
                }
                else if (currWorld == WORLD_URBAN)
                {
                    if (!charUnlocks[7])
                    {
                        charUnlocks[7] = true;
                        AnnounceUnlock(5);
                    }
                }
                else if (currWorld == WORLD_DESERT)
                {
                    if (!charUnlocks[9])
                    {
                        charUnlocks[9] = true;
                        AnnounceUnlock(7);
                    }
                }
                else if (currWorld == WORLD_SKY)
                {
                    if (!charUnlocks[10])
                    {
                        charUnlocks[10] = true;
                        AnnounceUnlock(11);
                    }
                }
                else if (currWorld == WORLD_MAW)
                {
                    if (!charUnlocks[11])
                    {
                        charUnlocks[11] = true;
                        AnnounceUnlock(12);
                    }
                }
                else if (currWorld == WORLD_FACTORY)
                {
                    if (!charUnlocks[12])
                    {
                        charUnlocks[12] = true;
                        AnnounceUnlock(13);
                    }
                }
            }
        }
        pupupHighscore.GetComponent<HighscoreTabScript>().NewScorePosition(finalPosition);
    }
    /// <summary>
    /// Same ranking as normal arena but on totalTime, with no level index. Getting here marks the
    /// world cleared on ultra and also on normal, unlocking the world's character if not done yet.
    /// </summary>
    private void CompareUltraArena()
    {
        //Iterate through the listings to throw in the new score.
        int finalPosition = 3;
        for (int i = 0; i < 3; i++)
        {
            if (totalTime < arenaTimesUltra[currWorld][playersActive - 1][i])
            {
                finalPosition = i;
                if (i + 2 < 3)
                {
                    arenaTimesUltra[currWorld][playersActive - 1][i + 2] = arenaTimesUltra[currWorld][playersActive - 1][i + 1];
                    for (int r = 0; r < 4; r++)
                    {
                        arenaPlayersUltra[currWorld][playersActive - 1][i + 2][r] = arenaPlayersUltra[currWorld][playersActive - 1][i + 1][r];
                    }
                    arenaTimesUltra[currWorld][playersActive - 1][i + 1] = arenaTimesUltra[currWorld][playersActive - 1][i];
                    for (int r = 0; r < 4; r++)
                    {
                        arenaPlayersUltra[currWorld][playersActive - 1][i + 1][r] = arenaPlayersUltra[currWorld][playersActive - 1][i][r];
                    }
                }
                else if (i + 1 < 3)
                {
                    arenaTimesUltra[currWorld][playersActive - 1][i + 1] = arenaTimesUltra[currWorld][playersActive - 1][i];
                    for (int r = 0; r < 4; r++)
                    {
                        arenaPlayersUltra[currWorld][playersActive - 1][i + 1][r] = arenaPlayersUltra[currWorld][playersActive - 1][i][r];
                    }
                }
                arenaTimesUltra[currWorld][playersActive - 1][i] = totalTime;
                for (int r = 0; r < 4; r++)
                {
                    arenaPlayersUltra[currWorld][playersActive - 1][i][r] = challengeTeam[r];
                }
                break;
            }
        }
        arenaClearsUltra[currWorld] = true;
        if (!arenaClears[currWorld])
        {
            arenaClears[currWorld] = true;
            //Award populator
            if (currWorld == WORLD_JUNGLE)
            {
                if (!charUnlocks[5])
                {
                    charUnlocks[5] = true;
                    AnnounceUnlock(3);
                }
            }
            else if (currWorld == WORLD_DEEPFOREST)
            {
                if (!charUnlocks[6])
                {
                    charUnlocks[6] = true;
                    AnnounceUnlock(4);
                }
            }
            else if (currWorld == WORLD_GHOSTLANDS)
            {
                if (!charUnlocks[8])
                {
                    charUnlocks[8] = true;
                    AnnounceUnlock(6);
                }
            }
            else if (currWorld == WORLD_URBAN)
            {
                if (!charUnlocks[7])
                {
                    charUnlocks[7] = true;
                    AnnounceUnlock(5);
                }
            }
            else if (currWorld == WORLD_DESERT)
            {
                if (!charUnlocks[9])
                {
                    charUnlocks[9] = true;
                    AnnounceUnlock(7);
                }
            }
            else if (currWorld == WORLD_SKY)
            {
                if (!charUnlocks[10])
                {
                    charUnlocks[10] = true;
                    AnnounceUnlock(11);
                }
            }
            else if (currWorld == WORLD_MAW)
            {
                if (!charUnlocks[11])
                {
                    charUnlocks[11] = true;
                    AnnounceUnlock(12);
                }
            }
            else if (currWorld == WORLD_FACTORY)
            {
                if (!charUnlocks[12])
                {
                    charUnlocks[12] = true;
                    AnnounceUnlock(13);
                }
            }
        }
        pupupHighscore.GetComponent<HighscoreTabScript>().NewScorePosition(finalPosition);
    }
    /// <summary>
    /// Ranks the frenzy kill count, highest first; a score must strictly beat an entry. Example:
    /// {12, 5, 0} and a new 5 → equal at rank 1, beats rank 2 → {12, 5, 5}. With empty ranks at 0,
    /// a run of 0 kills never places.
    /// </summary>
    private void CompareNormalEndurance()
    {
        int finalPosition = 3;

        //Iterate through the listings to throw in the new score.
        for (int i = 0; i < 3; i++)
        {
            if (enduranceKills > enduranceKillsNormal[currWorld][playersActive - 1][i])
            {
                finalPosition = i;
                if (i + 2 < 3)
                {
                    enduranceKillsNormal[currWorld][playersActive - 1][i + 2] = enduranceKillsNormal[currWorld][playersActive - 1][i + 1];
                    for (int r = 0; r < 4; r++)
                    {
                        endurancePlayersNormal[currWorld][playersActive - 1][i + 2][r] = endurancePlayersNormal[currWorld][playersActive - 1][i + 1][r];
                    }
                    enduranceKillsNormal[currWorld][playersActive - 1][i + 1] = enduranceKillsNormal[currWorld][playersActive - 1][i];
                    for (int r = 0; r < 4; r++)
                    {
                        endurancePlayersNormal[currWorld][playersActive - 1][i + 1][r] = endurancePlayersNormal[currWorld][playersActive - 1][i][r];
                    }
                }
                else if (i + 1 < 3)
                {
                    enduranceKillsNormal[currWorld][playersActive - 1][i + 1] = enduranceKillsNormal[currWorld][playersActive - 1][i];
                    for (int r = 0; r < 4; r++)
                    {
                        endurancePlayersNormal[currWorld][playersActive - 1][i + 1][r] = endurancePlayersNormal[currWorld][playersActive - 1][i][r];
                    }
                }
                enduranceKillsNormal[currWorld][playersActive - 1][i] = enduranceKills;
                for (int r = 0; r < 4; r++)
                {
                    endurancePlayersNormal[currWorld][playersActive - 1][i][r] = challengeTeam[r];
                }
                break;
            }
        }
        pupupHighscore.GetComponent<HighscoreTabScript>().NewScorePosition(finalPosition);
    }
    /// <summary>
    /// Same as the normal version, on the ultra tables.
    /// </summary>
    private void CompareUltraEndurance()
    {
        //Iterate through the listings to throw in the new score.
        int finalPosition = 3;
        for (int i = 0; i < 3; i++)
        {
            if (enduranceKills > enduranceKillsUltra[currWorld][playersActive - 1][i])
            {
                finalPosition = i;
                if (i + 2 < 3)
                {
                    enduranceKillsUltra[currWorld][playersActive - 1][i + 2] = enduranceKillsUltra[currWorld][playersActive - 1][i + 1];
                    for (int r = 0; r < 4; r++)
                    {
                        endurancePlayersUltra[currWorld][playersActive - 1][i + 2][r] = endurancePlayersUltra[currWorld][playersActive - 1][i + 1][r];
                    }
                    enduranceKillsUltra[currWorld][playersActive - 1][i + 1] = enduranceKillsUltra[currWorld][playersActive - 1][i];
                    for (int r = 0; r < 4; r++)
                    {
                        endurancePlayersUltra[currWorld][playersActive - 1][i + 1][r] = endurancePlayersUltra[currWorld][playersActive - 1][i][r];
                    }
                }
                else if (i + 1 < 3)
                {
                    enduranceKillsUltra[currWorld][playersActive - 1][i + 1] = enduranceKillsUltra[currWorld][playersActive - 1][i];
                    for (int r = 0; r < 4; r++)
                    {
                        endurancePlayersUltra[currWorld][playersActive - 1][i + 1][r] = endurancePlayersUltra[currWorld][playersActive - 1][i][r];
                    }
                }
                enduranceKillsUltra[currWorld][playersActive - 1][i] = enduranceKills;
                for (int r = 0; r < 4; r++)
                {
                    endurancePlayersUltra[currWorld][playersActive - 1][i][r] = challengeTeam[r];
                }
                break;
            }
        }
        pupupHighscore.GetComponent<HighscoreTabScript>().NewScorePosition(finalPosition);
    }
    #endregion

    #endregion

    /// <summary>
    /// Places five permanent drifting clouds, three near and two far, the far ones drifting slower
    /// (0.025–0.03 against 0.1–0.12).
    /// </summary>
    void CreateMenuClouds()
    {
        GameObject cloud;
        cloud = Instantiate(nearCloud, new Vector3(33.6F, -5.8F, 0), Quaternion.identity);
        cloud.GetComponent<DriftScript>().perminant = true;
        cloud.GetComponent<DriftScript>().driftRate = 0.1F;
        menuClouds.Add(cloud);
        cloud = Instantiate(nearCloud, new Vector3(34, -8.2F, 0), Quaternion.identity);
        cloud.GetComponent<DriftScript>().perminant = true;
        cloud.GetComponent<DriftScript>().driftRate = 0.11F;
        menuClouds.Add(cloud);
        cloud = Instantiate(nearCloud, new Vector3(18, -8.8F, 0), Quaternion.identity);
        cloud.GetComponent<DriftScript>().perminant = true;
        cloud.GetComponent<DriftScript>().driftRate = 0.12F;
        menuClouds.Add(cloud);
        cloud = Instantiate(farCloud, new Vector3(3, -2.6F, 0), Quaternion.identity);
        cloud.GetComponent<DriftScript>().perminant = true;
        cloud.GetComponent<DriftScript>().driftRate = 0.025F;
        menuClouds.Add(cloud);
        cloud = Instantiate(farCloud, new Vector3(8.6F, -4.1F, 0), Quaternion.identity);
        cloud.GetComponent<DriftScript>().perminant = true;
        cloud.GetComponent<DriftScript>().driftRate = 0.03F;
        menuClouds.Add(cloud);
    }
    /// <summary>
    /// Destroys the clouds still alive (destroyed ones compare equal to null) and starts an empty
    /// list, which FinishSceneLoad reads as no clouds.
    /// </summary>
    public void ClearMenuClouds()
    {
        foreach (GameObject cloud in menuClouds)
        {
            if (cloud != null)
            {
                Destroy(cloud);
            }
        }
        menuClouds = new List<GameObject>();
    }

    public bool loadingNewScene = false;
    /// <summary>
    /// Central scene change. Starts an async load held back from activating, resets per-level
    /// state, stops level coroutines and pickups, and handles music: menu-type targets stop the
    /// playlist (the score scene carries it over), gameplay targets freeze time and carry it over.
    /// WaitForSceneLoad then finishes the switch.
    /// </summary>
    public void NewScene(int targetScene)
    {
        loadingNewScene = true;
        DismissAPrompt();
        DismissBPrompt();
        progPause = false;
        // With allowSceneActivation false, Unity holds the load at 0.9 progress until
        // WaitForSceneLoad sets it true.
        futureScene = SceneManager.LoadSceneAsync(targetScene);
        futureScene.allowSceneActivation = false;
        // Time is unpaused first; gameplay targets are frozen again further down.
        UnPauseGame();
        champScreen = false;
        // Stops a countdown left from the old level, which works because StartLevel is started by
        // name.
        StopCoroutine("StartLevel");
        StopPowerupSpawns();
        for (int i = 0; i < 5; i++)
        {
            matchScore[i] = 0;
            if (i < 4)
            {
                countingStarted[i] = false;
            }
        }
        levelStarted = false;
        levelEnded = false;
        beetlesGenerated = false;
        playerSpawnPoints.Clear();
        enemyAmount = 0;
        livingPlayers = 0;
        CancelInvoke("ShakeShifter");
        // Scene-bound references are dropped; the new scene has to set them again.
        levelManager = null;
        currentFrameGUI = null;
        spawnCalls = 0;
        matchScore = new int[5];
        // Starts the scarab color loops again.
        StartScarabColors();

        // Arena, frenzy and adventure clear playerScore here; other modes keep it across scenes.
        if (matchType == MATCHTYPE_ARENA || matchType == MATCHTYPE_FRENZY || matchType == MATCHTYPE_ADVENTURE)
        {
            ResetScores();
        }

        // spawnCalls and livingPlayers start at the number of active slots.
        foreach (bool active in pActive)
        {
            if (active)
            {
                spawnCalls++;
                livingPlayers++;
            }
        }

        bool playlistHandled = false;
        switch (targetScene)
        {
            // These menu targets break without setting playlistHandled, so the playlist is stopped
            // below.
            case SCENE_MAIN:
                break;
            case SCENE_OPTIONS:
                break;
            case SCENE_CONFIG_MULTIPLAYER_1:
                break;
            case SCENE_CONFIG_MULTIPLAYER_2:
                break;
            case SCENE_CONFIG_MULTIPLAYER_3:
                break;
            case SCENE_CONFIG_CHALLENGE_1:
                break;
            case SCENE_CONFIG_CHALLENGE_2:
                break;
            default:
                // Listed menu-like targets also fall through to stopping the playlist; any other
                // scene counts as gameplay. Example: SCENE_MP_JUNGLE_01 (6) freezes time and
                // carries the playlist on, SCENE_CREDITS stops it.
                if(targetScene != SCENE_ARENA_LEVEL_SELECT && targetScene != SCENE_CREDITS && targetScene != SCENE_MP_SCORE &&
                    targetScene != SCENE_CHAMP_RAND && targetScene != SCENE_CHAMP_URBAN && targetScene != SCENE_CHAMP_SLATE &&
                    targetScene != SCENE_CHAMP_PAINFOREST && targetScene != SCENE_CHAMP_GHOSTLANDS && targetScene != SCENE_CHAMP_DESERT &&
                    targetScene != SCENE_CHAMP_DEEPWOOD && targetScene != SCENE_CHAMP_SKY && targetScene != SCENE_CHAMP_FACTORY &&
                    targetScene != SCENE_CHAMP_MAW && targetScene != SCENE_CONFIG_CHALLENGE_3 && targetScene != SCENE_DEBUGSPEED &&
                    targetScene != SCENE_TUTORIAL_SELECT && targetScene != SCENE_CLEARALL)
                {
                    sceneIsMenu = true;
                    // Time stays frozen until StartLevel's UnPauseGame.
                    FreezeGame();
                    if (playlistIsPlaying)
                    {
                        TransferPlaylist();
                    }
                    playlistHandled = true;
                }
                break;
        }
        if (!playlistHandled)
        {
            // The score scene carries the playlist on; other menu targets stop it.
            if (targetScene != SCENE_MP_SCORE)//Placeholder for if a victory ditty is added.
            {
                StopPlaylist();
            }
            else
            {
                TransferPlaylist();
            }
        }
        StartCoroutine(WaitForSceneLoad(targetScene));
    }

	AsyncOperation futureScene;
	/// <summary>
	/// Waits for the load to reach 0.9, ready but held, stops rumble, lets the scene activate and
	/// hands over to FinishSceneLoad. It also hides the win banner except for the score scene and
	/// resumes a carried-over playlist.
	/// </summary>
	IEnumerator WaitForSceneLoad(int targScene)
	{
        // Cancels a finish step from an earlier load still waiting for its scene.
        StopCoroutine("FinishSceneLoad");
        while (futureScene.progress < 0.9f)
		{
			yield return null;
		}
        StopAllRumbles();
		futureScene.allowSceneActivation = true;
        StartCoroutine("FinishSceneLoad", targScene);
        if (targScene != SCENE_MP_SCORE)
        {
            activeWinBanner.GetComponent<UISliderScript>().ZapAway();
        }
        mouseLive = false;
        if (playlistIsPlaying)
        {
            ResumeSongSwitcher();
        }
        emergencyEscaping = false;
    }

    IEnumerator FinishSceneLoad(int targScene)
    {
        while (SceneManager.GetActiveScene().buildIndex != targScene)
        {
            yield return null;
        }
        bitCount = 0;
        if (targScene == SCENE_MAIN ||
            targScene == SCENE_OPTIONS ||
            targScene == SCENE_TUTORIAL_SELECT ||
            targScene == SCENE_CONFIG_MULTIPLAYER_1 ||
            targScene == SCENE_CONFIG_MULTIPLAYER_2 ||
            targScene == SCENE_CONFIG_MULTIPLAYER_3 ||
            targScene == SCENE_CONFIG_CHALLENGE_1 ||
            targScene == SCENE_CONFIG_CHALLENGE_2 ||
            targScene == SCENE_CONFIG_CHALLENGE_3 ||
            targScene == SCENE_ARENA_LEVEL_SELECT || targScene == SCENE_CREDITS)
        {
            if (menuClouds.Count < 1)
            {
                theOneMenuSky.GetComponent<SpriteRenderer>().enabled = true;
                CreateMenuClouds();
            }
        }
        else
        {
            if (menuClouds.Count > 0)
            {
                ClearMenuClouds();
            }
        }
        loadingNewScene = false;
    }

	#region WIN BANNER INTERFACE
	//-------------------WIN BANNER-------------------//
    public void CleanUpWinBanner()
    {
        activeWinBanner.GetComponent<UISliderScript>().CallSlideOut(true, false);
        StopCoroutine("CleanWinBannerFollowthrough");
        StartCoroutine("CleanWinBannerFollowthrough");
    }

    IEnumerator CleanWinBannerFollowthrough()
    {
        while (activeWinBanner.GetComponent<UISliderScript>().sliding)
        {
            yield return null;
        }
        activeWinBanner.GetComponent<Animator>().SetInteger("Winner", 0);
    }
	#endregion

    #region SAVE DATA

    public void SaveData()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream file = File.Create(fileLocation);
        BeetleData data = new BeetleData();
        data.beeDatVersion = VERSION_CURRENT;
        data.beeDatCharUnlocks = charUnlocks;
        data.beeDatWorldUnlocks = worldUnlocks;
        data.beeDatTutClears = tutClears;
        data.beeDatPowerupFreq = mpPowerupFreq;
        data.beeDatMatchtype = mpMatchtype;
        data.beeDatStaticLevelsActive = true;
        data.beeDatMovingLevelsActive = false;
        data.beeDatMatchCap = mpMatchCap;
        data.beeDatTimeLimit = mpTimeLimit;
        data.beeDatBotAmount = mpBotAmount;
        data.beeDatGameCap = mpGameCap;
        data.beeDatMpLevelSelectStyle = mpLevelSelectStyle;
        data.beeDatPartyCap = partyCap;
        data.beeDatScoreHeal = mpScoreHeal;
        data.beeDatMpToughness = mpToughness;
        data.recArenaTeamsNormal = arenaPlayersNormal;
        data.recArenaTeamsUltra = arenaPlayersUltra;
        data.recArenaTimesNormal = arenaTimesNormal;
        data.recArenaTimesUltra = arenaTimesUltra;
        data.recEnduranceTeamsNormal = endurancePlayersNormal;
        data.recEnduranceTeamsUltra = endurancePlayersUltra;
        data.recEnduranceKillsNormal = enduranceKillsNormal;
        data.recEnduranceKillsUltra = enduranceKillsUltra;
        data.beeDatMatchesFinished = statMatchesFinished;
        data.beeDatSkyDeaths = statSkyDeaths;
        data.beeDatUltraDeaths = statUltraDeaths;
        data.beeDatImpactDeaths = statImpactDeaths;
        data.beeDatAllDeaths = statAllDeaths;
        data.beeDatMawUnlockProg = mawUnlockProg;
        data.beeDatFactoryUnlockProg = factoryUnlockProg;
        data.beeDatRupeesGot = rupeesGot;
        data.beeDatAchSoloSensei = achSoloSensei;
        data.beeDatAchFlip = achFlip;
        data.beeDatAchBossTrech = achBossTrech;
        data.beeDatAchNoTox = achNoTox;
        data.beeDatAchShootVW = achShootVW;
        data.beeDatAchNoFlight = achNoFlight;
        data.beeDatAchAllFlight = achAllFlight;
        data.beeDatAchVVVVVVSkel = achVVVVVVSkel;
        data.beeDatAchMinioncide = achMinioncide;
        data.beeDatAchSenseiFirst = achSenseiFirst;
        data.beeDatArenaClears = arenaClears;
        data.beeDatArenaClearsUltra = arenaClearsUltra;
        formatter.Serialize(file, data);
        file.Close();
        if (steamActive) GetComponent<SteamScript>().SteamSave();
    }

    void InitializeRecords()
    {
        arenaPlayersNormal = new int[21][][][][];
        arenaPlayersUltra = new int[21][][][];
        endurancePlayersNormal = new int[21][][][];
        endurancePlayersUltra = new int[21][][][];
        arenaTimesNormal = new float[21][][][];
        arenaTimesUltra = new float[21][][];
        enduranceKillsNormal = new int[21][][];
        enduranceKillsUltra = new int[21][][];
        for (int world = 0; world < 21; world++)
        {
            arenaPlayersNormal[world] = new int[4][][][];
            arenaPlayersUltra[world] = new int[4][][];
            endurancePlayersNormal[world] = new int[4][][];
            endurancePlayersUltra[world] = new int[4][][];
            arenaTimesNormal[world] = new float[4][][];
            arenaTimesUltra[world] = new float[4][];
            enduranceKillsNormal[world] = new int[4][];
            enduranceKillsUltra[world] = new int[4][];
            for (int team = 0; team < 4; team++)
            {
                arenaPlayersNormal[world][team] = new int[8][][];
                arenaTimesNormal[world][team] = new float[8][];
                for (int level = 0; level < 8; level++)
                {
                    arenaPlayersNormal[world][team][level] = new int[][] { new int[] { -1, -1, -1, -1 }, new int[] { -1, -1, -1, -1 }, new int[] { -1, -1, -1, -1 } };
                    arenaTimesNormal[world][team][level] = new float[] { 1000F, 1000F, 1000F };
                }
                arenaPlayersUltra[world][team] = new int[][] { new int[] { -1, -1, -1, -1 }, new int[] { -1, -1, -1, -1 }, new int[] { -1, -1, -1, -1 } };
                endurancePlayersNormal[world][team] = new int[][] { new int[] { -1, -1, -1, -1 }, new int[] { -1, -1, -1, -1 }, new int[] { -1, -1, -1, -1 } };
                endurancePlayersUltra[world][team] = new int[][] { new int[] { -1, -1, -1, -1 }, new int[] { -1, -1, -1, -1 }, new int[] { -1, -1, -1, -1 } };
                arenaTimesUltra[world][team] = new float[] { 1000F, 1000F, 1000F };
                enduranceKillsNormal[world][team] = new int[3];
                enduranceKillsUltra[world][team] = new int[3];
            }
        }
        SaveData();
    }

    void LoadSavedData()
    {
        if (File.Exists(fileLocation))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new BeetleDataBinder();
            BeetleData data = null;
            // A file that is not a save of this build (cut short, corrupt or of other types) is
            // read as no save, like a save of another version.
            using (FileStream file = File.Open(fileLocation, FileMode.Open))
            {
                try
                {
                    data = formatter.Deserialize(file) as BeetleData;
                }
                catch (SerializationException)
                {
                }
            }
            if (data != null && data.beeDatVersion == VERSION_CURRENT)
            {
                charUnlocks = data.beeDatCharUnlocks;
                worldUnlocks = data.beeDatWorldUnlocks;
                tutClears = data.beeDatTutClears;
                mpPowerupFreq = data.beeDatPowerupFreq;
                mpMatchtype = data.beeDatMatchtype;
                mpStaticLevelsActive = true;
                mpMovingLevelsActive = false;
                mpMatchCap = data.beeDatMatchCap;
                mpTimeLimit = data.beeDatTimeLimit;
                mpBotAmount = data.beeDatBotAmount;
                mpGameCap = data.beeDatGameCap;
                mpLevelSelectStyle = data.beeDatMpLevelSelectStyle;
                partyCap = data.beeDatPartyCap;
                mpScoreHeal = data.beeDatScoreHeal;
                mpToughness = data.beeDatMpToughness;
                arenaPlayersNormal = data.recArenaTeamsNormal;
                arenaPlayersUltra = data.recArenaTeamsUltra;
                arenaTimesNormal = data.recArenaTimesNormal;
                arenaTimesUltra = data.recArenaTimesUltra;
                endurancePlayersNormal = data.recEnduranceTeamsNormal;
                endurancePlayersUltra = data.recEnduranceTeamsUltra;
                enduranceKillsNormal = data.recEnduranceKillsNormal;
                enduranceKillsUltra = data.recEnduranceKillsUltra;
                statMatchesFinished = data.beeDatMatchesFinished;
                statSkyDeaths = data.beeDatSkyDeaths;
                statUltraDeaths = data.beeDatUltraDeaths;
                statImpactDeaths = data.beeDatImpactDeaths;
                statAllDeaths = data.beeDatAllDeaths;
                mawUnlockProg = data.beeDatMawUnlockProg;
                factoryUnlockProg = data.beeDatFactoryUnlockProg;
                rupeesGot = data.beeDatRupeesGot;
                achSoloSensei = data.beeDatAchSoloSensei;
                achFlip = data.beeDatAchFlip;
                achBossTrech = data.beeDatAchBossTrech;
                achNoTox = data.beeDatAchNoTox;
                achShootVW = data.beeDatAchShootVW;
                achNoFlight = data.beeDatAchNoFlight;
                achAllFlight = data.beeDatAchAllFlight;
                achVVVVVVSkel = data.beeDatAchVVVVVVSkel;
                achMinioncide = data.beeDatAchMinioncide;
                achSenseiFirst = data.beeDatAchSenseiFirst;
                if (data.beeDatArenaClears != null)
                {
                    arenaClears = data.beeDatArenaClears;
                    arenaClearsUltra = data.beeDatArenaClearsUltra;
                }
                else
                {
                    arenaClears = new bool[10];
                    arenaClearsUltra = new bool[10];
                }
            }
            else
            {
                InitData();
            }
        }
        else
        {
            InitData();
        }

        if (PlayerPrefs.HasKey("Resolution"))
        {
            chosenRes = PlayerPrefs.GetInt("Resolution");
        }
        else
        {
            PlayerPrefs.SetInt("Resolution", 0);
            chosenRes = 0;
        }
        if (PlayerPrefs.HasKey("Difficulty"))
        {
            difficulty = PlayerPrefs.GetInt("Difficulty");
        }
        else
        {
            difficulty = 1;
            PlayerPrefs.SetInt("Difficulty", difficulty);
        }
        if (mpToughness < TOUGH_NORMAL)
        {
            mpToughness = TOUGH_NORMAL;
        }
        if (!PlayerPrefs.HasKey("AutoTutOff"))
        {
            PlayerPrefs.SetInt("AutoTutOff", 0);
        }
        UpdateCameraSize();

        if (PlayerPrefs.HasKey("Music"))
        {
            musicEnabled = PlayerPrefs.GetInt("Music") > 0;
        }
        else
        {
            PlayerPrefs.SetInt("Music", 1);
            musicEnabled = true;
        }
        if (PlayerPrefs.HasKey("SFX"))
        {
            sfxEnabled = PlayerPrefs.GetInt("SFX") > 0;
        }
        else
        {
            PlayerPrefs.SetInt("SFX", 1);
            sfxEnabled = true;
        }
        if (PlayerPrefs.HasKey("ControlReminder"))
        {
            controlReminders = PlayerPrefs.GetInt("ControlReminder") > 0;
        }
        else
        {
            PlayerPrefs.SetInt("ControlReminder", 1);
            controlReminders = true;
        }
        if (PlayerPrefs.HasKey("PauseGuard"))
        {
            pauseGuard = PlayerPrefs.GetInt("PauseGuard") > 0;
        }
        else
        {
            PlayerPrefs.SetInt("PauseGuard", 1);
            pauseGuard = true;
        }
        if (PlayerPrefs.HasKey("Rumble"))
        {
            rumbleActive = PlayerPrefs.GetInt("Rumble") > 0;
        }
        else
        {
            PlayerPrefs.SetInt("Rumble", 1);
            rumbleActive = true;
        }
        PlayerPrefs.Save();
    }

    void InitData()
    {
        Debug.Log("Initializing data.");
        charUnlocks = new bool[100];
        for (int i = 0; i < 4; i++)
        {
            charUnlocks[i] = true;
        }
        worldUnlocks = new bool[10];
        for (int i = 0; i < 6; i++)
        {
            worldUnlocks[i] = true;
        }
        tutClears = new bool[20];

        demoStarterLevels.Add(SCENE_MP_SLATE_01);
        demoStarterLevels.Add(SCENE_MP_JUNGLE_01);
        demoStarterLevels.Add(SCENE_MP_DEEPFOREST_04);
        demoStarterLevels.Add(SCENE_MP_URBAN_02);
        demoStarterLevels.Add(SCENE_MP_GHOSTLANDS_02);
        demoStarterLevels.Add(SCENE_MP_DESERT_05);
        InitDemoWorlds();

        mpPowerupFreq = PUP_FREQ_DEFAULT;
        mpMatchtype = 4;
        mpStaticLevelsActive = true;
        mpMovingLevelsActive = false;
        mpMatchCap = 3;
        mpTimeLimit = 0;
        mpBotAmount = 0;
        mpGameCap = 2;
        mpLevelSelectStyle = MP_SELECT_SHUFFLE;
        partyCap = 3;
        mpScoreHeal = MPHEAL_FULL;
        mpToughness = TOUGH_NORMAL;
        arenaClears = new bool[10];
        arenaClearsUltra = new bool[10];

        statImpactDeaths = 0;
        statSkyDeaths = 0;
        statMatchesFinished = 0;
        statUltraDeaths = 0;
        statAllDeaths = 0;
        mawUnlockProg = 0;
        factoryUnlockProg = 0;
        rupeesGot = 0;
        achSoloSensei = false;
        achFlip = false;
        achBossTrech = false;
        achNoTox = false;
        achShootVW = false;
        achNoFlight = false;
        achAllFlight = false;
        achVVVVVVSkel = false;
        achMinioncide = false;
        achSenseiFirst = false;

        InitializeRecords();
        SaveData();
    }

    #endregion

    public void ClearData()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == SCENE_CLEARALL)
        {
            Debug.Log("Deleting data.");
            PlayerPrefs.DeleteAll();
            File.Delete(fileLocation);
            InitData();
            LoadSavedData();
            InitRandLevList();
            NewScene(SCENE_MAIN);
        }
    }
}
