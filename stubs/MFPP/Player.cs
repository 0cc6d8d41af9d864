// Stand-in for MFPP, the first-person player controller the game's modules plug into: a small
// working controller on a CharacterController, written from the modules' calls.
using System;
using UnityEngine;

namespace MFPP
{
    [Serializable]
    public class MovementSettings
    {
        public float Speed = 5f;
        public bool HasAirControl = true;
    }

    public class Player : MonoBehaviour
    {
        public MovementSettings Movement = new MovementSettings();
        public float JumpSpeed = 5f;
        public float StepLength = 1.5f;

        public Vector3 InputVectorRaw { get; private set; }
        public Vector3 InputVector { get; private set; }
        public bool IsGrounded { get; private set; }
        public Vector3 FinalMovement { get; set; }

        /// <summary>Raised with the movement before the move; handlers may change FinalMovement.</summary>
        public event Action<Vector3> BeforeFinalMovement;
        public event Action<Vector3> OnLanded;
        public event Action OnAired;
        public event Action OnFootstep;

        CharacterController controller;
        PlayerModule[] modules;
        float stepped;

        void Start()
        {
            controller = GetComponent<CharacterController>();
            modules = GetComponents<PlayerModule>();
            foreach (PlayerModule module in modules)
            {
                module.Player = this;
                module.Initialize();
            }
        }

        void Update()
        {
            foreach (PlayerModule module in modules) module.BeforeUpdate();

            InputVectorRaw = new Vector3(Input.GetAxisRaw("Horizontal"), 0f, Input.GetAxisRaw("Vertical"));
            InputVector = transform.rotation * Vector3.ClampMagnitude(InputVectorRaw, 1f);

            // On the ground the input sets the velocity; in the air the last one goes on.
            Vector3 movement = FinalMovement;
            if (IsGrounded)
            {
                movement = InputVector * Movement.Speed + (Input.GetButtonDown("Jump") ? Vector3.up * JumpSpeed : Vector3.zero);
            }
            movement += Physics.gravity * Time.deltaTime;

            FinalMovement = movement;
            BeforeFinalMovement?.Invoke(movement);

            Vector3 before = transform.position;
            controller.Move(FinalMovement * Time.deltaTime);

            bool wasGrounded = IsGrounded;
            IsGrounded = controller.isGrounded;
            if (IsGrounded && !wasGrounded) OnLanded?.Invoke(FinalMovement);
            if (!IsGrounded && wasGrounded) OnAired?.Invoke();

            if (IsGrounded)
            {
                Vector3 moved = transform.position - before;
                stepped += new Vector3(moved.x, 0f, moved.z).magnitude;
                if (stepped >= StepLength)
                {
                    stepped -= StepLength;
                    OnFootstep?.Invoke();
                }
            }

            foreach (PlayerModule module in modules) module.AfterUpdate();
        }
    }

    public abstract class PlayerModule : MonoBehaviour
    {
        public Player Player { get; set; }

        public virtual void Initialize() { }
        public virtual void BeforeUpdate() { }
        public virtual void AfterUpdate() { }
    }
}
