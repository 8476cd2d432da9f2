// The challenge levels, as far as the project's scripts need them: every world's eight arena stages
// (SCENE_ARENA_<world>_1..8, reached from the arena stage select) and its frenzy level (SCENE_ENDURANCE_<world>,
// reached from the challenge world select). Each is the plain arena level of Level.Arena with its enemies: the eight
// regular kinds dealt in turn over the first seven stages (the first stage gets the first and the last kind), and on
// the last stage the world's boss; the flying ones come in over the ground. The frenzy level has two enemy spawn
// points, one on the ground for the walkers and one in the air for the flyers, a reviver spawner, and the frenzy
// crystal with the spots where the next ones come.
//
// The builders' enemies are the beetle prefab (Level.Beetle) with their own control added by the builder.
using System;
using System.Collections.Generic;
using UnityEngine;
using StandIn;
using Object = UnityEngine.Object;

public static class Challenge
{
    // The worlds by number (SkullptorScript.WORLD_JUNGLE to WORLD_SLATE), as their scenes' constants name them.
    static readonly string[] Worlds = { null, "JUNGLE", "DEEPWOOD", "URBAN", "GHOSTLANDS", "DESERT", "FACTORY", "MAW", "SKY", "SLATE" };

    // Where the walkers come in: near the right end of the ground, where a beetle stands, facing the players' side (a
    // second enemy of a stage behind the first, at the ground's end). The frenzy's ground spawn point stands there too,
    // in the row above the ground's (it checks the tile under it for ground), so that its walkers walk in to the players.
    public static readonly Vector3 EnemyAt = new Vector3(10f, Level.StandY, 0f);
    public static readonly Vector3 SpawnPointAt = EnemyAt;
    // The flappers and dragons hold the height they come in at, sinking up to a unit under it before they climb, and
    // strike from the air only with their feet off the ground: the flyers come in three units over the walkers, clear
    // of the ground at the low end of that range and well under the arena's top. (The hunters' and roamers' controls
    // open the wings only once their feet have left the ground after they start; they land first.) The frenzy's air
    // spawn point stands there too: with no ground under it, it sends in only the flyers (EnduranceSpawnpointScript
    // drops the walkers' codes).
    public static readonly Vector3 AirAt = EnemyAt + new Vector3(0f, 3f, 0f);
    // The builders whose enemies fly: the flapper's, roamer's, dragon's and hunter's, and the bosses' built on those
    // controls (the gem on the flapper's, the scarab and the skeleton on the roamer's, the firefly on the dragon's, the
    // mechabeet and the sensei on the hunter's).
    static readonly Type[] Flyers = { typeof(FlapperBuilder), typeof(RoamerBuilder), typeof(DragonBuilder), typeof(HunterBuilder),
        typeof(GemBuilder), typeof(ScarabBuilder), typeof(SkeletonBuilder), typeof(FireflyBuilder), typeof(MechabeetBuilder),
        typeof(ArenaSenseiBuilder) };
    // The frenzy crystal and the spots of the next ones: over the middle of the ground, above the walkers' feelers.
    public static readonly Vector3 CrystalAt = new Vector3(0f, Level.StandY + 1.5f, 0f);
    static readonly float[] CrystalSpotsX = { -4f, 4f };

    // A build index by its SkullptorScript constant's name.
    static int Scene(string name)
    {
        return (int)typeof(SkullptorScript).GetField(name).GetValue(null);
    }

    // Places scene if it is one of the challenge levels above; false otherwise.
    public static bool Place(int scene)
    {
        for (int world = SkullptorScript.WORLD_JUNGLE; world <= SkullptorScript.WORLD_SLATE; world++)
        {
            if (scene == Scene("SCENE_ENDURANCE_" + Worlds[world]))
            {
                Frenzy();
                return true;
            }
            for (int stage = 1; stage <= 8; stage++)
            {
                if (scene != Scene("SCENE_ARENA_" + Worlds[world] + "_" + stage))
                    continue;
                Arena();
                LevelSetupScript level = GameObject.Find("Level").GetComponent<LevelSetupScript>();
                if (stage < 8)
                {
                    level.nextLevel = Scene("SCENE_ARENA_" + Worlds[world] + "_" + (stage + 1));
                    for (int kind = stage - 1, i = 0; kind < Kinds; kind += 7, i++)
                        Object.Instantiate(Kind(kind), In(Kind(kind)) + new Vector3(2f * i, 0f, 0f), Quaternion.identity);
                }
                else
                {
                    // After the last stage an ultra run goes back to the world select.
                    level.lastLevel = true;
                    level.nextLevel = SkullptorScript.SCENE_CONFIG_CHALLENGE_3;
                    GameObject boss = Boss(world);
                    ArenaSenseiBuilder sensei = boss.GetComponent<ArenaSenseiBuilder>();
                    if (sensei != null)
                    {
                        // The sensei's health bar, an object of the scene that the builder switches on.
                        sensei.senseiHealthBar = new GameObject("Sensei Health Bar");
                        sensei.senseiHealthBar.SetActive(false);
                    }
                    Object.Instantiate(boss, In(boss), Quaternion.identity);
                }
                return true;
            }
        }
        return false;
    }

    // Where the enemy of a builder comes in: in the air if it flies, else on the ground.
    static Vector3 In(GameObject builder)
    {
        return Array.IndexOf(Flyers, builder.GetComponent<BeetleBuilder>().GetType()) >= 0 ? AirAt : EnemyAt;
    }

    // The frenzy level: the two spawn points (the ground one with the flyers off), the reviver spawner, the first
    // crystal (only a cleared crystal calls in the next, so the first stands in the level from the start) and the spots
    // for the next ones (LevelSetupScript.CallCrystal picks among them).
    static void Frenzy()
    {
        Arena();
        GameObject point = Engine.NewAsset("Enemy Spawn Point", typeof(EnduranceSpawnpointScript), typeof(MapLocatonUpdaterScript), typeof(SpriteRenderer));
        EnduranceSpawnpointScript spawner = point.GetComponent<EnduranceSpawnpointScript>();
        spawner.bangerBuilder = Kind(0);
        spawner.flapperBuilder = Kind(1);
        spawner.boomerBuilder = Kind(2);
        spawner.roamerBuilder = Kind(3);
        spawner.flipsterBuilder = Kind(4);
        spawner.dragonBuilder = Kind(5);
        spawner.blasterBuilder = Kind(6);
        spawner.hunterBuilder = Kind(7);
        Object.Instantiate(point, AirAt, Quaternion.identity);
        spawner.flappers = spawner.roamers = spawner.dragons = spawner.hunters = false;
        Object.Instantiate(point, SpawnPointAt, Quaternion.identity);
        Object.Instantiate(Engine.NewAsset("Reviver Spawner", typeof(EnduranceReviverSpawnerScript), typeof(SpriteRenderer)),
            new Vector3(0f, Level.StandY, 0f), Quaternion.identity);
        GameObject.Find("Level").GetComponent<LevelSetupScript>().enduranceCrystal = Crystal();
        Object.Instantiate(Crystal(), CrystalAt, Quaternion.identity);
        foreach (float x in CrystalSpotsX)
            Object.Instantiate(Engine.NewAsset("Crystal Spot", typeof(EnduranceCrystalSpawnScript)), new Vector3(x, CrystalAt.y, 0f), Quaternion.identity);
    }

    // The plain arena level, its ground branches marked as ground the enemies walk on (TerrainScript.walkAI: the
    // tile map's walkable, which AISenseScript turns back at the end of).
    static void Arena()
    {
        Level.Arena(false);
        foreach (GameObject go in Engine.AllObjects)
        {
            TerrainScript ground = go.GetComponent<TerrainScript>();
            if (ground != null)
                ground.walkAI = true;
        }
    }

    // ---- the enemy prefabs ----

    // The regular kinds, in the order of EnduranceSpawnpointScript's codes 13 to 20: banger, flapper, boomer, roamer,
    // flipster, dragon, blaster, hunter.
    const int Kinds = 8;
    static readonly GameObject[] kinds = new GameObject[Kinds];

    static GameObject Kind(int kind)
    {
        if (kinds[kind] != null)
            return kinds[kind];
        switch (kind)
        {
            case 0: return kinds[kind] = Builder<BangerBuilder>(Feeler(typeof(BangerFeeler), true, null));
            case 1: return kinds[kind] = Builder<FlapperBuilder>(Feeler(typeof(FlapperFeeler), true, null));
            case 2: return kinds[kind] = Builder<BoomerBuilder>(Feeler(typeof(BoomerFeeler), true, typeof(BoomerDangerZoneScript)));
            case 3: return kinds[kind] = Builder<RoamerBuilder>(Feeler(typeof(RoamerFeeler), false, typeof(RoamerDangerZoneScript)));
            case 4: return kinds[kind] = Builder<FlipsterBuilder>(FlipsterFeeler());
            case 5: return kinds[kind] = Builder<DragonBuilder>(Feeler(typeof(DragonFeeler), true, typeof(DragonDangerZoneScript)));
            case 6: return kinds[kind] = Builder<BlasterBuilder>(Feeler(typeof(BlasterFeeler), true, typeof(BlasterDangerZoneScript)));
            default: return kinds[kind] = Builder<HunterBuilder>(Feeler(typeof(HunterFeeler), false, typeof(HunterDangerZoneScript)));
        }
    }

    static readonly Dictionary<int, GameObject> bosses = new Dictionary<int, GameObject>();

    // The world's boss: the builder whose character is the fighter that clearing the world unlocks (SkullptorScript's
    // award), and on the slate, where no fighter is won, the sensei.
    static GameObject Boss(int world)
    {
        GameObject boss;
        if (bosses.TryGetValue(world, out boss))
            return boss;
        switch (world)
        {
            case SkullptorScript.WORLD_JUNGLE:
                boss = Builder<LadybugBuilder>(Feeler(typeof(BoomerFeeler), true, typeof(BoomerDangerZoneScript)));
                break;
            case SkullptorScript.WORLD_DEEPFOREST:
                boss = Builder<FireflyBuilder>(Feeler(typeof(DragonFeeler), true, typeof(DragonDangerZoneScript)));
                break;
            case SkullptorScript.WORLD_URBAN:
                boss = Builder<PunchbugBuilder>(Feeler(typeof(BoomerFeeler), true, typeof(BoomerDangerZoneScript)));
                break;
            case SkullptorScript.WORLD_GHOSTLANDS:
                boss = Builder<RoachBuilder>(FlipsterFeeler());
                break;
            case SkullptorScript.WORLD_DESERT:
                boss = Builder<ScarabBuilder>(Feeler(typeof(RoamerFeeler), false, typeof(RoamerDangerZoneScript)));
                break;
            case SkullptorScript.WORLD_SKY:
                boss = Builder<GemBuilder>(Feeler(typeof(FlapperFeeler), true, null));
                break;
            case SkullptorScript.WORLD_MAW:
                // The skeleton raises minions through a minion builder of its own.
                boss = Builder<SkeletonBuilder>(Feeler(typeof(RoamerFeeler), false, typeof(RoamerDangerZoneScript)));
                boss.GetComponent<SkeletonBuilder>().minionSpawner =
                    Builder<SkeletonMinionBuilder>(Feeler(typeof(HunterFeeler), false, typeof(HunterDangerZoneScript)));
                break;
            case SkullptorScript.WORLD_FACTORY:
                // The mechabeet's rockets, one flying each way.
                boss = Builder<MechabeetBuilder>(Feeler(typeof(HunterFeeler), false, typeof(HunterDangerZoneScript)));
                MechabeetBuilder mecha = boss.GetComponent<MechabeetBuilder>();
                mecha.leftRocket = Props.Rocket(Vector2.left);
                mecha.rightRocket = Props.Rocket(Vector2.right);
                mecha.upRocket = Props.Rocket(Vector2.up);
                mecha.downRocket = Props.Rocket(Vector2.down);
                break;
            default:
                // The sensei summons the regular kinds in turn.
                boss = Builder<ArenaSenseiBuilder>(Feeler(typeof(HunterFeeler), false, typeof(HunterDangerZoneScript)));
                ArenaSenseiBuilder sensei = boss.GetComponent<ArenaSenseiBuilder>();
                for (int kind = 0; kind < Kinds; kind++)
                    sensei.summonlist[kind] = Kind(kind);
                break;
        }
        bosses[world] = boss;
        return boss;
    }

    // A builder of type T (a spawn point the scene or a spawner instantiates) making the beetle prefab into its enemy,
    // with the given feeler.
    static GameObject Builder<T>(GameObject feeler) where T : BeetleBuilder
    {
        GameObject b = Engine.NewAsset(typeof(T).Name, typeof(T), typeof(SpriteRenderer));
        T builder = b.GetComponent<T>();
        builder.beetleObject = Level.Beetle();
        builder.feelerObject = feeler;
        return b;
    }

    static readonly Dictionary<Type, GameObject> feelers = new Dictionary<Type, GameObject>();

    // A feeler prefab (the builder parents it to the beetle, whose facing mirrors it): the sense script, on its own
    // trigger if it has one (touch: a box ahead of the beetle's middle, so that it meets a fighter within the horn's
    // reach, and low enough to stay clear of the ground, which it would take for a wall), with its danger zone as a
    // child if it has one. The danger zone (a circle as wide as the flipster's; the boomer's a box, whose width and
    // height it reads) reacts to fighters only, so it may reach the ground.
    static GameObject Feeler(Type sense, bool touch, Type zone)
    {
        GameObject feeler;
        if (feelers.TryGetValue(sense, out feeler))
            return feeler;
        feeler = Engine.NewAsset(sense.Name, sense);
        feeler.layer = SkullptorScript.LAYER_FEELER;
        if (touch)
        {
            PolygonCollider2D ahead = feeler.AddComponent<PolygonCollider2D>();
            ahead.isTrigger = true;
            ahead.pathCount = 1;
            ahead.SetPath(0, new[] { new Vector2(0f, -0.25f), new Vector2(1f, -0.25f), new Vector2(1f, 0.25f), new Vector2(0f, 0.25f) });
        }
        if (zone == typeof(BoomerDangerZoneScript))
        {
            BoxCollider2D box = Sense(zone.Name, feeler, 0f, zone).AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(1.6f, 1f);
        }
        else if (zone != null)
            Sense(zone.Name, feeler, 0.8f, zone);
        feelers[sense] = feeler;
        return feeler;
    }

    // The senses of the flipster and of the roach (a flipster in roach mode): FlipsterFeeler, fed by the trigger of its
    // FlipsterIsoFeeler, strikes a player from the air; the danger zone (FlipsterDangerzoneScript) flips the beetle at
    // a player right beside it.
    static GameObject FlipsterFeeler()
    {
        GameObject feeler;
        if (feelers.TryGetValue(typeof(FlipsterFeeler), out feeler))
            return feeler;
        feeler = Engine.NewAsset("Flipster Feeler", typeof(FlipsterFeeler));
        feeler.layer = SkullptorScript.LAYER_FEELER;
        GameObject iso = Sense("Flipster Iso Feeler", feeler, 0.25f, typeof(FlipsterIsoFeeler));
        iso.GetComponent<FlipsterIsoFeeler>().mainFeel = feeler.GetComponent<FlipsterFeeler>();
        Sense("Flipster Danger Zone", feeler, 0.8f, typeof(FlipsterDangerzoneScript));
        feelers[typeof(FlipsterFeeler)] = feeler;
        return feeler;
    }

    // A sensing object: the script on a trigger circle of the given radius (none for 0), a child of parent if there
    // is one. The feelers' layer is one that the beetles' own probes pass over (FlippaScrip skips it, the AI's path
    // checks leave it out); the iso feeler stays clear of the ground the beetle stands on, or it would take it for a
    // wall.
    static GameObject Sense(string name, GameObject parent, float radius, Type script)
    {
        GameObject go = Engine.NewAsset(name, script);
        go.layer = SkullptorScript.LAYER_FEELER;
        if (parent != null)
            go.transform.parent = parent.transform;
        if (radius > 0f)
        {
            CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
            circle.isTrigger = true;
            circle.radius = radius;
        }
        return go;
    }

    static GameObject crystal;

    // LevelSetupScript.enduranceCrystal: a crystal that the players' strikes hit (a trigger), counting down on its
    // animator.
    static GameObject Crystal()
    {
        if (crystal != null)
            return crystal;
        crystal = Engine.NewAsset("Endurance Crystal", typeof(EnduranceCrystalScript), typeof(Animator), typeof(SpriteRenderer));
        CircleCollider2D circle = crystal.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = 0.5f;
        return crystal;
    }
}
