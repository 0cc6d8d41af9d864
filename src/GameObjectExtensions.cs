using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Adds an AudioSource that does not play on awake, 2D or 3D.
    /// </summary>
    public static AudioSource AddAudioSource(this GameObject gameObject, bool is2D = true)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.spatialBlend = is2D ? 0f : 1f;
        return source;
    }
}
