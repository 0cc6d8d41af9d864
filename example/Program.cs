using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would: builds the scenes, then runs frames on typed lines and
/// prints a status line, the screen's stand-in, after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Start(args.Length > 0 ? int.Parse(args[0]) : 42);
        Host.Step();
        Console.WriteLine(Status());

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Holds the line's keys and buttons, sets its axes, clicks its buttons, runs its frames (1 when
    /// none is given), lets the keys go and gives the status.
    /// </summary>
    public static string Run(string line)
    {
        int frames = 1;
        foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] axis = token.Split('=');
            if (int.TryParse(token, out int n)) frames = n;
            else if (axis.Length == 2 && float.TryParse(axis[1], CultureInfo.InvariantCulture, out float value)) Host.SetAxis(axis[0], value);
            else if (axis.Length == 2) Console.WriteLine("not a number " + token);
            else if (token == "Exit") Scenes.GameManager.Exit();
            else if (token.Contains('.')) Click(token);
            else Host.Hold(token);
        }
        Host.Step(frames);
        Host.ReleaseAll();
        return Status();
    }

    /// <summary>Clicks a CustomButton, as an inspector would, on the newest active object that has one.</summary>
    static void Click(string token)
    {
        string[] parts = token.Split('.');
        Type type = typeof(GameManager).Assembly.GetType(parts[0]);
        var component = type == null ? null : typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
        MethodInfo button = component == null ? null : EditorHelper.ReflectCustomButtons(type).FirstOrDefault(b => b.Value.Name == parts[1]).Key;
        if (button == null)
        {
            Console.WriteLine("no button " + token);
            return;
        }
        button.Invoke(component, null);
    }

    static string On(GameObject panel) => !panel ? "gone" : panel.activeSelf ? "on" : "off";

    public static string Status()
    {
        Rigidbody car = Scenes.Car.GetComponent<Rigidbody>();
        Vector3 velocity = car.velocity;
        Camera camera = Scenes.Camera.GetComponent<Camera>();
        ExplosionControl control = Scenes.ExplosionControl;
        string music = string.Join("/", Scenes.Music.GetComponents<AudioSource>().Select(s => s.volume.ToString("F2", CultureInfo.InvariantCulture)));
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:F2} {1} menu={2} end={3} hud={4} timer={5}/{6} score={7}/{14} car={8} speed={9:F1} player={10} camera={11} size={12:F1} music={13} explosions={15}/{16} walls={17}/{18} wheel={19:F1}/{20:F2}",
            Time.time, Scenes.GameManager.State, On(Scenes.Menu), On(Scenes.EndGameMenu), On(Scenes.InGameUi),
            Scenes.HudTime.text, Scenes.EndTime.text, Scenes.ScoreText.text, Scenes.Car.transform.position,
            new Vector3(velocity.x, 0f, velocity.z).magnitude, Scenes.Player.transform.position,
            Scenes.Camera.transform.position, camera.orthographicSize, music, ScoreManager.Score,
            On(control.explosion1), On(control.explosion2), On(control.wall1), On(control.wall2), Scenes.Wheel.GetComponent<Rigidbody>().angularVelocity.x,
            Scenes.Wheel.motionVectorRenderer.material.GetFloat(Shader.PropertyToID("_MotionAmount")));
    }
}
