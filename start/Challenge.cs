// The challenge levels, as far as the project's scripts need them: the ghostlands' eight arena stages
// (SCENE_ARENA_GHOSTLANDS_1..8, reached from the arena stage select) and its frenzy level (SCENE_ENDURANCE_GHOSTLANDS,
// reached from the challenge world select). Each is the plain arena level of Level.Arena with its enemies: a flipster
// on the first seven stages, and on the last the world's boss, the roach (the fighter that clearing the ghostlands
// unlocks). The frenzy level has an enemy spawn point that sends in flipsters, and a reviver spawner.
//
// The builders' enemies are the beetle prefab (Level.Beetle) with their own control added by the builder.
using System;
using UnityEngine;
using StandIn;
using Object = UnityEngine.Object;

public static class Challenge
{
    static readonly int[] GhostlandsStages =
    {
        SkullptorScript.SCENE_ARENA_GHOSTLANDS_1, SkullptorScript.SCENE_ARENA_GHOSTLANDS_2, SkullptorScript.SCENE_ARENA_GHOSTLANDS_3,
        SkullptorScript.SCENE_ARENA_GHOSTLANDS_4, SkullptorScript.SCENE_ARENA_GHOSTLANDS_5, SkullptorScript.SCENE_ARENA_GHOSTLANDS_6,
        SkullptorScript.SCENE_ARENA_GHOSTLANDS_7, SkullptorScript.SCENE_ARENA_GHOSTLANDS_8,
    };

    // Where the enemies come in: near the right end of the ground, where a beetle stands, facing the players' side.
    // The frenzy spawn point stands there too, in the row above the ground's (it checks the tile under it for ground).
    public static readonly Vector3 EnemyAt = new Vector3(10f, Level.StandY, 0f);
    public static readonly Vector3 SpawnPointAt = EnemyAt;

    // Places scene if it is one of the challenge levels above; false otherwise.
    public static bool Place(int scene)
    {
        int stage = Array.IndexOf(GhostlandsStages, scene);
        if (stage >= 0)
        {
            Arena();
            LevelSetupScript level = GameObject.Find("Level").GetComponent<LevelSetupScript>();
            if (stage < GhostlandsStages.Length - 1)
            {
                level.nextLevel = GhostlandsStages[stage + 1];
                Object.Instantiate(Builder<FlipsterBuilder>(FlipsterFeeler()), EnemyAt, Quaternion.identity);
            }
            else
            {
                // After the last stage an ultra run goes back to the world select.
                level.lastLevel = true;
                level.nextLevel = SkullptorScript.SCENE_CONFIG_CHALLENGE_3;
                Object.Instantiate(Builder<RoachBuilder>(FlipsterFeeler()), EnemyAt, Quaternion.identity);
            }
            return true;
        }
        if (scene == SkullptorScript.SCENE_ENDURANCE_GHOSTLANDS)
        {
            Arena();
            GameObject point = Engine.NewAsset("Enemy Spawn Point", typeof(EnduranceSpawnpointScript), typeof(MapLocatonUpdaterScript), typeof(SpriteRenderer));
            EnduranceSpawnpointScript spawner = point.GetComponent<EnduranceSpawnpointScript>();
            spawner.bangers = spawner.flappers = spawner.boomers = spawner.roamers = spawner.dragons = spawner.blasters = spawner.hunters = false;
            spawner.flipsterBuilder = Builder<FlipsterBuilder>(FlipsterFeeler());
            Object.Instantiate(point, SpawnPointAt, Quaternion.identity);
            Object.Instantiate(Engine.NewAsset("Reviver Spawner", typeof(EnduranceReviverSpawnerScript), typeof(SpriteRenderer)),
                new Vector3(0f, Level.StandY, 0f), Quaternion.identity);
            return true;
        }
        return false;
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

    static GameObject flipsterFeeler;

    // The senses of the flipster and of the roach (a flipster in roach mode): FlipsterFeeler, fed by the trigger of its
    // FlipsterIsoFeeler, strikes a player from the air; the danger zone (FlipsterDangerzoneScript) flips the beetle at
    // a player right beside it.
    static GameObject FlipsterFeeler()
    {
        if (flipsterFeeler != null)
            return flipsterFeeler;
        GameObject feeler = Engine.NewAsset("Flipster Feeler", typeof(FlipsterFeeler));
        feeler.layer = SkullptorScript.LAYER_FEELER;
        GameObject iso = Sense("Flipster Iso Feeler", feeler, SkullptorScript.LAYER_FEELER, 0.25f, typeof(FlipsterIsoFeeler));
        iso.GetComponent<FlipsterIsoFeeler>().mainFeel = feeler.GetComponent<FlipsterFeeler>();
        Sense("Flipster Danger Zone", feeler, SkullptorScript.LAYER_FEELER, 0.8f, typeof(FlipsterDangerzoneScript));
        flipsterFeeler = feeler;
        return feeler;
    }

    // A sensing object: the script on a trigger circle of the given radius, a child of parent if there is one. The
    // feelers' layer is one that the beetles' own probes pass over (FlippaScrip skips it, the AI's path checks leave
    // it out); the iso feeler stays clear of the ground the beetle stands on, or it would take it for a wall.
    static GameObject Sense(string name, GameObject parent, int layer, float radius, Type script)
    {
        GameObject go = Engine.NewAsset(name, script);
        go.layer = layer;
        if (parent != null)
            go.transform.parent = parent.transform;
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = radius;
        return go;
    }
}
