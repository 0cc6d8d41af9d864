using UnityEngine;

/// <summary>
/// Lets objects react to being hit by a force.
/// </summary>
public interface IHittable
{
   
    /// <summary>
    /// This method will be called when the object is hit.
    /// </summary>
    /// <param name="force">The force that will be added to this object.</param>
    /// <returns>if the object was hit.</returns>
    bool Hit(Vector3 force);
}
