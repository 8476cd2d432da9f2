// Prefabs for the bots and powerups: the bot's sensor and the powerup pickup (SkullptorScript instantiates both), the
// afterimage a beetle leaves by turning in a dash, the force bomb's blast and the frenzy's bomb rain's, and the
// rockets of the mechabeet and of the factory's launcher. The worlds' level props are in Worlds.
using System.Collections.Generic;
using UnityEngine;
using StandIn;

public static class Props
{
    static GameObject sensor, pickup, afterimage, splosion;

    // SkullptorScript.beetBotSensor: a child of the bot's beetle, on the feeler layer, whose trigger meets the arena
    // bounds (BoundAvoid looks 1.5 units out) and falling acid.
    public static GameObject Sensor()
    {
        if (sensor == null)
            sensor = Trigger(Asset("BeetBot Sensor", SkullptorScript.LAYER_FEELER, typeof(BeetBotSensorScript)), 1.5f);
        return sensor;
    }

    // SkullptorScript.powerup: a floating pickup that a beetle takes by touching it. The waft and the colour dance
    // are switched on by the pickup once its spawner has set it up.
    public static GameObject Pickup()
    {
        if (pickup != null)
            return pickup;
        GameObject p = Trigger(Asset("Powerup", 0, typeof(PowerupScript), typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer),
            typeof(BitsDancerScript), typeof(WaftScript)), 0.5f);
        Rigidbody2D body = p.GetComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        body.drag = 1f;
        p.GetComponent<BitsDancerScript>().bitColors = new Color[3];
        p.GetComponent<BitsDancerScript>().enabled = false;
        p.GetComponent<WaftScript>().enabled = false;
        pickup = p;
        return p;
    }

    // SkullptorScript.afterImage: a beetle's image on the energy layer, going on at the dash's speed without gravity and
    // striking the beetles it passes.
    public static GameObject Afterimage()
    {
        if (afterimage != null)
            return afterimage;
        GameObject a = Trigger(Asset("Afterimage", SkullptorScript.LAYER_BUGSPLOSION, typeof(WhiplashScript), typeof(Rigidbody2D), typeof(SpriteRenderer)), 0.5f);
        a.GetComponent<Rigidbody2D>().gravityScale = 0f;
        afterimage = a;
        return a;
    }

    // TimeBombScript.splosion: the force bomb's blast, a strong explosion that throws everything in it upward.
    public static GameObject Splosion()
    {
        if (splosion != null)
            return splosion;
        GameObject b = Trigger(Asset("Force Blast", SkullptorScript.LAYER_BUGSPLOSION, typeof(ExplosionScript), typeof(SpriteRenderer)), 1.5f);
        ExplosionScript blast = b.GetComponent<ExplosionScript>();
        blast.myLifespan = 0.5f;
        blast.forceGrade = 2;
        blast.myOrient = 1;
        blast.blastDrection = Vector2.up;
        splosion = b;
        return b;
    }

    // TimeBombScript.envSplosionSmall and envSplosionBig: the blasts of the bombs that rain on a frenzy level's players
    // once its clock or crystal runs out (the big one in ultra mode), level explosions that throw everything in them
    // away from their middle.
    public static GameObject EnvSplosion(string name, int forceGrade)
    {
        GameObject b = Trigger(Asset(name, SkullptorScript.LAYER_BUGSPLOSION, typeof(EnviroExplosionScript), typeof(SpriteRenderer)), 1.5f);
        b.GetComponent<EnviroExplosionScript>().forceGrade = forceGrade;
        return b;
    }

    // HunterControl's rockets and LauncherScript.rocketObject: a launcher rocket (HadoScript.launcherRocket, which the
    // code sets no velocity on) on the energy layer, carried away along direction by a fixed step each physics step;
    // it bursts, as a blaster's ball does, on what its trigger meets, the beetles and the ground among them, into a
    // level's blast.
    public static GameObject Rocket(Vector2 direction)
    {
        return Once("Rocket " + direction, () =>
        {
            GameObject r = Trigger(Asset("Rocket", SkullptorScript.LAYER_BUGSPLOSION, typeof(HadoScript), typeof(MindlessMoverScript),
                typeof(Rigidbody2D), typeof(SpriteRenderer)), 0.25f);
            r.GetComponent<Rigidbody2D>().gravityScale = 0f;
            HadoScript rocket = r.GetComponent<HadoScript>();
            rocket.launcherRocket = true;
            rocket.blasterGrade = HadoScript.BLASTER_GRADE_NORMAL;
            rocket.bigSplosion = Level.Burst("Rocket Blast");
            MindlessMoverScript mover = r.GetComponent<MindlessMoverScript>();
            mover.xSpeed = direction.x * 0.15f;
            mover.ySpeed = direction.y * 0.15f;
            return r;
        });
    }

    static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

    // A prefab built once: the asset that build makes, kept under name.
    public static GameObject Once(string name, System.Func<GameObject> build)
    {
        GameObject asset;
        if (!made.TryGetValue(name, out asset))
            made[name] = asset = build();
        return asset;
    }

    // A prefab carrying the given components, on layer.
    public static GameObject Asset(string name, int layer, params System.Type[] components)
    {
        GameObject go = Engine.NewAsset(name, components);
        go.layer = layer;
        return go;
    }

    // go with a trigger circle of the given radius.
    public static GameObject Trigger(GameObject go, float radius)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = radius;
        return go;
    }
}
