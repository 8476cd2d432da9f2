// The worlds' versus levels, as far as their scripts need them, one method a world: the ground's theme (TerrainScript's
// TTHEME_*, as TRanim maps them to the worlds' sprites; grey where no world is named), the world's hazards and props,
// each placed once (in the level whose name in SkullptorScript.levelNames points at it, else in one of the world's
// levels), and the ambience of all its levels. Props stand on the plain arena's ground row (Level) at its right end,
// away from the spawn points (x -6 to 6), unless the tile map asks for more.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using StandIn;
using Object = UnityEngine.Object;

public static class Worlds
{
    // The world of each versus level: AddMPLevels lists the SCENE_MP_<NAME>_nn constants as the levels of
    // WORLD_<NAME>, and MPSetNextLevel draws a world's next level from its list.
    static readonly Dictionary<int, int> WorldOf = Levels();

    static Dictionary<int, int> Levels()
    {
        var worlds = new Dictionary<int, int>();
        FieldInfo[] constants = typeof(SkullptorScript).GetFields(BindingFlags.Public | BindingFlags.Static);
        foreach (FieldInfo world in constants)
            if (world.IsLiteral && world.Name.StartsWith("WORLD_"))
                foreach (FieldInfo level in constants)
                    if (level.IsLiteral && level.Name.StartsWith("SCENE_MP_" + world.Name.Substring(6) + "_"))
                        worlds[(int)level.GetValue(null)] = (int)world.GetValue(null);
        return worlds;
    }

    // The versus level that SkullptorScript.levelNames gives this name.
    public static int Named(string name)
    {
        return SkullptorScript.theSkullptor.levelNames.IndexOf(name);
    }

    // Where a prop stands: on the ground row at x = 10, its middle high over the ground.
    static Vector3 On(float high, float x = 10f)
    {
        return new Vector3(x, Level.GroundY + 0.25f + high, 0f);
    }

    public static void Place(int scene)
    {
        switch (WorldOf[scene])
        {
            case SkullptorScript.WORLD_JUNGLE: Jungle(scene); break;
            case SkullptorScript.WORLD_DEEPFOREST: DeepForest(scene); break;
            case SkullptorScript.WORLD_URBAN: Urban(scene); break;
            case SkullptorScript.WORLD_GHOSTLANDS: Ghostlands(scene); break;
            case SkullptorScript.WORLD_DESERT: Desert(scene); break;
            case SkullptorScript.WORLD_FACTORY: Factory(scene); break;
            case SkullptorScript.WORLD_MAW: Maw(scene); break;
            case SkullptorScript.WORLD_SKY: Sky(scene); break;
            case SkullptorScript.WORLD_SLATE: Slate(); break;
        }
    }

    // ---- the ground ----

    static readonly Dictionary<int, int> Themes = new Dictionary<int, int>
    {
        [SkullptorScript.WORLD_JUNGLE] = TerrainScript.TTHEME_PAINWOOD,
        [SkullptorScript.WORLD_DEEPFOREST] = TerrainScript.TTHEME_DEEPWOOD,
        [SkullptorScript.WORLD_URBAN] = TerrainScript.TTHEME_GIRDER,
        [SkullptorScript.WORLD_GHOSTLANDS] = TerrainScript.TTHEME_GHOSTWOOD,
        [SkullptorScript.WORLD_DESERT] = TerrainScript.TTHEME_RUNESTONE,
        [SkullptorScript.WORLD_MAW] = TerrainScript.TTHEME_BONE,
        [SkullptorScript.WORLD_FACTORY] = TerrainScript.TTHEME_MACHINE,
    };

    // The ground row's tile at x in the world's theme; the deep forest's breaks under strikes. A factory machine or
    // the urban acid pool takes the place of its tiles, and the factory's wire runs in chemical wire tiles.
    public static void Ground(int scene, int x)
    {
        int world = WorldOf[scene], theme;
        bool tempest = scene == Named("Tempest");
        if ((tempest && (x == HealerX || x == GeneratorX || x == LaserX)) || (scene == Named("Refinery") && (x == PoolX || x == PoolX + 1)))
            return;
        if (!Themes.TryGetValue(world, out theme))
            theme = TerrainScript.TTHEME_GREY;
        if (tempest && x > HealerX && x < LaserX)
            theme = TerrainScript.TTHEME_CHEMWIRE;
        Level.Branch(new Vector2(x, Level.GroundY), Tile.TTYPE_HORZ, theme, world == SkullptorScript.WORLD_DEEPFOREST, Dress);
    }

    // What a tile of its theme carries when it wakes: fluff on the woods and girders, a desert runestone's own script,
    // radius and damage overlay, a machine's widget; a chemical wire tile carries wire along its branch.
    static void Dress(TerrainScript tile)
    {
        tile.topFlufObject = Fluf("Top Fluf", new Vector3(0f, -0.5f, 0f));
        tile.frontFlufObject = Fluf("Front Fluf", Vector3.zero);
        if (tile.curTheme == TerrainScript.TTHEME_RUNESTONE)
        {
            tile.gameObject.AddComponent<RunestoneScript>();
            tile.runsestoneRadius = RuneRadius();
            tile.runeDamage = RuneDamage();
        }
        else if (tile.curTheme == TerrainScript.TTHEME_MACHINE)
            Props.Asset("Widget", 0, typeof(WidgetScript), typeof(Animator)).transform.parent = tile.transform;
        else if (tile.curTheme == TerrainScript.TTHEME_CHEMWIRE)
        {
            tile.horzWire = tile.branchType == Tile.TTYPE_HORZ;
            tile.vertWire = tile.branchType == Tile.TTYPE_VERT;
        }
    }

    // Fluff (FlufScript) that goes when the tile at offset from it is damaged.
    static GameObject Fluf(string name, Vector3 offset)
    {
        return Props.Once(name, () => Scenes.Prefab<FlufScript>(name, f => f.terrainCenterOffset = offset, typeof(Animator)).gameObject);
    }

    // A runestone's radius: a trigger that binds the stone to the first beetle inside it.
    static GameObject RuneRadius()
    {
        return Props.Once("Runestone Radius", () => Props.Trigger(Props.Asset("Runestone Radius", 0, typeof(RunestoneRadiusScript)), 1.5f));
    }

    // A desert tile's damage overlay: woken by the tile once it is its child, it follows the tile's hit points
    // (TRanim's rune damage override) and pulses.
    static GameObject RuneDamage()
    {
        return Props.Once("Rune Damage", () =>
        {
            GameObject overlay = Props.Asset("Rune Damage", 0, typeof(TRanim), typeof(AlphaPulseScript), typeof(SpriteRenderer));
            overlay.GetComponent<TRanim>().ovrideTheme = TRanim.OVRIDE_RUNEDAMAGE;
            overlay.SetActive(false);
            return overlay;
        });
    }

    // ---- the worlds ----

    // The jungle: a thorn on "Barb", a leaf cluster hiding fruit or thorns and a fruit on "Harvest"; falling petals.
    static void Jungle(int scene)
    {
        Scenes.Put<FallingPetalGenScript>("Petal Generator", g => { g.petalClass = Props.Asset("Petal", 0).transform; g.transform.position = new Vector3(0f, 12f, 0f); },
            typeof(SpriteRenderer));
        if (scene == Named("Barb"))
            Object.Instantiate(Thorn(true), new Vector3(ThornX, Level.GroundY, 0f), Quaternion.identity);
        if (scene == Named("Harvest"))
        {
            Scenes.Put<LeafClusterScript>("Leaf Cluster", l =>
            {
                l.transform.position = On(0.5f, -10f);
                l.spawnHiddenObject = true;
                l.fruitChance = 50;
                l.thornChance = 50;
                l.fruit = Fruit();
                l.thornHorz = Thorn(true);
                l.thornVert = Thorn(false);
                l.scatteredSelf = Props.Asset("Leafsplode", 0, typeof(LeafsploadScript), typeof(Animator));
                l.rupee = Props.Trigger(Props.Asset("Rupee", 0, typeof(RupeeScript)), 0.5f);
                TriggerBox(l, 2f, 1.5f);
            }, typeof(Animator));
            Object.Instantiate(Fruit(), FruitAt, Quaternion.identity);
        }
    }

    public const float ThornX = 10f;
    public static readonly Vector3 FruitAt = On(0.5f);

    // A thorn on a branch: a blank root on the branch's middle (the thorn links itself to the tile there) and the thorn,
    // a trigger on the branch's top (or side), with its shrapnel: solid bits, woken once they have the thorn's layer.
    static GameObject Thorn(bool horz)
    {
        return Props.Once(horz ? "Thorns" : "Wall Thorns", () =>
        {
            GameObject shrap = Props.Trigger(Props.Asset("Thorn Shrap", 0, typeof(ThornShrapScript), typeof(Animator), typeof(Rigidbody2D)), 0.2f);
            shrap.GetComponent<CircleCollider2D>().isTrigger = false;
            shrap.SetActive(false);
            ThornScript thorn = Scenes.Prefab<ThornScript>("Thorn", t => { t.horz = horz; t.shrap = shrap.transform; TriggerBox(t, horz ? 1f : 0.5f, horz ? 0.5f : 1f); },
                typeof(Animator));
            thorn.gameObject.layer = SkullptorScript.LAYER_NONSOLID_HAZARD;
            GameObject root = Props.Asset(horz ? "Thorns" : "Wall Thorns", 0);
            thorn.transform.parent = root.transform;
            thorn.transform.position = horz ? new Vector3(0f, 0.4f, 0f) : new Vector3(0.4f, 0f, 0f);
            return root;
        });
    }

    // A fruit: a throwable that falls onto what is below it.
    static GameObject Fruit()
    {
        return Props.Once("Fruit", () => Throwable(Scenes.Prefab<FruitScript>("Fruit", f => f.deathShard = Bits(), typeof(Rigidbody2D), typeof(SpriteRenderer),
            typeof(MapLocatonUpdaterScript))).gameObject);
    }

    // The deep forest: the wisp of "Will o' Wisp" (it circles from x 9 four units either way), a blue mushroom on "Mushwood" and a red one on "Mushroom Wars";
    // fireflies and moonlight.
    static void DeepForest(int scene)
    {
        Scenes.Put<ForestFireflyGenerator>("Firefly Generator");
        if (scene == Named("Will o' Wisp"))
            Scenes.Put<WispScript>("Wisp", w => { w.transform.position = On(0.8f, 9f); Floating(w, 0.5f); }, typeof(Animator), typeof(Rigidbody2D));
        if (scene == Named("Mushwood") || scene == Named("Mushroom Wars"))
        {
            // The cap is 3 wide and its top 1 over the stem's foot on the tile; the collider's lower half is in the ground.
            bool blue = scene == Named("Mushwood");
            Scenes.Put<MushroomScript>("Mushroom", m =>
            {
                m.transform.position = MushroomAt;
                m.transform.localScale = new Vector3(3f, 1f, 1f);
                m.blue = blue;
                m.explosion = Level.Burst("Mushroom Blast");
                m.deathShard = Bits();
                Solid(m, 1f, 2f, SkullptorScript.LAYER_HAZARD);
                Sized(m);
            }, typeof(Animator), typeof(SpriteRenderer), typeof(MapLocatonUpdaterScript));
        }
    }

    public static readonly Vector3 MushroomAt = new Vector3(10f, Level.GroundY, 0f);

    // The urban world ("CRASH" in the debug speed menu): a car on "Rush Hour", with a road on dirt (under the ground
    // row); the acid pool of "Refinery" in the ground row; a shop window on "Showroom"; smog (CrashAtmosphereScript).
    static void Urban(int scene)
    {
        Scenes.Put<CrashAtmosphereScript>("Smog");
        if (scene == Named("Rush Hour"))
        {
            CarScript car = Throwable(Scenes.Prefab<CarScript>("Car", c =>
            {
                c.deathShard = Bits();
                c.lilSplosion = Level.Burst("Car Blast");
                c.bigSplosion = Level.Burst("Truck Blast");
                c.carCorpse = Props.Asset("Car Corpse", 0, typeof(CorpseScriptSimple), typeof(Animator), typeof(Rigidbody2D));
                c.truckCorpse = Props.Asset("Truck Corpse", 0, typeof(CorpseScriptSimple), typeof(Animator), typeof(Rigidbody2D));
            }, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(MapLocatonUpdaterScript)));
            Object.Instantiate(car, On(0.5f), Quaternion.identity);
            // The road needs dirt below it and on both sides, or it crumbles.
            foreach (Vector2 at in new[] { new Vector2(-1f, -7f), new Vector2(1f, -7f), new Vector2(0f, -8f) })
                Scenes.Put<DirtBlockScript>("Dirt", d =>
                {
                    d.transform.position = at;
                    d.chunk = Bits();
                    d.dirtFragments = Props.Asset("Dirt Fragments", 0, typeof(SpriteRenderer));
                    Block(d);
                }, typeof(Animator), typeof(SpriteRenderer));
            Scenes.Put<RoadScript>("Road", r => { r.transform.position = new Vector3(0f, -7f, 0f); Road(r); }, typeof(Animator), typeof(SpriteRenderer));
        }
        if (scene == Named("Refinery"))
        {
            // The holder takes the two tiles under it in the tile map; the acid lies in it.
            AcidPoolHolderScript holder = Scenes.Put<AcidPoolHolderScript>("Acid Pool Holder", h =>
            {
                h.transform.position = new Vector3(PoolX + 0.5f, Level.GroundY, 0f);
                h.acidDrop = Drop();
                h.nub = Props.Asset("Nub", 0, typeof(Animator));
                Solid(h, 2f, 0.5f, SkullptorScript.LAYER_HAZARD);
            }, typeof(MapLocatonUpdaterScript), typeof(Animator));
            AcidPoolScript pool = Scenes.Put<AcidPoolScript>("Acid Pool", p => { p.transform.position = holder.transform.position + new Vector3(0f, 0.5f, 0f); TriggerBox(p, 2f, 0.5f); });
            pool.gameObject.layer = SkullptorScript.LAYER_NONSOLID_HAZARD;
            pool.transform.parent = holder.transform;
        }
        if (scene == Named("Showroom"))
            Scenes.Put<DestructableSurfaceScript>("Shop Window", d => { d.transform.position = On(1f); d.splinter = Bits(); Solid(d, 1f, 2f, SkullptorScript.LAYER_MISC_TERRAIN); });
    }

    public const int PoolX = 8;

    // A road block, its fluff and fragments, and the ledge it turns into when a side goes (a road that stays a ledge).
    static void Road(RoadScript road)
    {
        road.chunk = Bits();
        road.roadFrags = Props.Asset("Road Fragments", 0, typeof(SpriteRenderer));
        if (!road.isLedge)
            road.roadLedgeObject = Props.Once("Road Ledge", () => Scenes.Prefab<RoadScript>("Road Ledge", r => { r.isLedge = true; Road(r); }, typeof(Animator),
                typeof(SpriteRenderer)).gameObject);
        Block(road);
    }

    // The ghostlands: a ghost beetle on "Grave" (it patrols from x 9 four units either way), a gnarled thorn on "Bramble"; lightning (with its ghosts and bats) and
    // rain.
    static void Ghostlands(int scene)
    {
        Scenes.Put<LightningStarterScript>("Lightning Starter");
        Scenes.Put<RainScript>("Rain", r => { r.transform.position = new Vector3(0f, 12f, 0f); Sized(r); }, typeof(SpriteRenderer));
        if (scene == Named("Grave"))
            Scenes.Put<GhostbeetleScript>("Ghost Beetle", g => { g.transform.position = On(0.8f, 9f); Floating(g, 0.5f); },
                typeof(Animator), typeof(SpriteRenderer), typeof(Rigidbody2D));
        if (scene == Named("Bramble"))
        {
            // It points up out of the tile's middle: its big box reaches 1 over the ground, its small one half that.
            Scenes.Put<GnarledThornScript>("Gnarled Thorn", g =>
            {
                g.transform.position = new Vector3(10f, Level.GroundY, 0f);
                g.big = true;
                g.pointDirection = Vector2.up;
                g.deathShard = Bits();
                g.bigBox = Solid(g, 0.5f, 2.5f, SkullptorScript.LAYER_HAZARD);
                g.smallBox = Solid(g, 0.5f, 1.5f, SkullptorScript.LAYER_HAZARD);
            }, typeof(Animator), typeof(MapLocatonUpdaterScript));
        }
    }

    // The desert: sand blocks on "Sandcastle", wind across the arena on "Downwind", a runestone block on "Temple".
    static void Desert(int scene)
    {
        if (scene == Named("Sandcastle"))
            for (int i = 0; i < 2; i++)
            {
                float high = 0.5f + i;
                Scenes.Put<SandScript>("Sand", s => { s.transform.position = On(high); s.sandGrain = Bits().gameObject; Block(s); }, typeof(Animator), typeof(SpriteRenderer));
            }
        if (scene == Named("Downwind"))
            Scenes.Put<WindScript>("Wind", w =>
            {
                w.transform.position = WindAt;
                w.windDirection = Vector2.right;
                w.woMine = Props.Asset("Windicator", 0, typeof(WindicatorScript), typeof(Animator), typeof(SpriteRenderer));
                TriggerBox(w, 25f, 6f);
            });
        if (scene == Named("Temple"))
            Scenes.Put<MovingBlockScript>("Runestone Block", b =>
            {
                b.transform.position = On(0.5f);
                b.runestoneRadius = RuneRadius();
                b.runeDamage = Props.Asset("Block Damage", 0, typeof(Animator), typeof(SpriteRenderer));
                b.splinter = Bits();
                b.splosion = Level.Burst("Block Blast");
                Block(b);
            }, typeof(Animator), typeof(RunestoneScript), typeof(SpriteRenderer));
    }

    // The wind blows right over the whole ground (25 wide, 6 high), from its left end.
    public static readonly Vector3 WindAt = new Vector3(0f, Level.GroundY + 3f, 0f);

    // The factory: in every level an acid faucet over the ground's left end and a powerup spawner at its right end. On
    // "Tempest" a generator in the ground row sends sparks along the chemical wire on both sides into the machines they
    // charge, a healer and a laser projector, and charges the launcher standing on it, which fires its rockets left
    // over the ground, where the beetles stand. A jelly pump over "Hydra", a background cluster on "Orchid" (in this
    // world clusters never scatter).
    static void Factory(int scene)
    {
        Scenes.Put<AcidFaucetScript>("Acid Faucet", f => { f.fallingAcid = Drop(); f.transform.position = FaucetAt; }, typeof(Animator));
        Scenes.Put<PowerupSpawnerScript>("Powerup Spawner", s => { s.spawnAtStart = true; s.transform.position = PowerupAt; }, typeof(SpriteRenderer));
        if (scene == Named("Tempest"))
        {
            Machine<GeneratorScript>("Generator", new Vector2(GeneratorX, Level.GroundY), g =>
            {
                g.genLeft = g.genRight = g.genUp = true;
                g.spark = Spark();
                Scenes.Prefab<MachineNubberScript>("Machine Nubs", null).transform.parent = g.transform;
            }, typeof(FactoryMachineHealthScript));
            Machine<HealerScript>("Healer", new Vector2(HealerX, Level.GroundY), h => h.healingCloud = Props.Asset("Healing Cloud", 0, typeof(HealingCloudScript)));
            Machine<LaserProjectorScript>("Laser Projector", new Vector2(LaserX, Level.GroundY), l =>
            {
                l.lasUp = true;
                l.myLaserObject = TriggerBox(Props.Asset("Laser Light", SkullptorScript.LAYER_NONSOLID_HAZARD, typeof(LaserLightScript)).transform, 1f, 1f);
            }, typeof(Animator), typeof(FactoryMachineHealthScript));
            // The launcher fills the cell over the generator (the one its locator reads) down to the ground.
            Machine<LauncherScript>("Launcher", LauncherAt, l =>
            {
                l.launchLeft = true;
                l.rocketObject = Props.Rocket(Vector2.left);
                l.GetComponent<BoxCollider2D>().size = new Vector2(1f, 1.5f);
            }, typeof(Animator));
        }
        if (scene == Named("Hydra"))
            Scenes.Put<JellyPumpScript>("Jelly Pump", j =>
            {
                j.transform.position = new Vector3(-4f, 3f, 0f);
                j.jellyObject = Jelly();
                Solid(j, 1f, 1f, SkullptorScript.LAYER_MISC_TERRAIN);
            }, typeof(Animator), typeof(FactoryMachineHealthScript));
        if (scene == Named("Orchid"))
            Scenes.Put<BGClusterScript>("Background Cluster", c => { c.transform.position = On(1f); TriggerBox(c, 2f, 2f); });
    }

    // Where the faucet hangs: over the ground's left end, away from the spawn points (x -6 to 6).
    public static readonly Vector3 FaucetAt = new Vector3(-10f, 2f, 0f);
    public static readonly Vector3 PowerupAt = new Vector3(10f, -4.25f, 0f);
    // The wire on "Tempest": the healer, the generator and the laser projector stand in the ground row.
    public const int HealerX = 4, GeneratorX = 9, LaserX = 12;
    public static readonly Vector2 LauncherAt = new Vector2(GeneratorX, Level.GroundY + 1f);

    // A machine of the factory in the tile map's cell at: a block flush with the ground's top, which its locator puts
    // in that cell, where the sparks that reach it charge it.
    static T Machine<T>(string name, Vector2 at, Action<T> set, params Type[] others) where T : MonoBehaviour
    {
        var types = new List<Type>(others) { typeof(MapLocatonUpdaterScript) };
        return Scenes.Put<T>(name, m =>
        {
            m.transform.position = at;
            Solid(m, 1f, 0.5f, SkullptorScript.LAYER_MISC_TERRAIN);
            set(m);
        }, types.ToArray());
    }

    // A spark: it walks the wire from tile to tile, shocking what its trigger touches.
    static GameObject Spark()
    {
        return Props.Once("Spark", () => Props.Trigger(Props.Asset("Spark", SkullptorScript.LAYER_NONSOLID_HAZARD, typeof(SparkScript), typeof(MapLocatonUpdaterScript),
            typeof(Animator)), 0.5f));
    }

    // A hopping jelly that bursts into acid on a beetle.
    static GameObject Jelly()
    {
        return Props.Once("Jelly", () =>
        {
            GameObject jelly = Props.Asset("Jelly", SkullptorScript.LAYER_HAZARD, typeof(JellyAcidScript), typeof(Rigidbody2D), typeof(Animator), typeof(BoxCollider2D));
            jelly.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            jelly.GetComponent<JellyAcidScript>().acidSplash = Splash();
            return jelly;
        });
    }

    // AcidFaucetScript.fallingAcid, AcidPoolHolderScript.acidDrop: a drop on the non-solid hazard layer, moved by its
    // script (a kinematic body, so that it meets the ground too), bursting into a splash.
    static GameObject Drop()
    {
        return Props.Once("Falling Acid", () =>
        {
            GameObject d = Props.Trigger(Props.Asset("Falling Acid", SkullptorScript.LAYER_NONSOLID_HAZARD, typeof(FallingAcidScript), typeof(Rigidbody2D), typeof(SpriteRenderer)), 0.2f);
            d.GetComponent<Rigidbody2D>().isKinematic = true;
            d.GetComponent<FallingAcidScript>().acidSplash = Splash();
            return d;
        });
    }

    static GameObject Splash()
    {
        return Props.Once("Acid Splash", () => Props.Asset("Acid Splash", 0, typeof(AcidSplashScript), typeof(SpriteRenderer)));
    }

    // The maw: a tooth on "Tooth Cake"; the maw's shadow and worms, and meat clouds drifting over.
    static void Maw(int scene)
    {
        Scenes.Put<ShadowStarterScript>("Shadow Starter");
        Clouds(Props.Asset("Meat Cloud", 0, typeof(MeatcloudScript), typeof(Animator), typeof(MindlessMoverScript)));
        if (scene == Named("Tooth Cake"))
            Scenes.Put<ToothScript>("Tooth", t => { t.transform.position = On(0.5f); Throwable(t); }, typeof(Rigidbody2D), typeof(Animator));
    }

    // The sky: balloons on "Parade", cloud blocks on "Partly Cloudy"; clouds drifting over and a constellation (three
    // stars, the east one under a blocker).
    static void Sky(int scene)
    {
        Clouds(Props.Asset("Cloud", 0, typeof(MindlessMoverScript)));
        ConstellationScript north = Star(new Vector2(-8f, 12f), null, null);
        ConstellationScript east = Star(new Vector2(-4f, 8f), null, null);
        Star(new Vector2(-8f, 8f), north, east);
        Scenes.Put<ConstellationBlockerScript>("Constellation Blocker", b =>
        {
            b.transform.position = east.transform.position;
            TriggerBox(b, 1f, 1f).layer = SkullptorScript.LAYER_NONSOLID_HAZARD;
        });
        if (scene == Named("Parade"))
            Scenes.Put<BalloonSpawnerScript>("Balloon Spawner", s => { s.transform.position = On(1.5f); s.balloonObject = Balloon(); }, typeof(SpriteRenderer));
        if (scene == Named("Partly Cloudy"))
            for (int x = 9; x <= 10; x++)
            {
                int cx = x;
                Scenes.Put<CloudTerrainScript>("Cloud Block", c => { c.transform.position = On(2.5f, cx); Block(c); }, typeof(Animator), typeof(SpriteRenderer));
            }
    }

    static ConstellationScript Star(Vector2 at, ConstellationScript north, ConstellationScript east)
    {
        return Scenes.Put<ConstellationScript>("Star", s => { s.transform.position = at; s.northStar = north; s.eastStar = east; }, typeof(Animator));
    }

    // A balloon: a throwable that bounces what touches it.
    static GameObject Balloon()
    {
        return Props.Once("Balloon", () =>
        {
            BalloonScript balloon = Scenes.Prefab<BalloonScript>("Balloon", b => b.deathShard = Bits(), typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer),
                typeof(MapLocatonUpdaterScript));
            balloon.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
            balloon.gameObject.layer = SkullptorScript.LAYER_HAZARD;
            Sized(balloon);
            return balloon.gameObject;
        });
    }

    // Clouds that a spawner off the arena's left sends drifting across it.
    static void Clouds(GameObject cloud)
    {
        Scenes.Put<CloudspawnerScript>("Cloud Spawner", s => { s.transform.position = new Vector3(-20f, 8f, 0f); s.spawnObject = cloud; }, typeof(SpriteRenderer));
    }

    // The slate: the decoration scripts that no world's name or code points at (a random animation, an animation
    // now and then, a pulsing colour, the camera's colour).
    static void Slate()
    {
        Scenes.Put<AnimationRandomerScript>("Random Decoration", typeof(Animator));
        Scenes.Put<AnimatorActivatorScript>("Activated Decoration", typeof(Animator));
        Scenes.Put<ColorPulseScript>("Pulsing Decoration", typeof(SpriteRenderer));
        Scenes.Put<CameraColorerScript>("Camera Colorer");
    }

    // ---- parts ----

    // Coloured bits that a breaking prop throws: they fly and change colour.
    static Transform Bits()
    {
        return Props.Once("Bits", () => Props.Asset("Bits", 0, typeof(SpriteRenderer), typeof(BitsDancerScript), typeof(Rigidbody2D))).transform;
    }

    // A throwable prop on the hazard layer: a solid one-tile box, and a sprite if it has a renderer (its code measures it).
    static T Throwable<T>(T prop) where T : ThrowableScript
    {
        Solid(prop, 1f, 1f, SkullptorScript.LAYER_HAZARD);
        if (prop.GetComponent<SpriteRenderer>() != null)
            Sized(prop);
        return prop;
    }

    // A one-tile block of the level (sand, dirt, road, cloud, runestone block): solid, on the misc terrain layer.
    static void Block(Component block)
    {
        Solid(block, 1f, 1f, SkullptorScript.LAYER_MISC_TERRAIN);
    }

    // Something that floats where its script moves it, a trigger of radius r: a kinematic body.
    static void Floating(Component c, float r)
    {
        c.GetComponent<Rigidbody2D>().isKinematic = true;
        Props.Trigger(c.gameObject, r);
        c.gameObject.layer = SkullptorScript.LAYER_NONSOLID_HAZARD;
    }

    static BoxCollider2D Solid(Component c, float w, float h, int layer)
    {
        BoxCollider2D box = c.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        c.gameObject.layer = layer;
        return box;
    }

    static GameObject TriggerBox(Component c, float w, float h)
    {
        BoxCollider2D box = c.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = true;
        return c.gameObject;
    }

    // A sprite (one tile's size) for a renderer whose code measures it.
    static void Sized(Component c)
    {
        c.GetComponent<SpriteRenderer>().sprite = new Sprite();
    }
}
