// Prefabs and level props for the bots, powerups and hazards: the bot's sensor and the powerup pickup (SkullptorScript
// instantiates both), the afterimage a beetle leaves by turning in a dash, the force bomb's blast, and the props of the factory world's versus levels: an acid faucet, with
// its drop and splash, and a powerup spawner that puts out a pickup as the level starts.
using UnityEngine;
using StandIn;

public static class Props
{
    // Where the faucet hangs: over the ground's left end, away from the spawn points (x -6 to 6).
    public static readonly Vector3 FaucetAt = new Vector3(-10f, 2f, 0f);
    public static readonly Vector3 PowerupAt = new Vector3(10f, -4.25f, 0f);

    static GameObject sensor, pickup, afterimage, drop, splosion;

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

    // The factory world's versus levels get an acid faucet and a powerup spawner at the ends of the ground.
    public static void Place(int scene)
    {
        if (scene != SkullptorScript.SCENE_MP_FACTORY_01 && (scene < SkullptorScript.SCENE_MP_FACTORY_02 || scene > SkullptorScript.SCENE_MP_FACTORY_10))
            return;
        global::Scenes.Put<AcidFaucetScript>("Acid Faucet", f => { f.fallingAcid = Drop(); f.transform.position = FaucetAt; }, typeof(Animator));
        global::Scenes.Put<PowerupSpawnerScript>("Powerup Spawner", s => { s.spawnAtStart = true; s.transform.position = PowerupAt; }, typeof(SpriteRenderer));
    }

    // AcidFaucetScript.fallingAcid: a drop on the non-solid hazard layer, moved by its script (a kinematic body, so
    // that it meets the ground too), bursting into a splash.
    static GameObject Drop()
    {
        if (drop != null)
            return drop;
        GameObject d = Trigger(Asset("Falling Acid", SkullptorScript.LAYER_NONSOLID_HAZARD, typeof(FallingAcidScript), typeof(Rigidbody2D), typeof(SpriteRenderer)), 0.2f);
        d.GetComponent<Rigidbody2D>().isKinematic = true;
        d.GetComponent<FallingAcidScript>().acidSplash = Asset("Acid Splash", 0, typeof(AcidSplashScript), typeof(SpriteRenderer));
        drop = d;
        return d;
    }

    static GameObject Asset(string name, int layer, params System.Type[] components)
    {
        GameObject go = Engine.NewAsset(name, components);
        go.layer = layer;
        return go;
    }

    static GameObject Trigger(GameObject go, float radius)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = radius;
        return go;
    }
}
