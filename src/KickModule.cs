/*
 * Performs a kick on button press. The DoKick coroutine sets the overlay animation track to Kick,
 * waits delay seconds, and box-casts ahead along an aim taken from kickAimObject. It calls Hit on
 * each IHittable it touches, then returns the track to Idle. While isKicking is set, a
 * BeforeFinalMovement handler strips horizontal movement, and the same flag blocks a second kick
 * until the first ends. The kick sound plays only when something was hit.
 */
using System.Collections;
using UnityEngine;

public class KickModule : MFPP.PlayerModule
{
    CharacterController characterController;

    [SerializeField]
    float force = 30f;

    [SerializeField]
    Vector3 hitBoxSize = new Vector3(1f, 2f, 1f);

    [SerializeField]
    string kickButton = "Kick";

    [SerializeField]
    float hitBoxDistance = 2f;

    [SerializeField]
    float delay = 0.15f;

    bool isKicking = false;

    [SerializeField]
    CustomClip kickSound;

    [SerializeField]
    Transform kickAimObject;

    AnimationModule anim;

    AudioSource audio;

    public override void Initialize()
    {
        anim = GetComponent<AnimationModule>();
        characterController = GetComponent<CharacterController>();

        audio = gameObject.AddAudioSource();

        Player.BeforeFinalMovement += movement =>
        {
            if(isKicking)
            {
                // Scaling by up keeps only y, so the player stops moving sideways but still falls
                // or rises during the kick.
                Player.FinalMovement = Vector3.Scale(Player.FinalMovement, Vector3.up);
            }
        };
    }

    public override void AfterUpdate()
    {
        if(Input.GetButtonDown(kickButton) && !isKicking)
        {
            StartCoroutine(DoKick());
        }
    }

    private IEnumerator DoKick()
    {
        isKicking = true;

        anim.SwitchState2(AnimationModule.PlayerStates.Kick);

        yield return new WaitForSeconds(delay);

        // The aim is read after the wind-up delay, so it follows where kickAimObject points at the
        // moment of impact.
        Vector3 aim = kickAimObject.forward;

        // This tests only the aim's y component: a level or downward aim is flattened onto the
        // horizontal plane, so kicks can point up but never down.
        if(Vector3.Dot(Vector3.up, Vector3.Scale(aim, Vector3.up)) <= 0)
        {
            aim = kickAimObject.forward.GetPlanarVector();
        }

        bool hitAny = false;

        // The cast starts half the controller height above the transform position.
        var sphereCastStart = transform.position + Vector3.up * (characterController.height / 2f);

        var sphereCastDirection = aim;

        // hitBoxSize is passed as half extents, so the default box is 2 by 4 by 2 units. The box
        // is rotated so its local up points along the aim and is swept hitBoxDistance units.
        RaycastHit[] hits = Physics.BoxCastAll(
                sphereCastStart,
                hitBoxSize,
                sphereCastDirection,
                Quaternion.FromToRotation(Vector3.up, aim),
                hitBoxDistance
            );

        foreach (RaycastHit hit in hits)
        {
            // Skips the kicker's own collider.
            if(hit.transform == this.transform)
            {
                continue;
            }

            GameObject obj = hit.transform.gameObject;

            Vector3 direction = ((hit.transform.position.GetPlanarVector() - this.transform.position.GetPlanarVector()).normalized);

            // The hit direction is the aim with 0.2 added to y before scaling, e.g. aim (0,0,1)
            // with force 30 gives a hit of (0,6,30).
            direction = aim;
            direction.y += 0.2f;

            IHittable hittable = obj.GetComponent<IHittable>();

            if(hittable != null)
            {
                hittable.Hit(direction * force);

                hitAny = true;
            }
        }

        if(hitAny)
        {
            kickSound.Play(audio);
        }

        anim.SwitchState2(AnimationModule.PlayerStates.Idle);

        isKicking = false;
    }
}
