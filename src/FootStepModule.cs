/*
 * Plays a footstep clip on each footstep event from the player. It uses a pool of eight audio
 * sources added in Initialize, so up to eight steps can overlap.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FootStepModule : MFPP.PlayerModule
{
    [SerializeField]
    private CustomClip footsteps;

    private List<AudioSource> sources;

    public override void Initialize()
    {
        sources = new List<AudioSource>();

        for(int i = 0; i < 8; i++)
        {
            sources.Add(gameObject.AddAudioSource());
        }

        Player.OnFootstep += () =>
        {
            // Picks the first source that is not currently playing.
            var source = sources.Where(x => !x.isPlaying).FirstOrDefault();
            footsteps.Play(source);
        };
    }

}
