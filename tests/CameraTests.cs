/*
 * Runs the scenes through menu, round and end phases and checks the main camera's targets,
 * position, orthographic size and shake offset, and the follow camera's place behind its target.
 * Targets and offset are read from private fields through Game.Field, so renaming those fields
 * breaks these tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests
{
    static List<Transform> Targets => Game.Field<List<Transform>>(Scenes.Camera, "targets");
    static Camera Lens => Scenes.Camera.GetComponent<Camera>();
    static Vector3 Offset => Game.Field<Vector3>(Scenes.Camera, "offset");

    /// <summary>Which targets the camera holds, told by their follow points: 2 ahead of the menu
    /// anchor (z -30), of the end menu anchor (z 230) or of the car.</summary>
    static string In() => string.Join(",", Targets.Select(t => t.position.z == -28f ? "Menu" : t.position.z == 232f ? "End" : "Car").OrderBy(n => n));

    [Fact]
    public void CameraFramesTheTargetsOfEachPhase()
    {
        Game.Start();
        Host.Step(100);
        Assert.Equal("Menu", In());
        // In the menu the camera hangs 50 above the menu follow point and looks straight down.
        Game.Near(new Vector3(-6f, 50f, -28f), Scenes.Camera.transform.position);
        Assert.Equal(Vector3.down, Scenes.Camera.transform.forward);
        Game.Press("Return", 100);
        Assert.Equal("Car", In());
        Assert.InRange(Scenes.Camera.transform.position.z, Scenes.Car.transform.position.z - 2f, Scenes.Car.transform.position.z + 2f);
        Game.Press("Escape", 300);
        Assert.Equal("End,Menu", In());
        // Framing both the menu point (z -28) and the end point (z 232) puts the camera at their
        // midpoint, z 102, and widens the size to cover the 260 between them.
        Game.Near(new Vector3(-6f, 50f, 102f), Scenes.Camera.transform.position);
        Assert.InRange(Lens.orthographicSize, 133.4f, 133.5f);
    }

    [Fact]
    public void SizeStaysAtLeastMinSizeAndStillWithinTheThreshold()
    {
        Game.Start();
        Lens.orthographicSize = 30f;
        Host.Step(600);
        Assert.InRange(Lens.orthographicSize, 25f, 25.1f);
        // A size 0.09 above the floor of 25 lies within the threshold, so ten frames leave it
        // exactly as set.
        Lens.orthographicSize = 25.09f;
        Host.Step(10);
        Assert.Equal(25.09f, Lens.orthographicSize);
    }

    [Fact]
    public void CrashShakesTheCamera()
    {
        Game.Start();
        EventManager.ShakeScreen.Invoke();
        // The shake alternates one frame to each side, -0.1 then +0.1 on x and z, then rests at
        // zero.
        Assert.Equal(new Vector3(-0.1f, 0f, -0.1f), Offset);
        Host.Step();
        Assert.Equal(new Vector3(0.1f, 0f, 0.1f), Offset);
        Host.Step();
        Assert.Equal(Vector3.zero, Offset);
    }

    [Fact]
    public void FollowCameraSitsBehindItsTargetPulledInByBlockersNotIgnored()
    {
        Game.Start();
        Transform car = Scenes.Car.transform, follow = Scenes.FollowCamera.transform;
        Transform anchor = Scenes.FollowCamera.Target;
        Assert.Equal("MenuAnchor", anchor.name);
        EventManager.AddCameraTarget.Invoke(car);
        Host.Step();
        Assert.Equal(car.position + new Vector3(0f, 1.5f, -10f), follow.position);
        Assert.Equal(car.forward, follow.forward);

        var wall = Scenes.Make("Wall", car.position + new Vector3(0f, 0f, -6f));
        Scenes.Box(wall, new Vector3(4f, 4f, 1f), Vector3.zero);
        Host.Step();
        // The wall's centre is 6 behind the car and it is 1 deep, so its near face, 5.5 behind,
        // pulls the camera in from 10.
        Assert.Equal(car.position + new Vector3(0f, 1.5f, -5.5f), follow.position);
        wall.tag = "Wall";
        Game.Field<CameraData>(Scenes.FollowCamera, "data").IgnoreTags.Add("Wall");
        Host.Step();
        Assert.Equal(car.position + new Vector3(0f, 1.5f, -10f), follow.position);

        // Both Return and Escape put the follow target back on the menu anchor, dropping the car.
        Game.Press("Return");
        Assert.Equal(anchor, Scenes.FollowCamera.Target);
        EventManager.AddCameraTarget.Invoke(car);
        Game.Press("Escape");
        Assert.Equal(anchor, Scenes.FollowCamera.Target);
    }
}
