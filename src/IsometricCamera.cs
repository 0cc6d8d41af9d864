using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Looks down on its targets, easing toward their centre and sizing its view to hold them all.
/// </summary>
public class IsometricCamera : AbstractCamera
{
    [SerializeField]
    private IsometricCameraData data;

    private List<Transform> targets = new List<Transform>();
    private Vector3 offset = Vector3.zero;
    // The eased position, before the offset is added.
    private Vector3 position;
    private Camera camera;

    #region Unity
    private void Awake()
    {
        if (data == null)
        {
            data = Resources.Load<IsometricCameraData>("IsometricCameraData");
        }

        camera = GetComponent<Camera>();
        position = transform.position;
    }

    private void LateUpdate()
    {
        if (targets.Count == 0)
        {
            return;
        }

        transform.rotation = Quaternion.Euler(data.Rotation);

        Vector3 centre = targets.Aggregate(Vector3.zero, (sum, target) => sum + target.position) / targets.Count;
        position = Vector3.Lerp(position, new Vector3(centre.x, position.y, centre.z), data.MoveSpeed * Time.deltaTime);
        transform.position = position + offset;

        float size = Mathf.Max(data.MinSize, targets.Max(target => Vector3.Distance(target.position.GetPlanarVector(), centre.GetPlanarVector())) + data.ScaleOffset);
        float difference = size - camera.orthographicSize;

        if (Mathf.Abs(difference) > data.Treshold)
        {
            float speed = difference > 0f ? data.ZoomOutSpeed : data.ZoomInSpeed;
            camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, size, speed * Time.deltaTime);
        }
    }
    #endregion Unity

    #region AbstractCamera
    public override void AddTarget(Transform target)
    {
        if (!targets.Contains(target))
        {
            targets.Add(target);
        }
    }

    public override void RemoveTarget(Transform target)
    {
        targets.Remove(target);
    }

    public override void SetOffset(Vector3 offset)
    {
        this.offset = offset;
    }
    #endregion AbstractCamera
}
