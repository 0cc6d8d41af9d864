/*
 * Plays rounds of the built scenes and checks the car's speed cap, engine and drift volumes, crate
 * deflection, sinkhole bump, landmine, finish line, road regeneration and the explosion effect,
 * plus two control scripts. Round starts afresh and presses Return to begin a round, while
 * Game.Start alone leaves the game initialized. Private handlers and fields are reached by
 * reflection, and collisions are either driven through real frames or built by hand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CarTests
{
    static Rigidbody Body => Scenes.Car.GetComponent<Rigidbody>();
    /// <summary>
    /// Speed in the ground plane, leaving out the vertical part that the cap keeps.
    /// </summary>
    static float Planar => new Vector3(Body.velocity.x, 0f, Body.velocity.z).magnitude;
    static AudioSource[] Sources => Scenes.Car.GetComponents<AudioSource>();

    /// <summary>The clip of the newest sound played at a point.</summary>
    static string LastOneShot => Object.FindObjectOfType<AudioSource>().clip.name;

    static void Round()
    {
        Game.Start();
        Game.Press("Return");
    }

    [Fact]
    public void CarDrivesAlongItsFacingUpToItsTopSpeedAndIsResetByInitialize()
    {
        Round();
        Host.Step(100);
        Assert.InRange(Scenes.Car.transform.position.z, 5f, 20f);
        Assert.Equal(0.5f, Scenes.Car.transform.position.y, 2);
        // Engine volume rises linearly from 0.2 at rest to 1 at the top speed of 15; at 7.5 it is
        // 0.2 + 0.8 × 0.5 = 0.6.
        Assert.Equal(0.2f + 0.8f * Planar / 15f, Sources[0].volume, 2);
        Host.Step(50);
        Assert.Equal(15f, Planar, 2);
        Assert.Equal(1f, Sources[0].volume, 2);
        Game.Press("Escape");
        Assert.Equal(Vector3.zero, Body.velocity);
        Game.Press("Return");
        // The next Initialize puts the car back at its start point.
        Assert.Equal(new Vector3(-6f, 0.5f, -1f), Scenes.Car.transform.position);
    }

    [Fact]
    public void LandingBringsTheDriftSoundUpThenItFades()
    {
        Round();
        Host.Step(20);
        Scenes.Car.Bump();
        var check = Scenes.Car.GetComponentInChildren<CarGroundCheck>();
        int frames = 0;
        // Steps until the ground check reports landing, giving up after 200 frames so a car that
        // never lands cannot hang the test.
        do { Host.Step(); } while (!check.Grounded && ++frames < 200);
        Host.Step();
        // One frame after landing the drift source is at 0.6, and ten frames later it has faded to
        // 0.3.
        Assert.Equal(0.6f, Sources[1].volume, 3);
        Host.Step(10);
        Assert.Equal(0.3f, Sources[1].volume, 2);
    }

    [Fact]
    public void SpeedCapKeepsTheVerticalSpeed()
    {
        Round();
        Scenes.Car.transform.position = new Vector3(-6f, 20f, 0f);
        Host.Step();
        Body.velocity = new Vector3(0f, 3f, 30f);
        Host.Step();
        Assert.Equal(15f, Planar, 2);
        // Vertically only one gravity step of 0.02 is lost, 3 - 0.1962 ≈ 2.80, while the planar 30
        // is cut to 15.
        Assert.Equal(3f - 9.81f * 0.02f, Body.velocity.y, 2);
    }

    [Fact]
    public void CarDeflectsOffACrateInItsWay()
    {
        Round();
        int shakes = 0;
        EventManager.ShakeScreen.AddListener(() => shakes++);
        Game.Spawn("Crate", new Vector3(-6f, 0.5f, 8f));
        // Drives at most 120 frames toward the crate placed 8 ahead, stopping at the first shake.
        for (int i = 0; i < 120 && shakes == 0; i++) Host.Step();
        Assert.Equal(1, shakes);
        Assert.Equal("Crash", LastOneShot);
        Assert.NotNull(Object.FindObjectOfType<HitEffects>());
        Assert.InRange(Scenes.Car.transform.position.z, 3f, 8f);
    }

    [Fact]
    public void CarDeflectsOnlyWhenGroundedOnlyOffMovableAndTowardItsHeading()
    {
        Round();
        Host.Step(5);
        var check = Scenes.Car.GetComponentInChildren<CarGroundCheck>();
        var crate = Game.Spawn("Crate", new Vector3(-6f, 0.5f, 20f));
        // A hand-made contact 1 ahead of the car with its normal pointing back, fed to the private
        // OnCollisionStay so grounding and tags can be toggled without physics.
        var hit = new Collision { collider = crate.GetComponent<Collider>(), contacts = new[] { new ContactPoint { point = new Vector3(-6f, 0.5f, 1f), normal = Vector3.back } } };
        MethodInfo stay = typeof(Car).GetMethod("OnCollisionStay", BindingFlags.Instance | BindingFlags.NonPublic);
        int shakes = 0;
        EventManager.ShakeScreen.AddListener(() => shakes++);

        check.IsGrounded = false;
        stay.Invoke(Scenes.Car, new object[] { hit });
        check.IsGrounded = true;
        crate.tag = "Untagged";
        stay.Invoke(Scenes.Car, new object[] { hit });
        // Neither an airborne car nor a crate not tagged Movable produces a deflection or a shake.
        Assert.Equal(0, shakes);

        crate.tag = "Movable";
        foreach (float side in new[] { -1f, 1f })
        {
            Body.velocity = new Vector3(side, 0f, 1f);
            stay.Invoke(Scenes.Car, new object[] { hit });
            // The deflection follows the heading: moving with an x of -1 or 1 turns the velocity
            // to that side, and its magnitude is set to 3.
            Assert.Equal(side, Mathf.Clamp(Body.velocity.x * 10f, -1f, 1f));
            Assert.Equal(3f, Body.velocity.magnitude, 3);
        }
        Assert.Equal(2, shakes);
    }

    [Fact]
    public void SinkholeBumpsTheCar()
    {
        Round();
        Game.Spawn("SinkHole", new Vector3(-6f, 0f, 6f));
        // Steps until the car rises above 1 or 100 frames pass.
        for (int i = 0; i < 100 && Scenes.Car.transform.position.y < 1f; i++) Host.Step();
        Assert.True(Body.velocity.y > 5f);
        Assert.Equal("Bump", LastOneShot);
    }

    [Fact]
    public void LandmineExplodesTheCarAndEndsTheGame()
    {
        Round();
        var mine = Game.Spawn("LandMine", new Vector3(-6f, 0.5f, 6f));
        int frames = 0;
        do { Host.Step(); } while (Scenes.GameManager.State != GenericManagerState.Ended && ++frames < 200);
        Assert.Equal(GenericManagerState.Ended, Scenes.GameManager.State);
        Assert.Equal(RigidbodyConstraints.None, Body.constraints);
        Assert.True(Body.velocity.y > 40f);
        // The explosion appears 0.5 above the mine's spawn point.
        Assert.Equal(new Vector3(-6f, 1f, 6f), Object.FindObjectOfType<PhysicalExplosion>().transform.position);
        Assert.Equal("Explosion", LastOneShot);
    }

    [Fact]
    public void FinishLineEndsOnlyARound()
    {
        Game.Start();
        Scenes.Car.transform.position = new Vector3(-6f, 0.5f, 218f);
        Host.Step(5);
        // Reaching the line before a round has begun leaves the game initialized; only during a
        // round does it end.
        Assert.Equal(GenericManagerState.Initialized, Scenes.GameManager.State);
        Game.Press("Return");
        Scenes.Car.transform.position = new Vector3(-6f, 0.5f, 217f);
        Host.Step(60);
        Assert.Equal(GenericManagerState.Ended, Scenes.GameManager.State);
    }

    [Fact]
    public void GenerationRegeneratesTheRoadOnEveryInitialize()
    {
        Game.Start();
        var generators = Object.FindObjectOfType<Generation>().GetComponentsInChildren<IGenerateComponent>();
        var lane = (RoadGeneration)generators[0];
        List<GameObject> tiles = Game.Field<List<GameObject>>(lane, "generatedGameObjects");
        var first = tiles.ToList();
        Game.Press("Return");
        // Initialize destroyed the earlier tiles, which Unity's == reads as null, and refilled the
        // same list.
        Assert.All(first, t => Assert.True(t == null));
        Assert.Equal(60, tiles.Count);
        // 60 tiles 3.9 apart put the last one at z 59 × 3.9 = 230.1, with the lane at x -14.
        Assert.Equal(new Vector3(-14f, 0f, 59 * 3.9f), tiles.Last().transform.position);
        float LastZ<T>() => Game.Field<List<GameObject>>(generators.OfType<T>().First(), "generatedGameObjects").Last().transform.position.z;
        // Side and sidewalk rows end where the road does, while buildings come ten at 3 apart,
        // ending at 27.
        Assert.Equal((59 * 3.9f, 59 * 3.9f, 9 * 3f), (LastZ<SideGeneration>(), LastZ<SideWalkGeneration>(), LastZ<BuildingGeneration>()));
        var side = Game.Field<List<GameObject>>(generators.OfType<SideWalkGeneration>().First(), "generatedGameObjects");
        Assert.Contains(side, o => o && o.name == "Crate(Clone)" && o.GetComponent<Movable>());
        // From the sixth generator on, except the landmine one, each keeps at least one live
        // object.
        Assert.All(generators.Skip(5).Where(g => !(g is LandMineGenerator)), g => Assert.Contains(Game.Field<List<GameObject>>(g, "generatedGameObjects"), o => o));
    }

    [Fact]
    public void EffectsBurstLightTurnPushAndGo()
    {
        Game.Start();
        var lamp = Game.Spawn("Lamp", new Vector3(2f, 0f, 0f));
        var effect = Game.Spawn("Explosion", Vector3.zero);
        var flares = effect.transform.GetChild(2);
        Host.Step();
        Assert.True(effect.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Equal(15f, effect.GetComponent<Light>().range);
        Assert.True(lamp.GetComponent<Rigidbody>().velocity.x > 0f);
        Host.Step(21);
        Assert.Equal(0f, effect.GetComponent<Light>().range);
        // The flares child turns by this fixed step each frame; 1 + 21 frames give 22 steps.
        Quaternion turn = Quaternion.Euler(0f, -1.2f, 0f) * Quaternion.Euler(-0.6f, 0f, 0f) * Quaternion.Euler(0f, 0f, -0.24f);
        Quaternion expected = Quaternion.identity;
        for (int i = 0; i < 22; i++) expected = expected * turn;
        Assert.Equal(expected * Vector3.forward, flares.forward);
        Assert.True(effect.GetComponentInChildren<PhysicalExplosion>() == null);
        Host.Step(55);
        // After 77 frames in all, the whole effect has destroyed itself.
        Assert.True(effect == null);
    }
}

public class ControlTests
{
    [Fact]
    public void ExplosionControlShowsExplosionsAndSwapsWalls()
    {
        Game.Start();
        ExplosionControl control = Scenes.ExplosionControl;
        Game.Press("Q");
        // Q shows the first explosion, W swaps the active wall and E shows the second explosion.
        Assert.Equal((true, false), (control.explosion1.activeSelf, control.explosion2.activeSelf));
        Game.Press("W");
        Assert.Equal((false, true), (control.wall1.activeSelf, control.wall2.activeSelf));
        Game.Press("E");
        Assert.True(control.explosion2.activeSelf);
    }

    [Fact]
    public void WheelSpinsWithTheArrowsAndShowsClampedMotion()
    {
        Game.Start();
        Rigidbody wheel = Scenes.Wheel.GetComponent<Rigidbody>();
        Material material = Scenes.Wheel.motionVectorRenderer.material;
        int amount = Shader.PropertyToID("_MotionAmount");
        Game.Press("UpArrow", 50);
        Assert.Equal(-10f, wheel.angularVelocity.x, 1);
        // Holding UpArrow spins the wheel to -10 about x and the motion amount reaches 0.1; longer
        // holds clamp it to 0.25, or to -0.25 the other way.
        Assert.Equal(0.1f, material.GetFloat(amount), 2);
        Game.Press("UpArrow", 100);
        Assert.Equal(0.25f, material.GetFloat(amount));
        Game.Press("DownArrow", 300);
        Assert.Equal(-0.25f, material.GetFloat(amount));
    }
}
