using UnityEngine;
public static class Vector3Extensions
{
    /// <summary>
    /// Gets the X and Z values of the vector.
    /// </summary>
    /// <param name="input">The original vector</param>
    public static Vector3 GetPlanarVector(this Vector3 input)
    {
        // Drops the height, e.g. (3, 5, 2) becomes (3, 0, 2). The result is not normalized.
        return Vector3.Scale(input, new Vector3(1, 0, 1));
    }

}
