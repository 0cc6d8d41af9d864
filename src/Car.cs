/*
 * Drives a car forward on its own each physics step while it is on the ground, bounces it sideways
 * off objects tagged Movable, and caps its planar speed. Start caches the rigidbody, the child
 * CarGroundCheck, two audio sources and the starting pose. Initialize later restores that pose,
 * and End stops the motion. FixedUpdate reads two ground flags: Grounded, which is set only in the
 * step of landing, and IsGrounded, which holds while in contact. Explode calls the callback stored
 * by AddEndGameEvent, so that method must have run first.
 */
using System;
using System.Linq;
using UnityEngine;

public class Car : GameComponent
{
    [Header("General Settings")]
    [SerializeField] private bool towardsGoal = false;
    [SerializeField] private Vector3 goalDirection = Vector3.forward;

    [Header("Effects settings")]
    [SerializeField] private GameObject crashVisualEffectsPrefab;
    
    [SerializeField] private CustomClip crashSoundEffects;
    [SerializeField] private CustomClip engineSound;
    [SerializeField] private CustomClip bumpSound;
    [SerializeField] private CustomClip driftSound;

    [SerializeField] private AnimationCurve engineSoundCurve;
    private AudioSource engineSoundSource;
    private AudioSource driftSoundSource;

    [Header("Physics settings")]
    [SerializeField] private Vector3 bounceDirectionAddition = new Vector3(0, 0.3f, 0);
    [SerializeField] private float bounceVelocityMultiplier = 3f;
    [SerializeField] private float forwardForce = 10f;
    [SerializeField] private float bounceDuration = 0.3f;
    [SerializeField] private float rotationSpeed = 10f;
    [SerializeField] private float maxPlanarSpeed = 15;
    [SerializeField] private float bonusGravityForce = 2;
    [SerializeField] private float angularVelocityCorrectionRate = 0.5f;
    [SerializeField] private float bumpForce = 10f;
    [SerializeField] private float explodeForce = 50f;
    [SerializeField] private float driftSoundDuration = 0.4f;
    /// <summary>
    /// Overwritten in Start with the volume the drift clip's Play gave its source; this is the
    /// level restored on each landing.
    /// </summary>
    private float driftSoundVolume = 0.6f;

    private Vector3 currentVelocity = Vector3.zero;
    private Vector3 curVel = Vector3.zero;
    private Quaternion forwardRotation = Quaternion.identity;
    private bool inControl = true;
    private Vector3 originalPosition = Vector3.zero;
    private Quaternion originalRotation = Quaternion.identity;
    
    private Rigidbody rb;
    private CarGroundCheck groundCheck;
    private bool isBouncing = false;

    /// <summary>
    /// Captured in Start so that Initialize can undo Explode, which releases every constraint.
    /// </summary>
    private RigidbodyConstraints originalConstraints = RigidbodyConstraints.FreezeAll;

    Action endGame;
    
    public static bool GO { get; set; }

    protected override void Start()
    {
        GO = true;
        rb = GetComponent<Rigidbody>();
        groundCheck = transform.GetComponentInChildren<CarGroundCheck>();
        engineSoundSource = gameObject.AddAudioSource(false);
        engineSound.Play(engineSoundSource);
        driftSoundSource = gameObject.AddAudioSource(false);
        driftSound.Play(driftSoundSource);

        // The drift clip keeps playing and only its volume changes: it starts muted here, jumps to
        // full on landing and then fades.
        driftSoundVolume = driftSoundSource.volume;
        driftSoundSource.volume = 0f;

        originalPosition = transform.position;
        originalRotation = transform.rotation;
        originalConstraints = rb.constraints;

        base.Start();
    }

    private void FixedUpdate()
    {
        // Fades at driftSoundVolume / driftSoundDuration per second; for example 0.6 / 0.4 = 1.5
        // per second, which takes a full 0.6 to zero in 0.4 s.
        driftSoundSource.volume = Mathf.MoveTowards(driftSoundSource.volume, 0f, (driftSoundVolume / driftSoundDuration) * Time.deltaTime);
        // The curve input is planar speed as a fraction of the cap; for example 7.5 / 15 gives
        // 0.5. The clamp at the end of the previous step keeps this at or below 1.
        engineSoundSource.volume = engineSoundCurve.Evaluate(rb.velocity.GetPlanarVector().magnitude / maxPlanarSpeed);
        if (IsEnabled)
        {
            // Grounded is true only in the step of landing, so this gives one burst of drift sound
            // per landing.
            if (groundCheck.Grounded)
            {
                inControl = true;
                driftSoundSource.volume = driftSoundVolume;
            }
            
            // A landing ends a bounce, which returns the car to normal driving below.
            if (groundCheck.Grounded && isBouncing)
            {
                isBouncing = false;
            }

            // Damps spin toward zero over about angularVelocityCorrectionRate seconds;
            // currentVelocity holds SmoothDamp's state between steps.
            rb.angularVelocity = Vector3.SmoothDamp(rb.angularVelocity, Vector3.zero, ref currentVelocity, angularVelocityCorrectionRate);

            // While bouncing, the car does not drive; it only turns toward the sideways direction
            // chosen in OnCollisionStay.
            if (isBouncing)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, forwardRotation, rotationSpeed * Time.deltaTime);
            }
            else
            {
                if (groundCheck.IsGrounded)
                {
                    // Adds Physics.gravity again on top of the forward push, so a grounded car is
                    // pressed down harder.
                    rb.AddForce(forwardForce * transform.forward + Physics.gravity, ForceMode.Acceleration);

                    // Turns the velocity toward the facing direction at its current speed,
                    // smoothed over about 0.1 s. Only the planar part of the result is kept, and
                    // the old vertical part is added back, so steering never changes vertical
                    // motion.
                    rb.velocity = Vector3.SmoothDamp(rb.velocity, transform.forward * rb.velocity.magnitude, ref curVel, 0.1f)
                                    .GetPlanarVector() +
                                  Vector3.Scale(Vector3.up, rb.velocity);
                }
            }
        }

        // This runs even when the car is disabled: a falling, airborne car gets extra downward
        // acceleration.
        if (!groundCheck.IsGrounded)
        {
            if (rb.velocity.y < 0f)
            {
                rb.AddForce(Vector3.down * bonusGravityForce, ForceMode.Acceleration);
            }
        }

        // Only planar speed is capped; for example, a planar (20, 0, 0) becomes (15, 0, 0) with
        // the default cap, and vertical speed is untouched.
        Vector3 planarVelocity = rb.velocity.GetPlanarVector();
        rb.velocity = Vector3.ClampMagnitude(planarVelocity, maxPlanarSpeed) + Vector3.Scale(Vector3.up, rb.velocity);
    }

    /// <summary>
    /// Ignored while airborne, so bounces start only from ground contact. While the car stays
    /// grounded and touching, each contact step sets the bounce velocity again and spawns the
    /// effects again.
    /// </summary>
    private void OnCollisionStay(Collision other)
    {
        if (!groundCheck.IsGrounded)
        {
            return;
        }

        if (other.gameObject.tag == "Movable")
        {
            // The contact normals are summed and normalized into one average direction, and the
            // contact points are averaged for the effect position.
            Vector3 normal = other.contacts.Select(x => x.normal).Aggregate((actual, current) => actual += current).normalized;
            Vector3 position = other.contacts.Select(x => x.point).Aggregate((actual, current) => actual += current) / other.contacts.Count();

            Vector3 planarNormal = normal.GetPlanarVector().normalized;
            
            // These are the two directions along the surface. For a planar normal (1,0,0), left is
            // (0,0,-1) and right is (0,0,1).
            Vector3 left = Quaternion.Euler(0, 90, 0) * planarNormal;
            Vector3 right = Quaternion.Euler(0, -90, 0) * planarNormal;

            // The tangent closer to the travel direction, or to the fixed goal direction, wins,
            // and a tie picks right. With forward (0,0,1) and the normal above, dotLeft is -1 and
            // dotRight is 1, so the car slides right.
            Vector3 forward = towardsGoal ? goalDirection : rb.velocity.normalized;
            
            float dotLeft = Vector3.Dot(forward, left);
            float dotRight = Vector3.Dot(forward, right);

            Vector3 mainDirection = left;

            if (dotRight >= dotLeft)
            {
                mainDirection = right;
            }

            // Blends the tangent, the contact normal and the upward lift into one direction. For
            // example, (0,0,1) + (1,0,0) + (0,0.3,0) gives (1, 0.3, 1), which is normalized so the
            // bounce speed equals bounceVelocityMultiplier.
            Vector3 direction = (mainDirection + planarNormal + bounceDirectionAddition).normalized;

            // FixedUpdate's lerp uses this rotation to turn the car along the surface while the
            // bounce lasts.
            forwardRotation = Quaternion.LookRotation(mainDirection, Vector3.up);
            
            isBouncing = true;
            rb.velocity = direction * bounceVelocityMultiplier;

            EventManager.ShakeScreen.Invoke();
            
            crashSoundEffects.Play(position);

            GameObject crashInstance = Instantiate(crashVisualEffectsPrefab);
            crashInstance.transform.forward = planarNormal;
            crashInstance.transform.position = position;
        }
    }

    /// <summary>
    /// A VelocityChange impulse pops the car upward by bumpForce, whatever its mass.
    /// </summary>
    public void Bump()
    {
        rb.AddForce(Vector3.up * bumpForce, ForceMode.VelocityChange);
        inControl = false;
        
        bumpSound.Play(transform.position);
    }
    
    /// <summary>
    /// Runs the end-game callback first, then frees all constraints so the car can tumble under the
    /// upward impulse.
    /// </summary>
    public void Explode()
    {
        endGame();
        rb.constraints = RigidbodyConstraints.None;
        rb.AddForce(Vector3.up * explodeForce, ForceMode.VelocityChange);
        inControl = false;
        
        bumpSound.Play(transform.position);
    }

    public override void AddEndGameEvent(Action endGameFn)
    {
        endGame = endGameFn;
    }

    /// <summary>
    /// Restores the pose and constraints captured in Start, so Start must have run before this.
    /// </summary>
    public override void Initialize()
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.constraints = originalConstraints;

        transform.position = originalPosition;
        transform.rotation = originalRotation;
    }

    public override void Execute(Action onSuccess=null)
    {
    }

    /// <summary>
    /// Stops motion but keeps the current pose and constraints; Initialize is what restores the
    /// pose.
    /// </summary>
    public override void End(Action onEnd = null)
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }
}
