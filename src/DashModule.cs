/*
 * Gives the player up to dashCountWhileAired forward dashes per airtime. BeforeUpdate starts the
 * Dash coroutine on a button press in the air, and the coroutine holds isDashing for dashDuration.
 * While that flag is set, a BeforeFinalMovement handler replaces the player's movement. The dash
 * also switches the main animation track to Dash and back to Idle.
 */
using System.Collections;
using UnityEngine;

public class DashModule : MFPP.PlayerModule
{
    [SerializeField]
    float dashSpeed = 20f;

    [SerializeField]
    float dashDuration = 0.5f;

    [SerializeField]
    string button = "Dash";

    [SerializeField]
    int dashCountWhileAired = 2;

    Vector3 dashDirection = Vector3.forward;
    bool isDashing = false;

    [SerializeField]
    float force = 1f;


    int currentDashCount = 0;


    AnimationModule anim;

    public override void BeforeUpdate()
    {
        // Touching the ground refills the air dashes. The press check below also requires being
        // airborne, so dashes never start on the ground.
        if(Player.IsGrounded)
        {
            currentDashCount = 0;
        }

        if(!Player.IsGrounded && Input.GetButtonDown(button) && !isDashing && currentDashCount < dashCountWhileAired)
        {
            currentDashCount++;
            StartCoroutine(Dash());
        }
    }

    public override void Initialize()
    {
        Player.BeforeFinalMovement += BeforeFinalMovementHandler;

        anim = GetComponent<AnimationModule>();
    }

    private void BeforeFinalMovementHandler(Vector3 movement)
    {
        if(isDashing)
        {
            // Replaces all of the movement, vertical part included; with the default speed a level
            // forward of (0,0,1) gives (0,0,20).
            Player.FinalMovement = dashDirection * dashSpeed;
        }
    }

    private IEnumerator Dash()
    {
        isDashing = true;

        anim.SwitchState(AnimationModule.PlayerStates.Dash);

        // The direction is captured once, so turning mid-dash does not bend it.
        dashDirection = transform.forward;

        yield return new WaitForSeconds(dashDuration);
        isDashing = false;

        anim.SwitchState(AnimationModule.PlayerStates.Idle);
    }
}
