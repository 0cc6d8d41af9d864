/*
 * Marker field attribute that carries no data of its own.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {
    }
}
