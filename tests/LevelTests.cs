/*
 * Checks the level flow across frames: Initialize queues the first level's scene for a later
 * frame, Return starts it, each End scores and loads the next until the last ends the game, and a
 * LevelPart calls back when the player enters. Printed swaps Console.Out for a StringWriter and
 * restores it in finally, even if the run throws.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static LevelManager Level => UnityEngine.Object.FindObjectOfType<LevelManager>();

    static string Printed(Action run)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { run(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    [Fact]
    public void InitializeLoadsTheFirstLevelLaterAndTheRoundStartsIt()
    {
        Game.Start();
        // The level scene loads a frame later, so no LevelManager exists right after Start.
        Assert.Null(Level);
        Host.Step();
        Assert.Equal(GenericManagerState.Default, Level.State);
        string printed = Printed(() => Game.Press("Return", 3));
        Assert.Equal(GenericManagerState.Started, Level.State);
        Assert.Equal(1, Game.Field<int>(Level, "levelIndex"));
        Assert.Contains("insanity", printed);
        Assert.Contains("initialized", printed);
        Assert.Contains("Level start", printed);
    }

    [Fact]
    public void EndingALevelScoresItAndLoadsTheNextUntilNoneIsLeft()
    {
        Game.Start();
        Game.Press("Return", 3);
        for (int index = 1; index <= 2; index++)
        {
            Assert.Equal(index, Game.Field<int>(Level, "levelIndex"));
            Program.Run("LevelManager.End");
            // Two frames let the queued load of the next level finish before the next check.
            Host.Step(2);
        }
        Assert.Equal(3, ScoreManager.Score);
        Assert.Equal(GenericManagerState.Ended, Scenes.GameManager.State);

        // A new round after the game has ended starts over at the first level.
        Game.Press("Return", 3);
        Assert.Equal(1, Game.Field<int>(Level, "levelIndex"));
        Assert.Equal(GenericManagerState.Started, Level.State);
        Assert.Equal(GenericManagerState.Started, Scenes.GameManager.State);
    }

    [Fact]
    public void LevelPartCallsBackWhenThePlayerEnters()
    {
        Host.Reset();
        LevelPart part = null;
        GameObject car = null;
        Host.Load(() =>
        {
            part = Scenes.Add<LevelPart>(Scenes.Make("Part", Vector3.zero));
            Scenes.Box(part.gameObject, Vector3.one, Vector3.zero, true);
            car = Scenes.Make("Car", new Vector3(0f, 5f, 0f), null, "Player");
            Scenes.Add<Rigidbody>(car, "useGravity", false);
            Scenes.Box(car, Vector3.one, Vector3.zero);
        });
        int entered = -1;
        string[] tags = { "Player", "Untagged", "Player" };
        for (int step = 0; step < 3; step++)
        {
            // The listener joins only at step 1; at step 0 no listener is registered and at step 1
            // the car is untagged, so only step 2 delivers the id 7.
            if (step == 1) part.AddPlayerTriggerListener(7, i => entered = i);
            car.tag = tags[step];
            car.transform.position = Vector3.zero;
            Host.Step();
            // Moving the car back out means each pass enters the trigger anew.
            car.transform.position = new Vector3(0f, 5f, 0f);
            Host.Step();
            Assert.Equal(step == 2 ? 7 : -1, entered);
        }
    }
}
