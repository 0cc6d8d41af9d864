/*
 * Asset of tuning values for an isometric camera, created from the Data menu. The values set here
 * are defaults.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsometricCameraData", menuName = "Data/IsometricCameraData")]
public class IsometricCameraData : ScriptableObject
{
    public float MoveSpeed = 4f;
    public float ZoomOutSpeed = 4f;
    public float ZoomInSpeed = 0.6f;
    public float Treshold = 0.1f;
    public float MinSize = 25;
    public float ScaleOffset = 3.5f;
    public Vector3 Rotation = new Vector3(90, 0, 0);
}
