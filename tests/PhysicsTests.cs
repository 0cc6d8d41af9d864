/*
 * Checks two pieces of physics behaviour: the grounded and aired flags reported by CarGroundCheck,
 * and which way a rigidbody is pushed out of a box that it overlaps. Each test builds its scene
 * inside Host.Load after Host.Reset. It then asserts the state after a given number of Host.Step
 * calls.
 */
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    [Fact]
    public void GroundCheckGroundsOnATileAndAirsWhenItIsGoneOrLeft()
    {
        Host.Reset();
        CarGroundCheck check = null;
        GameObject tile = null, body = null;
        Host.Load(() =>
        {
            tile = Scenes.Make("Tile", Vector3.zero);
            // The 4×1×4 tile is shifted down by 0.5, so its top face lies at y = 0. The unit car
            // box centred at y = 0.5 then rests with its bottom on that face.
            Scenes.Box(tile, new Vector3(4f, 1f, 4f), new Vector3(0f, -0.5f, 0f));
            body = Scenes.Make("Car", new Vector3(0f, 0.5f, 0f));
            Scenes.Add<Rigidbody>(body);
            Scenes.Box(body, Vector3.one, Vector3.zero);
            GameObject child = Scenes.Make("Check", Vector3.zero, body.transform);
            Scenes.Box(child, new Vector3(1f, 0.2f, 1f), Vector3.zero, true);
            check = Scenes.Add<CarGroundCheck>(child);
        });
        Host.Step(2);
        // Grounded is true right after landing, but after five more steps it is false while
        // IsGrounded stays true. It reads as a one-time landing signal, and y staying at 0.5 shows
        // that the body neither sank nor bounced.
        Assert.Equal((true, true), (check.IsGrounded, check.Grounded));
        Host.Step(5);
        Assert.Equal((true, false, 0.5f), (check.IsGrounded, check.Grounded, body.transform.position.y));

        // At x = 100 the body is far past the tile, which only spans x from −2 to 2.
        body.transform.position = new Vector3(100f, 0.5f, 0f);
        Host.Step(2);
        Assert.Equal((false, true), (check.IsGrounded, check.Aired));
        body.transform.position = new Vector3(0f, 0.5f, 0f);
        Host.Step(3);
        Assert.True(check.IsGrounded);
        // Removing the tile, instead of moving the body away, must also raise Aired, and one step
        // later Aired clears again.
        Object.Destroy(tile);
        Host.Step(2);
        Assert.Equal((false, true), (check.IsGrounded, check.Aired));
        Host.Step();
        Assert.False(check.Aired);

        // A huge 9-unit box made with the "Player" argument overlaps the check. IsGrounded must
        // stay false, so this object does not count as ground.
        Scenes.Box(Scenes.Make("Car", body.transform.position, null, "Player"), new Vector3(9f, 9f, 9f), Vector3.zero, true);
        Host.Step(3);
        Assert.False(check.IsGrounded);
    }

    [Fact]
    public void ABodyOnATileLeavesABoxBesideItSidewaysNotIntoTheTile()
    {
        Host.Reset();
        GameObject body = null;
        Host.Load(() =>
        {
            Scenes.Box(Scenes.Make("Tile", Vector3.zero), new Vector3(4f, 1f, 4f), new Vector3(0f, -0.5f, 0f));
            // The shortest way out of the block is down, into the tile.
            Scenes.Box(Scenes.Make("Block", new Vector3(1f, 0.8f, 1f)), new Vector3(3f, 1.6f, 0.5f), Vector3.zero);
            body = Scenes.Make("Car", new Vector3(0f, 0.5f, 0f));
            Scenes.Add<Rigidbody>(body);
            Scenes.Box(body, new Vector3(2f, 1f, 4f), Vector3.zero);
        });
        Host.Step(3);
        // The block spans x −0.5..2.5, y 0..1.6 and z 0.75..1.25. The body spans x −1..1, y 0..1
        // and z −2..2. Exits are down 1, −z 1.25, −x 1.5 and +z 3.25. Down is ruled out by the
        // tile, so the body must end at z = 0.75 − 2 = −1.25.
        Game.Near(new Vector3(0f, 0.5f, -1.25f), body.transform.position);
    }
}
