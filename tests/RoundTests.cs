/*
 * Checks the round cycle kept by the game manager. Game.Start shows the menu, Return starts a
 * round and Escape ends it. The tests also cover quitting, the score, the timer, the music fades
 * and components added late. Private fields are read or set by name through Game.Field and
 * Host.SetField.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// This reads the manager's private list by its field name, so renaming that field breaks every
    /// test that uses it.
    /// </summary>
    static List<GameComponent> Components => Game.Field<List<GameComponent>>(Scenes.GameManager, "components");

    /// <summary>Records the calls that its manager makes.</summary>
    class Probe : GameComponent
    {
        public List<string> Calls = new List<string>();
        public override void Initialize() => Calls.Add("Initialize");
        public override void Execute(Action onSuccess = null) => Calls.Add("Execute");
        public override void End(Action onEnd = null) => Calls.Add("End");
    }

    [Fact]
    public void StartShowsTheMenuWithEveryComponentInitializedOnce()
    {
        Game.Start();
        Assert.Equal(GenericManagerState.Initialized, Scenes.GameManager.State);
        Assert.Equal((true, false, false), (Scenes.Menu.activeSelf, Scenes.EndGameMenu.activeSelf, Scenes.InGameUi.activeSelf));
        Assert.Contains(Scenes.Car, Components);
        var road = UnityEngine.Object.FindObjectOfType<RoadGeneration>();
        // Right after start, the road holds exactly 60 generated objects.
        Assert.Equal(60, Game.Field<List<GameObject>>(road, "generatedGameObjects").Count);
    }

    [Fact]
    public void ReturnStartsARoundAndEscapeEndsIt()
    {
        Game.Start();
        Game.Press("Escape");
        // Escape before any round has started leaves the state at Initialized.
        Assert.Equal(GenericManagerState.Initialized, Scenes.GameManager.State);
        Game.Press("Return");
        Assert.Equal(GenericManagerState.Started, Scenes.GameManager.State);
        Assert.All(Components, c => Assert.True(c.IsEnabled));
        Assert.Equal((false, false, true), (Scenes.Menu.activeSelf, Scenes.EndGameMenu.activeSelf, Scenes.InGameUi.activeSelf));
        Host.Step(50);
        Game.Press("Escape");
        Assert.Equal(GenericManagerState.Ended, Scenes.GameManager.State);
        Assert.All(Components, c => Assert.False(c.IsEnabled));
        // Ending a round disables every component and shows both menus, while the in-game UI is
        // hidden.
        Assert.Equal((true, true, false), (Scenes.Menu.activeSelf, Scenes.EndGameMenu.activeSelf, Scenes.InGameUi.activeSelf));
        Game.Press("Return");
        Assert.Equal(GenericManagerState.Started, Scenes.GameManager.State);
        Assert.Equal("00:00", Scenes.HudTime.text);
        // A second round resets the HUD time to "00:00" and puts the car back at (−6, 0.5, −1).
        Assert.Equal(new Vector3(-6f, 0.5f, -1f), Scenes.Car.transform.position);
    }

    [Fact]
    public void ExitQuits()
    {
        Game.Start();
        Program.Run("Exit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ScoreCountsOnlyDuringARoundAndResetsOnInitialize()
    {
        Game.Start();
        var score = UnityEngine.Object.FindObjectOfType<ScoreManager>();
        // This score is given before the round, so it must be ignored: only the later 2 is
        // counted.
        score.OnScore(5);
        Game.Press("Return", 2);
        score.OnScore(2);
        Host.Step();
        Assert.Equal((2, "2"), (ScoreManager.Score, Scenes.ScoreText.text));
        Game.Press("Escape");
        Game.Press("Return");
        // Starting again resets the static Score to 0.
        Assert.Equal(0, ScoreManager.Score);
    }

    [Fact]
    public void TimerCountsDuringARoundAndShowsMinutesAndSeconds()
    {
        Game.Start();
        Host.Step(10);
        // Before a round, steps leave the end time at "00:00".
        Assert.Equal("00:00", Scenes.EndTime.text);
        Game.Press("Return");
        var timer = UnityEngine.Object.FindObjectOfType<Timer>();
        // 125.3 s is 2 min 5.3 s, so both texts must show "02:05", with the fraction dropped.
        Host.SetField(timer, "currentTime", 125.3f);
        Host.Step(5);
        Assert.Equal(("02:05", "02:05"), (Scenes.HudTime.text, Scenes.EndTime.text));
        Game.Press("Escape", 100);
        // After the round ends, 100 steps leave the end time frozen.
        Assert.Equal("02:05", Scenes.EndTime.text);
        Game.Press("Return");
        Assert.Equal("00:00", Scenes.HudTime.text);
    }

    [Fact]
    public void MusicFadesToTheTrackOfThePhase()
    {
        Game.Start();
        Host.Step(9);
        float[] Volumes() => Scenes.Music.GetComponents<AudioSource>().Select(s => s.volume).ToArray();
        // In the menu only the first of the three music sources is heard, at 0.2, yet all three
        // keep playing.
        Assert.Equal(new[] { 0.2f, 0f, 0f }, Volumes(), new FloatComparer());
        Assert.All(Scenes.Music.GetComponents<AudioSource>(), s => Assert.True(s.isPlaying));
        Game.Press("Return", 60);
        Assert.Equal(new[] { 0f, 1f, 0f }, Volumes(), new FloatComparer());
        Game.Press("Escape", 10);
        // Ten steps after Escape the fade is partway, with the outgoing track at 0.8 and the
        // incoming one at 0.2.
        Assert.Equal(new[] { 0f, 0.8f, 0.2f }, Volumes(), new FloatComparer());
    }

    [Fact]
    public void ALateComponentCatchesUpWithTheRound()
    {
        Game.Start();
        Game.Press("Return");
        var during = new GameObject().AddComponent<Probe>();
        Host.Step();
        Game.Press("Escape");
        var after = new GameObject().AddComponent<Probe>();
        Host.Step();
        Assert.Equal(new[] { "Initialize", "Execute", "End" }, during.Calls);
        Assert.Equal(new[] { "Initialize", "Execute", "End" }, after.Calls);
        // A probe added during a round catches up with Initialize and Execute, then gets End. One
        // added after the round gets all three and stays disabled.
        Assert.False(after.IsEnabled);
    }

    class FloatComparer : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => Math.Abs(a - b) < 1e-3f;
        /// <summary>
        /// A constant hash sends every pair to Equals, so values within 1e-3 still compare equal.
        /// </summary>
        public int GetHashCode(float f) => 0;
    }
}
