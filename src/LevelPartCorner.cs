/*
 * Marks a GameObject with a corner type through its Type field.
 */
using UnityEngine;

public class LevelPartCorner : MonoBehaviour
{
    public CornerType Type;
}
