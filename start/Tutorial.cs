// The lesson scenes (SkullptorScript.SCENE_TUTORIAL_01 to _16), as far as the project's scripts need them: each is an
// arena level (Level.Arena) marked as a tutorial level, with the lesson's director (TutorialScript, its currentTut the
// lesson's number), the sensei's spawn point and, in the lessons whose objective is targets, each active player's
// targets (TutTargetScript), where the lesson's move reaches them from the player's spawn.
using UnityEngine;

public static class Tutorial
{
    // The lesson scenes in lesson order: TutorialScript.currentTut is the place here plus one.
    static readonly int[] Lessons =
    [
        SkullptorScript.SCENE_TUTORIAL_01, SkullptorScript.SCENE_TUTORIAL_02, SkullptorScript.SCENE_TUTORIAL_03,
        SkullptorScript.SCENE_TUTORIAL_04, SkullptorScript.SCENE_TUTORIAL_05, SkullptorScript.SCENE_TUTORIAL_06,
        SkullptorScript.SCENE_TUTORIAL_07, SkullptorScript.SCENE_TUTORIAL_08, SkullptorScript.SCENE_TUTORIAL_09,
        SkullptorScript.SCENE_TUTORIAL_10, SkullptorScript.SCENE_TUTORIAL_11, SkullptorScript.SCENE_TUTORIAL_12,
        SkullptorScript.SCENE_TUTORIAL_13, SkullptorScript.SCENE_TUTORIAL_14, SkullptorScript.SCENE_TUTORIAL_15,
        SkullptorScript.SCENE_TUTORIAL_16,
    ];

    // Where the sensei and the practice enemies (the rules, counter, deflect and final lessons) come in: on the
    // ground row, away from player 1's spawn at x = -6 (an enemy comes in half a unit under its spawn point).
    static readonly Vector3 SenseiAt = new Vector3(4f, Level.StandY, 0f);
    static readonly Vector3[] EnemiesAt = { new Vector3(0f, Level.StandY + 0.5f, 0f), new Vector3(8f, Level.StandY + 0.5f, 0f) };

    // The lesson text's rows, as its lines are written: five of seventeen letters.
    const int TextRows = 5;
    const int RowLength = 17;

    // Places scene if it is a lesson; false otherwise.
    public static bool Place(int scene)
    {
        int lesson = System.Array.IndexOf(Lessons, scene);
        if (lesson < 0)
            return false;
        Level.Arena(false);
        // The pause menu's "next" loads the following lesson; after the last, the lesson select.
        LevelSetupScript level = null;
        foreach (GameObject go in StandIn.Engine.AllObjects)
            level = level ?? go.GetComponent<LevelSetupScript>();
        level.tutorialLevel = true;
        level.nextLevel = lesson + 1 < Lessons.Length ? Lessons[lesson + 1] : SkullptorScript.SCENE_TUTORIAL_SELECT;
        TutorialScript director = global::Scenes.Put<TutorialScript>("Tutorial", t => t.currentTut = lesson + 1);
        // The lesson's text: five boxes of a row each, the letters past a row's end going on to the next.
        DynamicTextScript box = director.tutTex;
        for (int row = 1; row <= TextRows; row++)
        {
            box.maxLength = RowLength;
            DynamicTextScript next = row < TextRows ? global::Scenes.Put<DynamicTextScript>("Lesson Text " + row, typeof(SpriteRenderer)) : null;
            box.nextText = next;
            if (next != null)
            {
                next.previousText = box;
                next.transform.position = box.transform.position + new Vector3(0f, -0.5f, 0f);
            }
            box = next;
        }
        director.senseiSpawnpoint.position = SenseiAt;
        for (int i = 0; i < director.enemySpawnpoints.Length; i++)
            director.enemySpawnpoints[i].position = EnemiesAt[i];
        foreach (GameObject go in StandIn.Engine.AllObjects)
        {
            FixedSpawnerScript spawn = go.GetComponent<FixedSpawnerScript>();
            if (spawn != null && SkullptorScript.theSkullptor.pActive[spawn.playerNumber])
                Targets(lesson + 1, spawn);
        }
        return true;
    }

    // Each lesson's points, as TutorialScript's Awake sets them (defaultPoints): in a target lesson, its targets for
    // each player.
    static readonly int[] Points = [1, 4, 4, 13, 8, 5, 8, 3, 1, 3, 6, 6, 3, 4, 6, 1];

    // One target of a lesson: where it is from where the player stands at its spawn (x ahead, y up), and the move its
    // check asks for: requiredDirection (x ahead), requireStrong, requireTurbo.
    struct Target
    {
        public Vector2 at, move;
        public bool strong, turbo;
        public Target(float x, float y, float moveX = 0f, float moveY = 0f, bool strong = false, bool turbo = false)
        {
            at = new Vector2(x, y);
            move = new Vector2(moveX, moveY);
            this.strong = strong;
            this.turbo = turbo;
        }
    }

    // Target k of the lesson's count.
    static Target Lay(int lesson, int k)
    {
        float side = k % 2 == 0 ? 1f : -1f;
        switch (lesson)
        {
            case TutorialScript.TUT_MOVEMENT:
                return new Target(3f, 0f);
            case TutorialScript.TUT_DASH:
                // Rushes ahead and back on the ground, a rocket from the spawn, a plunge from the air onto the ground.
                return new[] { new Target(3f, 0f, 1f), new Target(-3f, 0f, -1f), new Target(0f, 3f, 0f, 1f), new Target(5f, 0f, 0f, -1f) }[k];
            case TutorialScript.TUT_THROWSLAM:
                // In a row ahead at the horn's height, one step apart: a slam, a launch, then both charged.
                return new Target(1.2f + 2.3f * k, 1f, 1f, -side, k >= 2);
            case TutorialScript.TUT_TURBO:
                // A row at the height a beetle flies at after taking off, to pass through holding turbo.
                return new Target(2f + 1.2f * k, 0.5f);
            case TutorialScript.TUT_COMETHOOK:
                // Ahead and behind: comets onto the ground, hooks up into the air; the farther ones in turbo.
                float dir = k < 4 ? 1f : -1f;
                bool far = k % 4 >= 2;
                return new Target(dir * (far ? 5f : 3f), side > 0 ? 0f : 3f, dir, -side, false, far);
            case TutorialScript.TUT_FLIP:
                // A row just over the head, one flip apart.
                return new Target(1.5f + 1.5f * k, 1f);
            case TutorialScript.TUT_HADO:
                // A fireball's two paths from the ground: straight ahead, and ahead and up.
                return k < 4 ? new Target(2f + 1.5f * k, 0f) : new Target(2f + 1.5f * (k - 4), 2f + 1.5f * (k - 4));
            case TutorialScript.TUT_DESTRUCTION:
                // Under the ground tile two ahead, which breaks.
                return new Target(2f, Level.GroundY - Level.StandY - 1f);
            case TutorialScript.TUT_BOUNCE:
                // Close together over the head, all in the flipper's reach as a flip from the spawn starts.
                return new Target(0.6f + 0.16f * k, 0.9f);
            case TutorialScript.TUT_QUICKTURN:
                // A row ahead on the ground, in the path of the afterimage a rush leaves.
                return new Target(3f + k, 0f);
            case TutorialScript.TUT_REFLECT:
                // On the path of a fireball the horn down sends back ahead and up.
                return new Target(3f + 1.5f * k, 1.5f + 1.5f * k);
            case TutorialScript.TUT_ULTRA:
                // As in the strike lesson, down and up in turn.
                return new Target(1.2f + 2.3f * k, 1f, 1f, -side);
        }
        return new Target();
    }

    // The lessons whose targets are cleared by a collision (a dash, turbo, a comet or hook), not a trigger: solid ones.
    static bool Solid(int lesson)
    {
        return lesson == TutorialScript.TUT_DASH || lesson == TutorialScript.TUT_TURBO || lesson == TutorialScript.TUT_COMETHOOK;
    }

    // Places the targets of the player who starts at spawn, as many as the lesson's points. They keep the default layer:
    // on a floor's layer, a plunge or comet would land on its target before striking it.
    static void Targets(int lesson, FixedSpawnerScript spawn)
    {
        if (lesson == TutorialScript.TUT_RULES || lesson == TutorialScript.TUT_CANCEL || lesson == TutorialScript.TUT_COUNTER || lesson == TutorialScript.TUT_FINAL)
            return;
        int player = spawn.playerNumber;
        float ahead = spawn.faceRight ? 1f : -1f;
        for (int k = 0; k < Points[lesson - 1]; k++)
        {
            Target t = Lay(lesson, k);
            Vector3 at = new Vector3(spawn.transform.position.x + t.at.x * ahead, Level.StandY + t.at.y, 0f);
            global::Scenes.Put<TutTargetScript>("Target", target =>
            {
                target.playerNumber = player;
                target.requiredDirection = new Vector2(t.move.x * ahead, t.move.y);
                target.requireStrong = t.strong;
                target.requireTurbo = t.turbo;
                target.transform.position = at;
                target.GetComponent<SpriteRenderer>().sprite = new Sprite(); // NeedStrong spreads its sparks over its width
                target.GetComponent<CircleCollider2D>().isTrigger = !Solid(lesson);
            }, typeof(SpriteRenderer), typeof(CircleCollider2D));
            // The ground in front of the target breaks.
            if (lesson == TutorialScript.TUT_DESTRUCTION)
                foreach (GameObject go in StandIn.Engine.AllObjects)
                    if (go.GetComponent<TerrainScript>() != null && Mathf.Abs(go.transform.position.x - at.x) < 0.1f)
                        go.GetComponent<TerrainScript>().indestructable = false;
        }
    }
}
