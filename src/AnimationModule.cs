/*
 * Drives the player's Animator from two independent state tracks. State sets the bool for the main
 * pose and gates CanInteract and CanMove. State2 is an overlay track that leaves the animator
 * untouched for Idle. Other modules call SwitchState or SwitchState2 around timed actions,
 * Initialize ties the main track to the player's air and landing events, and AfterUpdate feeds raw
 * input into the blend parameters every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationModule : MFPP.PlayerModule
{
    #region Props
    /// <summary>
    /// Maps each state to the animator bool it toggles, with Idle using "Default". A state missing
    /// here would make the lookups in SwitchState and SwitchState2 throw.
    /// </summary>
    readonly Dictionary<PlayerStates, string> AnimationStateMapper = new Dictionary<PlayerStates, string>()
    {
         { PlayerStates.Idle, "Default" },
        { PlayerStates.Jump, "Jump" },
        { PlayerStates.Fall, "Fall" },
        { PlayerStates.Stomp, "Stomp" },
        { PlayerStates.Dash, "Dash" },
        { PlayerStates.Kick, "Kick" },
    };

    public enum PlayerStates
    {
        Idle, // run, walk
        Jump,
        Fall,
        Dash,
        Stomp,
        Kick,
    }

    public PlayerStates State = PlayerStates.Idle;
    public PlayerStates State2 = PlayerStates.Idle;

    /// <summary>
    /// Only Idle allows interaction. Movement is also allowed in the air (Jump, Fall) but not while
    /// the main track is in Dash, Stomp or Kick.
    /// </summary>
    public bool CanInteract => State == PlayerStates.Idle;
    public bool CanMove => State == PlayerStates.Idle || State == PlayerStates.Fall || State == PlayerStates.Jump;


    [SerializeField]
    Animator _anim;

    [HideInInspector]
    public Vector3 Move = Vector3.zero;
    #endregion Props


    #region Unity
    void Start()
    {
        SwitchState(PlayerStates.Idle);
    }
    #endregion Unity


    #region PlayerModule
    public override void Initialize()
    {
        this.Player.OnAired += () =>
        {
            SwitchState(PlayerStates.Fall);
        };

        this.Player.OnLanded += velocity =>
        {
            SwitchState(PlayerStates.Idle);
        };
    }

    public override void AfterUpdate()
    {
        Vector3 inputRaw = Player.InputVectorRaw;
        // Forward input goes to Speed and sideways input to Direction, e.g. raw input (0.5, 0, 1)
        // sets Speed 1 and Direction 0.5.
        _anim.SetFloat("Speed", inputRaw.z);
        _anim.SetFloat("Direction", inputRaw.x);
    }

    /// <summary>
    /// Turns off the old state's bool before setting the new one, so only one main-track bool is on
    /// at a time. Returns true only when the state actually changed, and false without an animator
    /// or when asked for the current state.
    /// </summary>
    public bool SwitchState(PlayerStates state)
    {
        if (_anim == null)
        {
            return false;
        }

        if(State != state)
        {
            _anim.SetBool(AnimationStateMapper[State], false);
            _anim.SetBool(AnimationStateMapper[state], true);
            State = state;
            return true;
        }

        return false;

    }

    public bool SwitchState2(PlayerStates state)
    {
        if (_anim == null)
        {
            return false;
        }

        if (State2 != state)
        {
            // Idle has no bool on this track, so going from Kick to Idle only clears "Kick" and
            // going from Idle to Kick only sets it.
            if(State2 != PlayerStates.Idle)
                _anim.SetBool(AnimationStateMapper[State2], false);

            if(state != PlayerStates.Idle)
                _anim.SetBool(AnimationStateMapper[state], true);

            State2 = state;
            return true;
        }

        return false;
    }
    #endregion PlayerModule
}
