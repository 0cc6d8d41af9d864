/*
 * Asset holding the follow camera's settings: tags whose colliders never block it, the pivot
 * height and distance offset, and the smoothing rate.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CameraData", menuName = "LD42/CameraData")]
public class CameraData : ScriptableObject
{
    public List<string> IgnoreTags = new List<string>();
    public Vector3 OffsetPosition = new Vector3(0f, 1.5f, -10f);
    public float MoveSpeed = 50f;
}
