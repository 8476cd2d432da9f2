// The arena levels, as far as the project's scripts need them: every versus level (SkullptorScript's SCENE_MP_* build
// indices, the ones AddMPLevels lists) gets the same plain level, and the champion scenes (SCENE_CHAMP_*) get that
// level with the winner screen. Also the beetle prefab (SkullptorScript.blankPlayer) with the parts its scripts use.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using StandIn;

public static class Level
{
    // The level: a ground row of branch tiles at y = -5 from x = -12 to 12, four spawn points on it, and four death
    // barriers around it (inside the 40 by 40 tile map, which spans -20 to 19 on both axes).
    public const float GroundY = -5f;
    public const int GroundHalfWidth = 12;
    static readonly float[] SpawnX = { -6f, 6f, -2f, 2f };
    // Where a beetle comes to rest: its body (0.6 high) on the tiles' ground collider, whose top is 0.25 over GroundY.
    public const float StandY = GroundY + 0.25f + 0.3f;

    // Build indices of SkullptorScript's constants whose names start with prefix (but for those named in except).
    static HashSet<int> Indices(string prefix, params string[] except)
    {
        var found = new HashSet<int>();
        foreach (FieldInfo f in typeof(SkullptorScript).GetFields(BindingFlags.Public | BindingFlags.Static))
            if (f.IsLiteral && f.Name.StartsWith(prefix) && Array.IndexOf(except, f.Name) < 0)
                found.Add((int)f.GetValue(null));
        return found;
    }

    public static readonly HashSet<int> Versus = Indices("SCENE_MP_", "SCENE_MP_SCORE");
    public static readonly HashSet<int> Champion = Indices("SCENE_CHAMP_");

    // Places scene if it is a versus level, the score board or a champion scene; false otherwise. A versus level
    // has its world's ground, props and ambience (Worlds).
    public static bool Place(int scene)
    {
        if (Versus.Contains(scene))
        {
            Arena(true, x => Worlds.Ground(scene, x));
            Worlds.Place(scene);
            return true;
        }
        if (scene == SkullptorScript.SCENE_MP_SCORE)
        {
            // The score board between versus levels: one score column per player slot.
            ScoreBoardScript board = global::Scenes.Put<ScoreBoardScript>("ScoreBoard");
            board.scObjectors = new ScoreObjectManager[4];
            for (int p = 0; p < 4; p++)
                board.scObjectors[p] = global::Scenes.Put<ScoreObjectManager>("ScoreColumn" + (p + 1), s => s.playerNum = p, typeof(SpriteRenderer));
            return true;
        }
        if (Champion.Contains(scene))
        {
            // No match is decided here: the winner's stage.
            Arena(false);
            global::Scenes.Put<MultiplayerWinnerScreenScript>("WinnerScreen");
            return true;
        }
        return false;
    }

    // The objects every arena level carries: the camera, the in-game frame with its four health bars, the ground
    // tiles (ground places the one at x, else a grey indestructible one), the spawn points (free ones for versus, one
    // fixed one per player for the other modes), the death barriers, and last the level manager with its tile map,
    // which builds the ground colliders and spawns the players.
    public static void Arena(bool multiplayer, Action<int> ground = null)
    {
        global::Scenes.Put<MovingCameraScript>("Main Camera", typeof(Camera));
        global::Scenes.Put<FrameScript>("Frame", f => f.multiplayerMode = multiplayer);
        for (int p = 1; p <= 4; p++)
            global::Scenes.Put<HealthBarScript>("HealthBar" + p, h => h.myPlayerNumber = p, typeof(SpriteRenderer)).ubScoreCounter.myPlayerNum = p;
        for (int x = -GroundHalfWidth; x <= GroundHalfWidth; x++)
        {
            if (ground != null)
                ground(x);
            else
                Branch(new Vector2(x, GroundY), Tile.TTYPE_HORZ, TerrainScript.TTHEME_GREY, false);
        }
        for (int p = 0; p < 4; p++)
        {
            // SpawnBeetle puts the beetle a quarter unit under its spawn point: there it stands.
            Vector3 at = new Vector3(SpawnX[p], StandY + 0.25f, 0f);
            bool right = SpawnX[p] < 0f;
            global::Scenes.Put<StationaryPlayerSpawnerScript>("SpawnPoint", s => { s.playerNumber = p + 1; s.faceRight = right; }, typeof(SpriteRenderer)).transform.position = at;
            global::Scenes.Put<FixedSpawnerScript>("FixedSpawn" + (p + 1), s => { s.playerNumber = p; s.faceRight = right; }, typeof(SpriteRenderer)).transform.position = at;
        }
        Barrier("Left Barrier", new Vector2(-24f, 0f), new Vector2(14f, 60f), b => b.leftBarrier = true);
        Barrier("Right Barrier", new Vector2(24f, 0f), new Vector2(14f, 60f), b => b.rightBarrier = true);
        Barrier("Top Barrier", new Vector2(0f, 22f), new Vector2(60f, 14f), b => b.topBarrier = true);
        Barrier("Bottom Barrier", new Vector2(0f, -23f), new Vector2(60f, 14f), b => b.bottomBarrier = true);
        DangerLine(-1);
        DangerLine(1);
        global::Scenes.Put<LevelSetupScript>("Level", l => l.multiplayerLevel = multiplayer, typeof(ColliderMapScript), typeof(PartyJoinScript));
    }

    // A ground tile at at: a branch of the given type (Tile.TTYPE_*) and theme, indestructible unless breakable; set
    // gives it the rest of its inspector values before it wakes.
    public static TerrainScript Branch(Vector2 at, int type, int theme, bool breakable, Action<TerrainScript> set = null)
    {
        TerrainScript tile = global::Scenes.Put<TerrainScript>("Branch", t =>
        {
            t.branchType = type;
            t.curTheme = theme;
            t.indestructable = !breakable;
            if (set != null)
                set(t);
        }, typeof(TRanim), typeof(SpriteRenderer));
        tile.transform.position = new Vector3(at.x, at.y, 0f);
        return tile;
    }

    // A death barrier: a solid box of the given size on the arena-bounds layer, reaching well past the edge, so
    // that a beetle thrown at speed still overlaps it for a step before it leaves the tile map.
    static void Barrier(string name, Vector2 center, Vector2 size, Action<InstantDeathBarrierScript> side)
    {
        Bound(name, center, size, side);
    }

    // A danger line on the given side (-1 left, 1 right), between the ground's end and that side's death barrier: a
    // thin trigger on the arena-bounds layer that turns an enemy within a unit of it back to the middle (AISenseScript)
    // before it flies into the barrier, and ends a comet or a hook that crosses it.
    static void DangerLine(int side)
    {
        Bound<DangerlineScript>("Dangerline", new Vector2(side * 15f, 0f), new Vector2(0.5f, 60f), d =>
        {
            d.dangerLeft = side < 0;
            d.dangerRight = side > 0;
        }).GetComponent<BoxCollider2D>().isTrigger = true;
    }

    // A box of the given size at center on the arena-bounds layer, carrying script T with the inspector values set
    // gives it.
    static T Bound<T>(string name, Vector2 center, Vector2 size, Action<T> set) where T : MonoBehaviour
    {
        T bound = global::Scenes.Put<T>(name, set, typeof(BoxCollider2D));
        bound.GetComponent<BoxCollider2D>().size = size;
        bound.transform.position = new Vector3(center.x, center.y, 0f);
        bound.gameObject.layer = SkullptorScript.LAYER_ARENABOUNDS;
        return bound;
    }

    // ---- the beetle prefab ----

    static GameObject beetle;

    // SkullptorScript.blankPlayer: inactive, so that SpawnBeetle sets the player number and character before the
    // scripts wake (SetActive(true)).
    public static GameObject Beetle()
    {
        if (beetle != null)
            return beetle;
        GameObject b = Part("Beetle", null, false, SkullptorScript.LAYER_BUG, typeof(SpriteRenderer), typeof(Rigidbody2D),
            typeof(SteadyBeetCon), typeof(BSanim), typeof(PlayerInputScript), typeof(MapLocatonUpdaterScript));
        // Gravity as the builders give their walking enemies.
        b.GetComponent<Rigidbody2D>().gravityScale = 5f;
        // The body's collider is a child's: the reflexes the enemy builders add to the root (BarrierReflex) mark
        // colliders that the horn's strikes pass over, and the body must still be struck. It carries the parts that
        // land the beetle, ram with it and kill it on a hard impact.
        Part("Body", b, true, SkullptorScript.LAYER_BUG, typeof(BoxCollider2D), typeof(BugFeetCollider), typeof(ContactLanderScript),
            typeof(BugspeedCollider), typeof(ImpactDeathChecker)).GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.6f);
        // The burning aura (it registers itself with the beetle, which shows it while burning), the firefly's light
        // and the sweat of cooling wings.
        Props.Trigger(Part("Fire Aura", b, true, SkullptorScript.LAYER_BUG, typeof(FireAuraScript)), 0.8f);
        Part("Firefly Light", b, true, SkullptorScript.LAYER_BUG, typeof(FFlyLightManagerScript), typeof(SpriteRenderer));
        MapLocatonUpdaterScript locator = b.GetComponent<MapLocatonUpdaterScript>();
        locator.amBeetle = true;
        locator.amPlayer = true;

        SteadyBeetCon con = b.GetComponent<SteadyBeetCon>();
        Part("Sweat", b, true, SkullptorScript.LAYER_BUG, typeof(SweatScript), typeof(SpriteRenderer)).GetComponent<SweatScript>().myBeet = con;
        con.myAura = Part("Aura", b, true, SkullptorScript.LAYER_BUG, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        con.slamForm = Form("Slam Form", b, typeof(SlamEnergyScript), 0f);
        con.launchForm = Form("Launch Form", b, typeof(LaunchEnergyScript), 0f);
        con.cometForm = Form("Comet Form", b, typeof(CometEnergyScript), -1f);
        con.hookForm = Form("Hook Form", b, typeof(HookEnergyScript), 1f);
        con.frontFlipper = Props.Trigger(Part("Front Flipper", b, false, SkullptorScript.LAYER_BUG, typeof(FlippaScrip)), 1.2f);
        con.frontFlipper.GetComponent<FlippaScrip>().isBackflip = false;
        con.backFlipper = Props.Trigger(Part("Back Flipper", b, false, SkullptorScript.LAYER_BUG, typeof(FlippaScrip)), 1.2f);
        con.haRush = Props.Trigger(Part("Hado Rush Field", b, true, SkullptorScript.LAYER_BUGSPLOSION, typeof(HadoRushFieldScript), typeof(SpriteRenderer)), 1.2f);
        con.sfxHornTwang = new AudioClip { name = "sfxHornTwang" };
        con.sfxFootstep = new AudioClip { name = "sfxFootstep" };
        con.sfxWingHum = new AudioClip { name = "sfxWingHum" };

        // The strike effects: flashes and blasts last half a second.
        GameObject flash = Part("Hit Flash", null, true, 0, typeof(HitFlashScript), typeof(Animator), typeof(SpriteRenderer));
        flash.GetComponent<HitFlashScript>().lifeSpan = 0.5f;
        con.hitFlash = flash;
        con.bigBlast = Blast("Big Blast");
        con.smallBlast = Blast("Small Blast");
        GameObject clash = Part("Clash Flash", null, true, 0, typeof(CounterEnergyScript), typeof(Animator), typeof(SpriteRenderer));
        clash.GetComponent<CounterEnergyScript>().myLifespan = 0.5f;
        con.clashFlash = clash;
        // The fireball: small enough that, thrown straight ahead by a standing beetle, it leaves clear of the ground;
        // its halo, no bigger (the ball hears its halo's touches too), pushes corpses and clears the atmosphere's bits.
        GameObject hado = Props.Trigger(Part("Hado Ball", null, true, SkullptorScript.LAYER_BUGSPLOSION, typeof(HadoScript), typeof(Rigidbody2D),
            typeof(Animator), typeof(SpriteRenderer)), 0.25f);
        hado.GetComponent<Rigidbody2D>().gravityScale = 0f;
        Props.Trigger(Part("Hado Halo", hado, true, SkullptorScript.LAYER_BUGSPLOSION, typeof(HadoHaloScript)), 0.25f);
        HadoScript hadoScript = hado.GetComponent<HadoScript>();
        hadoScript.hitflash = flash;
        hadoScript.bigSplosion = Burst("Hado Big Blast");
        hadoScript.smallSplosion = Burst("Hado Small Blast");
        con.hadoBall = hado;
        beetle = b;
        return b;
    }

    // One of the horn's energy forms: an inactive child hitbox on the energy layer, reaching 1.5 ahead of the body's
    // middle (the beetle's facing mirrors it), and as far below it (dive -1: the comet's) or above it (1: the hook's)
    // as the strike's diagonal leads.
    static GameObject Form(string name, GameObject owner, Type script, float dive)
    {
        GameObject form = Part(name, owner, false, SkullptorScript.LAYER_BUGSPLOSION, script, typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D));
        form.transform.position = new Vector3(0.75f, 0.75f * dive, 0f);
        BoxCollider2D box = form.GetComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1.5f, 1.5f);
        return form;
    }

    static GameObject Blast(string name)
    {
        GameObject blast = Props.Trigger(Part(name, null, true, SkullptorScript.LAYER_BUGSPLOSION, typeof(ExplosionScript), typeof(Animator), typeof(SpriteRenderer)), 1.5f);
        blast.GetComponent<ExplosionScript>().myLifespan = 0.5f;
        return blast;
    }

    // A detonating hado ball's blast: an explosion of the level's kind (EnviroExplosionScript), which credits its hits
    // to the ball's last hitter; the levels' bursting props have the same kind.
    public static GameObject Burst(string name)
    {
        return Props.Trigger(Part(name, null, true, SkullptorScript.LAYER_BUGSPLOSION, typeof(EnviroExplosionScript), typeof(SpriteRenderer)), 1.5f);
    }

    static GameObject Part(string name, GameObject parent, bool active, int layer, params Type[] components)
    {
        GameObject go = Engine.NewAsset(name, components);
        go.layer = layer;
        if (parent != null)
            go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }
}
