using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes as the program joins them.</summary>
public static class Game
{
    /// <summary>Starts afresh: the event hub's static listeners cleared, the scenes built, one frame run.</summary>
    public static void Start()
    {
        foreach (FieldInfo f in typeof(EventManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (f.GetValue(null) is IDictionary listeners) listeners.Clear();
            else f.SetValue(null, null);
        }
        Scenes.Start(42);
        Host.Step();
    }

    /// <summary>Holds a key or button for the frames, then lets it go.</summary>
    public static void Press(string key, int frames = 1)
    {
        Host.Hold(key);
        Host.Step(frames);
        Host.ReleaseAll();
    }

    public static T Field<T>(object target, string name)
    {
        for (System.Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new System.MissingFieldException(name);
    }

    public static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " is not " + actual);

    /// <summary>Places a copy of one of the scene's prefabs.</summary>
    public static GameObject Spawn(string prefab, Vector3 position) =>
        Object.Instantiate(Scenes.Prefabs.transform.Cast<Transform>().First(t => t.name == prefab).gameObject, position, Quaternion.identity);
}
