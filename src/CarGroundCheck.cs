/*
 * Tracks the non-player trigger colliders that overlap the car's ground probe. In each physics
 * step it turns that list into a lasting IsGrounded state and into the Grounded and Aired flags.
 * Those two flags are each true for exactly one step, on landing and on leaving the ground. Car
 * reads these flags in its own FixedUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CarGroundCheck : MonoBehaviour
{
    public bool IsGrounded { get; set; }
    public bool Aired { get; set; }
    public bool Grounded { get; set; }

    [SerializeField] private string playerTag = "Player";

    private List<GameObject> collidingObjects = new List<GameObject>();

    private void Awake()
    {
        IsGrounded = false;
        Grounded = false;
        Aired = false;
    }

    private void FixedUpdate()
    {
        // Destroyed objects compare equal to null and can leave without an exit call, so they are
        // purged here; otherwise they would keep the car grounded.
        collidingObjects.RemoveAll(x => x == null);

        // The edge flags are cleared every step, so each one is true only in the step where
        // IsGrounded flips.
        Aired = false;
        Grounded = false;
        if (collidingObjects.Any() && !IsGrounded)
        {
            Grounded = true;
            IsGrounded = true;
        }
        else if (!collidingObjects.Any() && IsGrounded)
        {
            Aired = true;
            IsGrounded = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag(playerTag) && collidingObjects.Any(x => x.gameObject == other.gameObject))
        {
            collidingObjects.Remove(other.gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag(playerTag))
        {
            collidingObjects.Add(other.gameObject);
        }
    }
}
