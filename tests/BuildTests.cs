/*
 * Checks three build helpers by what they produce: the reflected custom buttons of GameManager,
 * the material factory's per-shader cache, and EventManager's add-component listeners. Only the
 * listener test needs Game.Start, which clears the hub's static listener tables and builds the
 * scenes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class BuildTests
{
    [Fact]
    public void CustomButtonsOfTheGameManagerAreFoundOnceAndCached()
    {
        var buttons = EditorHelper.ReflectCustomButtons(typeof(GameManager));
        Assert.Equal(new[] { "Begin", "End", "Init", "QuickStart" }, buttons.Values.Select(b => b.Name).OrderBy(n => n));
        // Keys are the reflected methods and values the buttons, so the button named Init sits on
        // the method Initialize.
        Assert.Equal("Initialize", buttons.First(b => b.Value.Name == "Init").Key.Name);
        // Assert.Same proves the second reflection returns the cached dictionary instance.
        Assert.Same(buttons, EditorHelper.ReflectCustomButtons(typeof(GameManager)));
    }

    [Fact]
    public void MaterialFactoryCachesOneMaterialPerShaderUntilDisposed()
    {
        var factory = new MaterialFactory();
        Material material = factory.Get("Hidden/Post FX/Uber");
        Assert.Equal("PostFX - Uber", material.name);
        Assert.Same(material, factory.Get("Hidden/Post FX/Uber"));
        Assert.Throws<ArgumentException>(() => factory.Get(""));
        factory.Dispose();
        // Unity's overloaded == reports a destroyed object as null, so Dispose destroyed the
        // cached material and the next Get must build a new one.
        Assert.True(material == null);
        Assert.NotSame(material, factory.Get("Hidden/Post FX/Uber"));
    }

    [Fact]
    public void AddComponentListenersHearTheirOwnTypeOnceUntilRemoved()
    {
        Game.Start();
        int games = 0, levels = 0;
        Action<GameComponent> onGame = c => games++;
        EventManager.AddAddComponentListener(onGame);
        // Registering the same delegate twice still yields one call per add, as the (1, 0) check
        // shows.
        EventManager.AddAddComponentListener(onGame);
        EventManager.AddAddComponentListener<LevelComponent>(c => levels++);
        var component = new GameObject().AddComponent<TestComponent>();
        EventManager.AddComponent<GameComponent>(Scenes.Car);
        Assert.Equal((1, 0), (games, levels));
        EventManager.AddComponent<LevelComponent>(component);
        EventManager.RemoveAddComponentListener(onGame);
        EventManager.AddComponent<GameComponent>(Scenes.Car);
        Assert.Equal((1, 1), (games, levels));
    }
}
