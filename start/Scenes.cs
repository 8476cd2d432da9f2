// The scenes, as far as the project's scripts need them: there are no scene files, so for each scene that loads, the
// objects carrying its scripts are built here, with the inspector references those scripts read filled by blank
// placeholders, as Unity fills them from the scene before Awake.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using StandIn;
using Object = UnityEngine.Object;

public static class Scenes
{
    // What else a blank placeholder carries: the components the code gets from it, by "Script.field" or, for every
    // placeholder of a script, by the script's name. A placeholder's own script references stay empty unless named here.
    static readonly Dictionary<string, Type[]> Parts = new Dictionary<string, Type[]>
    {
        ["DynamicTextScript"] = [typeof(SpriteRenderer)],
        ["UISliderScript.mySelector"] = [],
        ["UnlockPopupScript.unlockedReadout"] = [],
        ["UnlockPopupScript.unlockedImage"] = [typeof(SpriteRenderer)],
        // The Rewired object that SkullptorScript instantiates: its beacon hands its InputManager to SkullptorScript.
        ["SkullptorScript.rewiredObject"] = [typeof(RewiredBeaconScript)],
        ["SkullptorScript.theOneMenuSky"] = [typeof(SpriteRenderer), typeof(Animator), typeof(MainMenuSkyScript)],
        ["SkullptorScript.nearCloud"] = [typeof(SpriteRenderer), typeof(DriftScript)],
        ["SkullptorScript.farCloud"] = [typeof(SpriteRenderer), typeof(DriftScript)],
        ["SkullptorScript.winBannerObject"] = [typeof(UISliderScript), typeof(Animator)],
        ["SkullptorScript.whoPausedBar"] = [typeof(UISliderScript), typeof(Animator)],
        ["SkullptorScript.dropBar"] = [typeof(UISliderScript), typeof(Animator)],
        ["SkullptorScript.unPauseBar"] = [typeof(UISliderScript)],
        ["SkullptorScript.reStartBar"] = [typeof(UISliderScript)],
        ["SkullptorScript.setLevelBar"] = [typeof(UISliderScript)],
        ["SkullptorScript.setWorldBar"] = [typeof(UISliderScript)],
        ["SkullptorScript.setRulesBar"] = [typeof(UISliderScript)],
        ["SkullptorScript.setFightersBar"] = [typeof(UISliderScript)],
        ["SkullptorScript.quitBar"] = [typeof(UISliderScript)],
        ["SkullptorScript.rematchBar"] = [typeof(UISliderScript)],
        ["SkullptorScript.nextBar"] = [typeof(UISliderScript)],
        ["SkullptorScript.timeUpBanner"] = [typeof(UISliderScript)],
        ["SkullptorScript.aPrompt"] = [typeof(UISliderScript)],
        ["SkullptorScript.bPrompt"] = [typeof(UISliderScript)],
        ["SkullptorScript.controlList"] = [typeof(UISliderScript)],
        ["SkullptorScript.unlockNotificator"] = [typeof(UISliderScript), typeof(UnlockPopupScript)],
        ["SkullptorScript.pupupHighscore"] = [typeof(UISliderScript), typeof(HighscoreTabScript)],
        ["MovingCameraScript.gameTimer"] = [typeof(SpriteRenderer)],
        ["MovingCameraScript.digits"] = [typeof(SpriteRenderer)],
        ["WriterScript.charObject"] = [typeof(Animator), typeof(SpriteRenderer)],
        ["CharacterSelectMenuManagerScript.jointSprites"] = [typeof(Animator)],
        ["CharacterGridScript.panelScripts"] = [typeof(Animator), typeof(SpriteRenderer)],
        ["CharacterGridScript.mySelector"] = [typeof(Animator), typeof(UISliderScript), typeof(BitsDancerScript)],
        ["CharacterPanelScript.myPanelColorer"] = [typeof(SpriteRenderer)],
        ["SkullptorScript.countdowner"] = [typeof(SpriteRenderer), typeof(Animator)],
        ["SkullptorScript.playerIdentifier"] = [typeof(SpriteRenderer), typeof(Animator)],
        ["SkullptorScript.beetCorpse"] = [typeof(CorpseScript), typeof(Animator), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(BoxCollider2D),
            typeof(FFlyLightManagerScript)],
        ["SkullptorScript.winnerSpotlight"] = [typeof(SpotlightZoomScript)],
        ["LevelSetupScript.loadingScreen"] = [typeof(SpriteRenderer)],
        ["TerrainScript.splinter"] = [typeof(SpriteRenderer), typeof(BitsDancerScript), typeof(Rigidbody2D)],
        ["TerrainScript.fragmentCorpse"] = [typeof(SpriteRenderer)],
        ["LevelSetupScript.levelNamer"] = [typeof(DynamicTextScript), typeof(SpriteRenderer)],
        ["LevelSetupScript.timeBomb"] = [typeof(TimeBombScript), typeof(SpriteRenderer)],
        ["LevelSetupScript.bat"] = [typeof(MindlessMoverScript)],
        ["LevelSetupScript.maWorms"] = [typeof(MindlessMoverScript)],
        ["LevelSetupScript.farLightning"] = [typeof(LightningScript)],
        ["LevelSetupScript.nearLightning"] = [typeof(LightningScript)],
        ["MachineNubberScript.rightNub"] = [typeof(Animator)],
        ["MachineNubberScript.leftNub"] = [typeof(Animator)],
        ["MachineNubberScript.upNub"] = [typeof(Animator)],
        ["MachineNubberScript.downNub"] = [typeof(Animator)],
        ["HealthBarScript.healthAnim"] = [typeof(SpriteRenderer)],
        ["HealthBarScript.joinRend"] = [typeof(Animator)],
        ["HealthBarScript.ubScoreCounter"] = [],
        ["UnboundScoreCounterScript.digitAnims"] = [typeof(SpriteRenderer)],
        ["ScoreObjectManager.emblems"] = [typeof(Animator), typeof(SpriteRenderer), typeof(EmblemScript)],
        ["EmblemScript.chilSpri"] = [],
        ["MultiplayerWinnerScreenScript.looserPoints"] = [typeof(SpriteRenderer)],
        ["FrameScript.thePauseScreen"] = [typeof(Animator)],
        ["PauseScreenScript.pauseGrey"] = [],
        ["OptionMenuScript.resoConfirmer"] = [typeof(Animator)],
        ["OptionMenuScript.clearDataConfirmer"] = [typeof(Animator)],
        ["ChallengeWorldConfigScript.scoreTab"] = [typeof(UISliderScript)],
        ["WorldGridScript.leftPanels"] = [typeof(Animator), typeof(WorldGridPanelUpdaterScript)],
        ["WorldGridScript.middlePanels"] = [typeof(Animator), typeof(WorldGridPanelUpdaterScript)],
        ["WorldGridScript.rightPanels"] = [typeof(Animator), typeof(WorldGridPanelUpdaterScript)],
        ["HighscoreTabScript.myTitle"] = [],
        ["TutorialMenuScript.lessonPanels"] = [typeof(Animator)],
        ["TutorialScript.senseiSpawnpoint"] = [typeof(SpriteRenderer)],
        ["TutorialScript.enemySpawnpoints"] = [typeof(SpriteRenderer)],
        ["TutorialScript.enemyFeeler"] = [typeof(TutEnemyFeeler)],
        ["TutorialScript.danceMec"] = [typeof(Animator)],
        ["TutTargetScript.danceMachine"] = [typeof(Animator)],
        ["TutTargetScript.chargeParticle"] = [typeof(ChargePartScript), typeof(Rigidbody2D)],
        ["TutTargetScript.ultraClearSpload"] = [typeof(SpriteRenderer)],
    };

    // Component-typed fields that hold prefabs (the code Instantiate()s them); GameObject-typed fields always do.
    static readonly HashSet<string> Prefabs =
        ["SkullptorScript.rewiredObject", "SkullptorScript.blankPlayer", "SkullptorScript.scoreHealer", "SkullptorScript.placeholder",
         "TerrainScript.splinter"];

    // GameObject-typed fields that point at objects of the scene (children of their owner), not at prefabs.
    static readonly HashSet<string> Children =
    [
        "ScoreObjectManager.emblems", "SandScript.sandNubBottomRight", "SandScript.sandNubBottomLeft", "SandScript.sandNubTopRight",
        "SandScript.sandNubTopLeft", "CloudTerrainScript.cloudNubNE", "CloudTerrainScript.cloudNubNW", "CloudTerrainScript.cloudNubSE",
        "CloudTerrainScript.cloudNubSW", "ConstellationScript.myHalo",
    ];

    // Fields that the code sets itself, and a star's partners, which the start sets where a level has them: left
    // empty in the scene.
    static readonly HashSet<string> SetByCode =
    [
        "SkullptorScript.activeRewiredObject", "SkullptorScript.activeWinBanner", "SkullptorScript.animer",
        "SkullptorScript.theCamera", "SkullptorScript.levelManager", "SkullptorScript.tutManager",
        "SkullptorScript.currentFrameGUI",
        "LevelSetupScript.levelMap", "LevelSetupScript.currLoadingScreen", "HealthBarScript.bossScript",
        "TerrainScript.myAnimator", "TerrainScript.attThorns", "TerrainScript.attMushroom", "TerrainScript.attAcidPipe",
        "TRanim.childTerAnim", "MapLocatonUpdaterScript.theMap", "ThrowableScript.thrower", "ThrowableScript.myLocation",
        "MushroomScript.lastHitter", "GnarledThornScript.lastHitter", "RunestoneScript.myBeetle", "JellyAcidScript.causer",
        "WindScript.windArea", "ThornScript.myForm", "DirtBlockScript.myAnim", "RoadScript.myAnimator",
        "ConstellationScript.northStar", "ConstellationScript.eastStar",
    ];

    // Fields that point at another object of the scene: the owner's own component of that type, else the one
    // placed before it.
    static readonly HashSet<string> Linked =
    [
        "MultiplayerPlayerSelectMenuScript.menuManager", "CharacterGridScript.menuManager",
        "MultiplayerWorldSelectScript.worldGrid", "WorldGridScript.mainScript",
        "ChallengePlayerSelectMenuScript.menuManager", "ChallengeWorldConfigScript.worldGrid",
    ];

    // Values set in the inspector that the code needs other than the default (a text box holds a line of letters).
    static readonly Dictionary<string, object> Values = new Dictionary<string, object>
    {
        ["DynamicTextScript.maxLength"] = 40,
        ["SkullptorScript.blankPlayer"] = Level.Beetle().transform,
        ["TutorialScript.beetleObject"] = Level.Beetle(),
        ["SkullptorScript.beetBotSensor"] = Props.Sensor(),
        ["SkullptorScript.powerup"] = Props.Pickup(),
        ["SkullptorScript.afterImage"] = Props.Afterimage(),
        ["TimeBombScript.splosion"] = Props.Splosion(),
        ["TimeBombScript.envSplosionSmall"] = Props.EnvSplosion("Apoc Small Blast", 1),
        ["TimeBombScript.envSplosionBig"] = Props.EnvSplosion("Apoc Big Blast", 2),
    };

    // Inspector values that differ between the placeholders of an array, set on each by its index: the world select's
    // panels (columns left to right, rows top to bottom) each show the world that WorldGridScript's grid puts there.
    static readonly Dictionary<string, Action<Component, int>> Each = new Dictionary<string, Action<Component, int>>
    {
        ["WorldGridScript.leftPanels"] = (panel, i) => panel.GetComponent<WorldGridPanelUpdaterScript>().myWorld = new[] { 1, 3, 8 }[i],
        ["WorldGridScript.middlePanels"] = (panel, i) => panel.GetComponent<WorldGridPanelUpdaterScript>().myWorld = new[] { 2, 9, 7 }[i],
        ["WorldGridScript.rightPanels"] = (panel, i) => panel.GetComponent<WorldGridPanelUpdaterScript>().myWorld = new[] { 4, 5, 6 }[i],
    };

    // Lengths of arrays that the code indexes into (SONG_* runs to 20, the clock has three digits, the options
    // eight rows, six with sliders of up to eight choices, the versus rules nine rows with up to eleven choices, a
    // breaking prop's palette, which its bits and fragments take, three colours); else empty. An array the script sizes itself but leaves empty gets its elements too.
    static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        ["SkullptorScript.song"] = 21,
        ["TutorialMenuScript.lessonPanels"] = 16,
        ["TutorialMenuScript.panelSelectors"] = 16,
        ["TutorialMenuScript.firstRow"] = 4,
        ["TutorialMenuScript.secondRow"] = 4,
        ["TutorialMenuScript.thirdRow"] = 4,
        ["TutorialMenuScript.fourthRow"] = 4,
        ["TutorialScript.enemySpawnpoints"] = 2,
        ["TutorialScript.enemyFacing"] = 2,
        ["TutTargetScript.burstObject"] = 4,
        ["MovingCameraScript.digits"] = 3,
        ["HealthBarScript.scoreHeads"] = 10,
        ["TerrainScript.myColors"] = 3,
        ["UnboundScoreCounterScript.digitAnims"] = 2,
        ["ScoreObjectManager.emblems"] = 10,
        ["MultiplayerWinnerScreenScript.winnerAnims"] = 4,
        ["MultiplayerWinnerScreenScript.looserPoints"] = 4,
        ["OptionMenuScript.menuElements"] = 8,
        ["OptionMenuScript.sliderSelectors"] = 8,
        ["OptionMenuScript.slider"] = 6,
        ["SliderSelectScript.xPos"] = 11,
        ["CharacterSelectMenuManagerScript.jointSprites"] = 4,
        ["CharacterGridScript.panelScripts"] = 13,
        ["BitsDancerScript.bitColors"] = 3,
        ["MultiplayerOptionsSelectScript.sliderSelectors"] = 9,
        ["MultiplayerOptionsSelectScript.menuElements"] = 9,
        ["MultiplayerOptionsSelectScript.slider"] = 9,
        ["MultiplayerOptionsSelectScript.botCountSprites"] = 4,
        ["WorldGridScript.titlePanels"] = 10,
        ["WorldGridScript.leftPanels"] = 3,
        ["WorldGridScript.middlePanels"] = 3,
        ["WorldGridScript.rightPanels"] = 3,
        ["WorldGridScript.selectors"] = 10,
        ["WorldGridScript.levelListSelectors"] = 10,
        ["WorldGridScript.levelTextList"] = 10,
        ["WorldGridScript.playlistTextList"] = 10,
        ["ChallengeConfigScript.sliderSelectors"] = 2,
        ["ChallengeConfigScript.menuElements"] = 2,
        ["ChallengeConfigScript.slider"] = 2,
        ["HighscoreTabScript.compTime"] = 3,
        ["HighscoreTabScript.compPlayers1st"] = 4,
        ["HighscoreTabScript.compPlayers2nd"] = 4,
        ["HighscoreTabScript.compPlayers3rd"] = 4,
        ["HighscoreTabScript.scoreTyper"] = 3,
        ["HighscoreTabScript.scorePointers"] = 3,
        ["ArenaLevelSelectScript.levelTitles"] = 8,
        ["ArenaLevelSelectScript.panelSelectors"] = 8,
        ["ArenaLevelSelectScript.titles"] = 10,
        ["ArenaLevelSelectScript.panels"] = 8,
        ["ArenaLevelSelectScript.scoreTabs"] = 8,
        ["ThrowableScript.myColors"] = 3,
        ["MushroomScript.myColors"] = 3,
        ["MushroomScript.sporeColors"] = 3,
        ["GnarledThornScript.myColors"] = 3,
        ["SandScript.myColors"] = 3,
        ["RoadScript.myColors"] = 3,
        ["DirtBlockScript.myColors"] = 3,
        ["DestructableSurfaceScript.myColors"] = 3,
        ["MovingBlockScript.myColors"] = 3,
    };

    public static void Place(int scene)
    {
        if (Level.Place(scene) || Tutorial.Place(scene))
            return;
        if (Challenge.Place(scene))
            return;
        switch (scene)
        {
            case 0:
                Put<PreLoaderScript>("PreLoader");
                break;
            case SkullptorScript.SCENE_GAMELOADER:
                Put<SkullptorScript>("Skullptor", typeof(AnimationistScript), typeof(SteamScript), typeof(OtterScreenshotter), typeof(WriterScript), typeof(DebugspeedAccessScript));
                Put<GameLoadingScript>("GameLoader");
                break;
            case SkullptorScript.SCENE_MAIN:
                Put<MovingCameraScript>("Main Camera", typeof(Camera));
                Put<MainMenuScript>("MainMenu");
                break;
            case SkullptorScript.SCENE_CONFIG_MULTIPLAYER_1:
                PlayerSelect(typeof(MultiplayerPlayerSelectMenuScript));
                break;
            case SkullptorScript.SCENE_CONFIG_MULTIPLAYER_2:
                Put<MultiplayerOptionsSelectScript>("MultiplayerOptions");
                break;
            case SkullptorScript.SCENE_CONFIG_MULTIPLAYER_3:
                Put<MultiplayerWorldSelectScript>("WorldSelect", typeof(WorldGridScript));
                break;
            case SkullptorScript.SCENE_CONFIG_CHALLENGE_1:
                PlayerSelect(typeof(ChallengePlayerSelectMenuScript));
                break;
            case SkullptorScript.SCENE_CONFIG_CHALLENGE_2:
                Put<ChallengeConfigScript>("ChallengeConfig");
                break;
            case SkullptorScript.SCENE_CONFIG_CHALLENGE_3:
                Put<ChallengeWorldConfigScript>("ChallengeWorldSelect", typeof(WorldGridScript));
                break;
            case SkullptorScript.SCENE_ARENA_LEVEL_SELECT:
                Put<ArenaLevelSelectScript>("ArenaLevelSelect");
                break;
            case SkullptorScript.SCENE_DEBUGSPEED:
                Put<DebugspeedControlScript>("Debugspeed");
                break;
            case SkullptorScript.SCENE_OPTIONS:
                Put<MovingCameraScript>("Main Camera", typeof(Camera));
                Put<OptionMenuScript>("OptionMenu");
                break;
            case SkullptorScript.SCENE_CLEARALL:
                Put<ClearDataScript>("ClearData");
                break;
            case SkullptorScript.SCENE_TUTORIAL_SELECT:
                Put<MovingCameraScript>("Main Camera", typeof(Camera));
                Put<TutorialMenuScript>("TutorialMenu");
                break;
            case SkullptorScript.SCENE_CREDITS:
                Put<MovingCameraScript>("Main Camera", typeof(Camera));
                Put<CreditsManagerScript>("CreditsManager");
                break;
        }
    }

    // A player select: the menu manager with the mode's own menu script, and for each player slot its row of
    // characters and its join prompt.
    static void PlayerSelect(Type menu)
    {
        Put<CharacterSelectMenuManagerScript>("CharacterSelect", menu);
        for (int p = 0; p < 4; p++)
        {
            CharacterGridScript row = Put<CharacterGridScript>("CharacterRow" + p, g => g.playerNum = p, typeof(UISliderScript));
            for (int k = 0; k < row.panelScripts.Length; k++)
                row.panelScripts[k].charIndex = RowOrder[k];
            Put<PlayerSelectPressAScript>("PressA" + (p + 1), a => a.playerNumber = p + 1, typeof(Animator));
        }
    }

    // Puts an object named name into the scene, carrying script T and the other given components, with its
    // inspector references filled. It is built as an asset first and then instantiated, so that its fields are
    // set before Awake, as in a scene load.
    public static T Put<T>(string name, params Type[] others) where T : MonoBehaviour
    {
        return Put<T>(name, null, others);
    }

    // The same, with set giving the object the inspector values of its own (those that differ between objects of
    // one script), before its references are filled.
    public static T Put<T>(string name, Action<T> set, params Type[] others) where T : MonoBehaviour
    {
        GameObject live = Object.Instantiate(Prefab(name, set, others).gameObject);
        live.name = name;
        return live.GetComponent<T>();
    }

    // A prefab (an asset that the code instantiates) carrying script T and the other given components, its
    // inspector values given by set and its references filled as Put fills them.
    public static T Prefab<T>(string name, Action<T> set, params Type[] others) where T : MonoBehaviour
    {
        var types = new List<Type> { typeof(T) };
        types.AddRange(others);
        GameObject asset = Engine.NewAsset(name, types.ToArray());
        if (set != null)
            set(asset.GetComponent<T>());
        FillAll(asset, 0);
        return asset.GetComponent<T>();
    }

    static void FillAll(GameObject go, int depth)
    {
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            Fill(script, depth);
    }

    // Gives c's null serialized fields what Unity's scene loading gives them: an empty string, array or list, and
    // for a GameObject or component reference a blank placeholder (see Blank).
    static void Fill(Component c, int depth)
    {
        for (Type owner = c.GetType(); owner != typeof(MonoBehaviour); owner = owner.BaseType)
        {
            foreach (FieldInfo f in owner.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                string key = owner.Name + "." + f.Name;
                bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly;
                object value;
                if (serialized && Values.TryGetValue(key, out value))
                {
                    f.SetValue(c, value);
                    continue;
                }
                if (!serialized || (f.GetValue(c) != null && !Unfilled(f.GetValue(c), key)) || SetByCode.Contains(key))
                    continue;
                Type t = f.FieldType;
                if (Linked.Contains(key))
                    f.SetValue(c, InScene(c, t));
                else if (t == typeof(string))
                    f.SetValue(c, "");
                else if (t.IsArray && t.GetArrayRank() == 1 && !t.GetElementType().IsArray)
                {
                    int n;
                    Lengths.TryGetValue(key, out n);
                    Array a = Array.CreateInstance(t.GetElementType(), n);
                    for (int i = 0; i < n && (IsReference(t.GetElementType()) || IsAsset(t.GetElementType())); i++)
                        a.SetValue(Blank(c, key, t.GetElementType(), depth), i);
                    Action<Component, int> each;
                    if (Each.TryGetValue(key, out each))
                        for (int i = 0; i < n; i++)
                            each((Component)a.GetValue(i), i);
                    f.SetValue(c, a);
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && !t.GetGenericArguments()[0].IsArray
                         && !t.GetGenericArguments()[0].IsGenericType)
                    f.SetValue(c, Activator.CreateInstance(t));
                else if ((IsReference(t) || IsAsset(t)) && (depth == 0 || Parts.ContainsKey(key)))
                    f.SetValue(c, Blank(c, key, t, depth));
            }
        }
    }

    // An array that the script sizes itself (new X[13]) but that holds nothing yet: the scene gives its elements.
    static bool Unfilled(object value, string key)
    {
        var a = value as Array;
        if (a == null || !Lengths.ContainsKey(key))
            return false;
        foreach (object e in a)
            if (e != null)
                return false;
        return true;
    }

    // The object a Linked field points at: the owner's own component of type t, else the first placed one.
    static Component InScene(Component owner, Type t)
    {
        Component own = Array.Find(owner.GetComponents<Component>(), t.IsInstanceOfType);
        if (own != null)
            return own;
        foreach (GameObject go in Engine.AllObjects)
        {
            Component found = Array.Find(go.GetComponents<Component>(), t.IsInstanceOfType);
            if (found != null)
                return found;
        }
        return null;
    }

    // Character ids by place in a row of the character select, as the rows list them.
    static readonly int[] RowOrder = [0, 1, 2, 3, 4, 6, 5, 8, 7, 9, 10, 11, 12];

    static bool IsReference(Type t)
    {
        return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
    }

    // An asset type that has no file here (AudioClip, Sprite, Material, ...): a blank one stands in.
    static bool IsAsset(Type t)
    {
        return typeof(Object).IsAssignableFrom(t) && !IsReference(t) && t.GetConstructor(Type.EmptyTypes) != null;
    }

    // A blank placeholder for field key of owner: a GameObject carrying just the field's component (plus its
    // Parts). Prefabs are assets, outside the scene; the others are children of the owner, so they go where it goes.
    static object Blank(Component owner, string key, Type t, int depth)
    {
        string name = key.Substring(key.IndexOf('.') + 1);
        if (IsAsset(t))
        {
            var asset = (Object)Activator.CreateInstance(t);
            asset.name = name;
            return asset;
        }
        var types = new List<Type>();
        if (t != typeof(GameObject) && t != typeof(Transform))
            types.Add(t);
        Type[] parts;
        if (Parts.TryGetValue(key, out parts))
            types.AddRange(parts);
        if (Parts.TryGetValue(t.Name, out parts))
            types.AddRange(parts);
        GameObject go = Engine.NewAsset(name, types.ToArray());
        if ((t != typeof(GameObject) || Children.Contains(key)) && !Prefabs.Contains(key))
            go.transform.parent = owner.transform;
        FillAll(go, depth + 1);
        if (t == typeof(GameObject))
            return go;
        if (t == typeof(Transform))
            return go.transform;
        return Array.Find(go.GetComponents<Component>(), t.IsInstanceOfType);
    }
}
