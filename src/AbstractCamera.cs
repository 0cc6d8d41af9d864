/*
 * Contract for cameras that follow a changeable set of target transforms at an offset.
 */
using UnityEngine;

public abstract class AbstractCamera : MonoBehaviour
{
    public abstract void AddTarget(Transform target);
    public abstract void RemoveTarget(Transform target);
    
    public abstract void SetOffset(Vector3 offset);
}
