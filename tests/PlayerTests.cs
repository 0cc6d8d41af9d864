/*
 * Drives the player from Game.Start through input axes and presses, then checks its position,
 * movement, animation state, Animator parameters and audio sources. Each static property queries
 * the player again on every access, so values are read fresh after each step.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using States = AnimationModule.PlayerStates;

public class PlayerTests
{
    static MFPP.Player Player => Scenes.Player;
    static Vector3 Position => Player.transform.position;
    static AnimationModule Anim => Player.GetComponent<AnimationModule>();
    static Animator Animator => Player.GetComponentInChildren<Animator>();
    static AudioSource[] Sources => Player.GetComponents<AudioSource>();
    /// <summary>
    /// The vertical part of FinalMovement is dropped, so jumping and gravity do not count toward
    /// this speed.
    /// </summary>
    static float AirSpeed => new Vector3(Player.FinalMovement.x, 0f, Player.FinalMovement.z).magnitude;

    [Fact]
    public void CharacterWalksAlongItsFacingJumpsAndLands()
    {
        Game.Start();
        Host.SetAxis("Vertical", 1f);
        Host.Step(25);
        // Full forward input for 25 steps moves the player along +x, to about 3.5 when rounded to
        // one decimal.
        Assert.Equal(3.5f, Position.x, 1);
        Host.SetAxis("Vertical", 0f);
        Game.Press("Jump", 20);
        Assert.True(Position.y > 1f);
        Host.Step(40);
        // The player lands back at exactly y = 0 to three decimals with x unchanged, because the
        // axis was zeroed before the jump.
        Assert.Equal(0f, Position.y, 3);
        Assert.True(Player.IsGrounded);
        Assert.Equal(3.5f, Position.x, 1);
    }

    [Fact]
    public void KickStopsTheCharacterAndPushesWhatIsInFrontSoundingOnlyOnAHit()
    {
        Game.Start();
        Game.Press("Kick", 20);
        // With nothing in front, a kick plays no sound on the first source.
        Assert.False(Sources[0].isPlaying);
        var crate = Game.Spawn("Crate", new Vector3(4.5f, 0.5f, 10f));
        Host.Step(5);
        Host.SetAxis("Vertical", 1f);
        // Default is forced on beforehand so the asserts can show that the kick leaves it set
        // while Kick is raised and then cleared.
        Animator.SetBool("Default", true);
        Game.Press("Kick");
        float x = Position.x;
        Assert.Equal((States.Kick, true, true), (Anim.State2, Animator.GetBool("Kick"), Animator.GetBool("Default")));
        Host.Step(7);
        // Forward input stays held, yet x does not change for seven steps, so the kick stops the
        // walk.
        Assert.Equal(x, Position.x);
        Host.Step();
        // On the eighth step the crate gets exactly this velocity, toward −x and upward.
        Assert.Equal(new Vector3(-15f, 3f, 0f), crate.GetComponent<Rigidbody>().velocity);
        Assert.Equal(("Kick", true), (Sources[0].clip.name, Sources[0].isPlaying));
        // Once the kick has hit, its clip plays on source 0 and the state returns to Idle with
        // Kick cleared.
        Assert.Equal((States.Idle, false, true), (Anim.State2, Animator.GetBool("Kick"), Animator.GetBool("Default")));
    }

    [Fact]
    public void DashWorksOnlyInTheAirAndAtMostTwiceAJump()
    {
        Game.Start();
        Game.Press("Dash");
        // A dash on the ground leaves the state at Idle.
        Assert.Equal(States.Idle, Anim.State);
        Game.Press("Jump", 5);
        // Dashes 0 and 1 of one jump enter Dash and lower x by more than 3.9. The third, tried
        // with no steps between, neither changes state nor moves the player.
        for (int dash = 0; dash < 3; dash++)
        {
            Vector3 before = Position;
            Game.Press("Dash", 10);
            Assert.Equal(dash < 2, Anim.State == States.Dash);
            Assert.Equal(dash < 2, (before - Position).x > 3.9f);
            Host.Step(dash < 2 ? 20 : 0);
        }
        Assert.Equal(States.Idle, Anim.State);
    }

    [Fact]
    public void AirControlKeepsUnderWalkingSpeedAndSlows()
    {
        Game.Start();
        Host.SetAxis("Vertical", 1f);
        Game.Press("Jump");
        Host.SetAxis("Vertical", 0f);
        Host.Step(2);
        // The expected value is 5 − 0.04 − 2·0.992·0.02 = 4.92032, checked to four decimals after
        // forward input is released in the air.
        Assert.Equal(5f - 0.04f - 2f * 0.992f * 0.02f, AirSpeed, 4);
        Host.SetAxis("Vertical", 1f);
        for (int i = 0; i < 20; i++)
        {
            Host.Step();
            // Holding forward again in the air must keep the horizontal speed below 5 on every one
            // of 20 steps.
            Assert.True(AirSpeed < 5f);
        }
    }

    [Fact]
    public void AnimationFollowsGroundAndInput()
    {
        Game.Start();
        Host.SetAxis("Vertical", 1f);
        Host.SetAxis("Horizontal", -0.5f);
        Game.Press("Jump", 2);
        // The Speed and Direction parameters equal the two input axes exactly.
        Assert.Equal((1f, -0.5f), (Animator.GetFloat("Speed"), Animator.GetFloat("Direction")));
        Assert.Equal((States.Fall, true, false), (Anim.State, Animator.GetBool("Fall"), Animator.GetBool("Default")));
        Host.Step(60);
        // After 60 steps the player has landed, so the state is back to Idle with Fall cleared and
        // Default set.
        Assert.Equal((States.Idle, false, true), (Anim.State, Animator.GetBool("Fall"), Animator.GetBool("Default")));
    }

    [Fact]
    public void FootstepsPlayOnAFreeSourceOnly()
    {
        Game.Start();
        Host.SetAxis("Vertical", 1f);
        Host.Step(16);
        // Source 0 plays the kick, so only the remaining sources are checked. After 16 walking
        // steps exactly one of them plays "Footstep".
        Assert.Equal(new[] { "Footstep" }, Sources.Skip(1).Where(s => s.isPlaying).Select(s => s.clip.name));
        // The clip lasts one second (44100 samples at 44100 Hz) and is started on every footstep
        // source. Since none of them is replaced during the next 30 steps, footsteps never take a
        // source that is still playing.
        var busy = AudioClip.Create("Busy", 44100, 1, 44100, false);
        foreach (AudioSource source in Sources.Skip(1))
        {
            source.clip = busy;
            source.Play();
        }
        Host.Step(30);
        Assert.All(Sources.Skip(1), s => Assert.Equal("Busy", s.clip.name));
    }
}
