// The lesson scenes (SkullptorScript.SCENE_TUTORIAL_01 to _16), as far as the project's scripts need them: each is an
// arena level (Level.Arena) marked as a tutorial level, with the lesson's director (TutorialScript, its currentTut the
// lesson's number) and the sensei's spawn point. The lesson's own targets are level design and are not placed.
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
    // ground row, away from player 1's spawn at x = -6.
    static readonly Vector3 SenseiAt = new Vector3(4f, Level.StandY, 0f);
    static readonly Vector3[] EnemiesAt = { new Vector3(0f, Level.StandY, 0f), new Vector3(8f, Level.StandY, 0f) };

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
        return true;
    }
}
