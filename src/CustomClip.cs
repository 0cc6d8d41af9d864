using System;
using UnityEngine;

/// <summary>
/// A clip with the volume it plays at and whether it loops.
/// </summary>
[Serializable]
public class CustomClip
{
    public AudioClip Clip;
    public float Volume = 1f;
    public bool Loop = false;

    /// <summary>
    /// Sets the clip, volume and loop on the source and plays it. A null source plays nothing.
    /// </summary>
    public void Play(AudioSource source)
    {
        if (source == null)
        {
            return;
        }

        source.clip = Clip;
        source.volume = Volume;
        source.loop = Loop;
        source.Play();
    }

    public void Play(Vector3 position)
    {
        AudioSource.PlayClipAtPoint(Clip, position, Volume);
    }
}
