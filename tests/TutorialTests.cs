// Tutorial: the lesson select (scene 95) reached from the main menu, a lesson chosen there by input, its sensei
// showing the move, the player doing it, the lesson counting it, and the clear saved.
using System;
using System.Collections.Generic;
using UnityEngine;
using StandIn;
using Xunit;

// Boot and menus into a lesson, for the tutorial tests.
static class TutorialDrive
{
    // Boots to the main menu, goes down three times to the tutorial, and in the lesson select (4 by 4, a row of four
    // lessons each) moves down rows and right cols to the lesson in scene, confirms, and runs until it has started.
    public static List<string> ToLesson(int rows, int cols, int scene)
    {
        List<string> log = SetupDrive.BootToMenu();
        RewiredHost.ConnectJoystick("pad 1");
        SetupDrive.Feed("40 0 Move Vertical -1", "1 0 Move Vertical 0", "10 0 Move Vertical -1", "1 0 Move Vertical 0",
            "10 0 Move Vertical -1", "1 0 Move Vertical 0", "10 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_TUTORIAL_SELECT, SetupDrive.Scene());
        var lines = new List<string> { "30" };
        for (int i = 0; i < rows; i++)
            lines.AddRange(new[] { "10 0 Move Vertical -1", "1 0 Move Vertical 0" });
        for (int i = 0; i < cols; i++)
            lines.AddRange(new[] { "10 0 1 1", "1 0 1 0" });
        lines.AddRange(new[] { "10 0 Jump press", "2 0 Jump release" });
        SetupDrive.Feed(lines.ToArray());
        Assert.True(Engine.RunUntil(() => SkullptorScript.theSkullptor.levelStarted && SetupDrive.Scene() == scene, 900));
        return log;
    }
}

[Collection("engine")]
public class TutorialTests
{
    [Fact]
    public void ALessonFromTheLessonSelectCountsThePlayersMovesAndSavesItsClear()
    {
        // Advanced lesson 2 (cancel a charge).
        List<string> log = TutorialDrive.ToLesson(2, 1, SkullptorScript.SCENE_TUTORIAL_10);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        TutorialScript lesson = skull.tutManager;
        Assert.Equal(TutorialScript.TUT_CANCEL, lesson.currentTut);
        Assert.NotNull(SetupDrive.Find<CancelAttackSenseiScript>());
        SteadyBeetCon player = skull.pBrain[0];

        // Charge the up horn, cancel it with the down horn, let go of both: three times.
        for (int n = 1; n <= 3; n++)
        {
            RewiredHost.Press(0, SkullptorScript.ACTION_FIGHT_HORNUP);
            Engine.Run(20);
            Assert.True(player.hornEngaged);
            RewiredHost.Press(0, SkullptorScript.ACTION_FIGHT_HORNDOWN);
            Engine.Run(5);
            RewiredHost.Release(0, SkullptorScript.ACTION_FIGHT_HORNUP);
            RewiredHost.Release(0, SkullptorScript.ACTION_FIGHT_HORNDOWN);
            Engine.Run(10);
            Assert.Equal(n, skull.matchScore[1]);
            Assert.Equal(3 - n, lesson.pointsLeft[0]);
        }
        // Done: the player dances (the beetle gives way to the dance machine) and the lesson's end menu comes up.
        Assert.True(player == null);
        Assert.True(Engine.RunUntil(() => skull.gamePaused && skull.progPause, 600));
        Assert.True(skull.tutClears[TutorialScript.TUT_CANCEL - 1]);
        SetupDrive.NoException(log);

        // The clear is in the save file: a new boot on the same data folder reads it back.
        Program.Boot(Application.persistentDataPath);
        Assert.True(Engine.RunUntil(() => SetupDrive.Scene() == SkullptorScript.SCENE_MAIN, 600));
        Assert.True(SkullptorScript.theSkullptor.tutClears[TutorialScript.TUT_CANCEL - 1]);
        Assert.False(SkullptorScript.theSkullptor.tutClears[TutorialScript.TUT_CANCEL]);
    }

    [Fact]
    public void LessonOneIsFinishedByWalkingToThePlayersTargetAndTheLessonSelectMarksItsClear()
    {
        List<string> log = TutorialDrive.ToLesson(0, 0, SkullptorScript.SCENE_TUTORIAL_01);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        TutTargetScript target = SetupDrive.Find<TutTargetScript>();
        Assert.Equal(0, target.playerNumber);
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, Math.Sign(target.transform.position.x - skull.pBrain[0].transform.position.x));
        Assert.True(Engine.RunUntil(() => target == null, 300));
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, 0f);
        Assert.True(Engine.RunUntil(() => skull.gamePaused && skull.progPause, 600));
        Assert.True(skull.tutClears[TutorialScript.TUT_MOVEMENT - 1]);

        // The end menu, once its bars are in (next, restart, lesson select, quit): the lesson select marks the lesson
        // cleared.
        SetupDrive.Feed("150 0 Move Vertical -1", "1 0 Move Vertical 0", "20 0 Move Vertical -1", "1 0 Move Vertical 0",
            "10 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_TUTORIAL_SELECT, SetupDrive.Scene());
        Assert.True(SetupDrive.AnimBool(SetupDrive.Find<TutorialMenuScript>().lessonPanels[0].transform, "Clear"));
        SetupDrive.NoException(log);
    }

    [Fact]
    public void TheSlamTargetOfLessonThreeIsClearedByASlamNotByALaunch()
    {
        List<string> log = TutorialDrive.ToLesson(0, 2, SkullptorScript.SCENE_TUTORIAL_03);
        TutorialScript lesson = SkullptorScript.theSkullptor.tutManager;
        // The target in the horn's reach asks for a slam (the horn up): a launch only makes it flash.
        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_HORNDOWN);
        Engine.Run(30);
        Assert.Equal(4, lesson.pointsLeft[0]);
        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_HORNUP);
        Engine.Run(30);
        Assert.Equal(3, lesson.pointsLeft[0]);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AKnockoutInTheCounterLessonDoesNotCountTowardItsPoints()
    {
        List<string> log = TutorialDrive.ToLesson(3, 0, SkullptorScript.SCENE_TUTORIAL_13);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        Assert.True(Engine.RunUntil(() => SetupDrive.Find<TutEnemyControl>() != null, 300));
        SteadyBeetCon enemy = SetupDrive.Find<TutEnemyControl>().GetComponent<SteadyBeetCon>();
        enemy.ApplyAttack(1, 0, 1f, 0f, Vector2.up, skull.pBrain[0], true);
        enemy.DeathNow(true, true, 1); // as thorns kill: player 1, its last attacker, is credited
        Engine.Run(10);
        Assert.Equal(3, skull.tutManager.pointsLeft[0]);
        Assert.Equal(0, skull.matchScore[1]);
        SetupDrive.NoException(log);
    }
}
