/*
 * Reshapes the player's movement while airborne through a BeforeFinalMovement handler. Input
 * steers the horizontal part when air control is on. The result is capped at the movement speed
 * and then slowed toward zero, while the vertical part is left as it was.
 */
using UnityEngine;

public class InAirModule : MFPP.PlayerModule
{
    [SerializeField]
    float force = 1f;

    [SerializeField]
    float deaccelleration = 2f;

    public override void Initialize()
    {
        Player.BeforeFinalMovement += BeforeFinalMovementHandler;
    }

    private void BeforeFinalMovementHandler(Vector3 movement)
    {
        if(!Player.IsGrounded)
        {
            Vector3 planarMovement = movement.GetPlanarVector();

            if (Player.Movement.HasAirControl)
            {
                planarMovement += Player.InputVector * Time.deltaTime * force;
            }

            planarMovement = Vector3.ClampMagnitude(planarMovement, Player.Movement.Speed);

            // Deceleration scales with speed relative to the cap: with Speed 10, a planar speed of
            // 5 gives 0.5 and slows by 2 × 0.5 = 1 unit per second.
            float normalizedmagnitude = planarMovement.magnitude / Player.Movement.Speed;

            planarMovement = Vector3.MoveTowards(planarMovement, Vector3.zero, deaccelleration * normalizedmagnitude * Time.deltaTime);

            // Only x and z are replaced, so gravity and jump velocity in y pass through.
            movement.x = planarMovement.x;
            movement.z = planarMovement.z;

            Player.FinalMovement = movement;
        }
    }
}
