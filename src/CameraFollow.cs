/*
 * Keeps the camera behind whatever transform was last announced through
 * EventManager.AddCameraTarget, and pulls it closer when geometry lies between pivot and camera.
 * Each LateUpdate finds the nearest blocking hit along the line to the ideal spot, smooths the
 * distance toward it and copies the target's rotation.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform Target;

    [SerializeField]
    private CameraData data;

    private float currentDistance;
    private float targetDistance;

    #region Unity
    private void Awake()
    {
        if (data == null)
        {
            // Without an assigned asset, the settings come from a resource named CameraData, which
            // Awake reads right away.
            data = Resources.Load<CameraData>("CameraData");
        }

        currentDistance = data.OffsetPosition.z;
        targetDistance = data.OffsetPosition.z;

        // The most recently announced transform wins; nothing else in this class changes the
        // target.
        EventManager.AddCameraTarget.AddListener(targetTransform =>
        {
            Target = targetTransform;
        });
    }

    /// <summary>
    /// LateUpdate runs after the frame's Update calls, so the target has already moved.
    /// </summary>
    private void LateUpdate()
    {
        if (!Target)
        {
            return;
        }

        Vector3 pivot = Target.position + Vector3.up * data.OffsetPosition.y;
        // With the default z of -10 this point is 10 units behind the target's forward axis.
        Vector3 offset = Vector3.forward * data.OffsetPosition.z;
        Vector3 desiredPosition = pivot + Target.rotation * offset;

        Ray ray = new Ray(pivot, (desiredPosition - pivot).normalized);
        Vector3? blockingPoint = null;

        // RaycastAll results are unordered, so each qualifying hit is kept only when it is nearer
        // than the one kept before.
        foreach (RaycastHit hit in Physics.RaycastAll(ray, Vector3.Distance(pivot, desiredPosition)))
        {
            // The target, the camera itself and colliders with ignored tags never count as
            // blocking.
            if (hit.transform != Target
                && hit.transform != transform
                && !data.IgnoreTags.Contains(hit.transform.tag)
                && Vector3.Distance(pivot, hit.point) < Vector3.Distance(pivot, blockingPoint ?? desiredPosition))
            {
                blockingPoint = hit.point;
            }
        }

        targetDistance = Vector3.Distance(pivot, desiredPosition);

        if (blockingPoint.HasValue)
        {
            targetDistance = Vector3.Distance(pivot, blockingPoint.Value);
        }

        // t is MoveSpeed times frame time, e.g. 50 × 0.016 = 0.8 of the gap closed per frame.
        // Mathf.Lerp clamps t to 1, so at 0.02 seconds or more per frame the distance snaps.
        currentDistance = Mathf.Lerp(currentDistance, targetDistance, data.MoveSpeed * Time.deltaTime);

        // The distance is applied backward along the target's forward axis.
        Vector3 currentOffset = Vector3.forward * -1f * currentDistance;
        desiredPosition = pivot + Target.rotation * currentOffset;

        transform.position = desiredPosition;
        transform.rotation = Target.rotation;
    }
    #endregion Unity
}
