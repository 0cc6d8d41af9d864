/*
 * Holds the score in a static field, which Initialize resets to zero and OnScore adds to only
 * while the manager has this component enabled.
 */
using UnityEngine;
using System;

public class ScoreManager : GameComponent
{
    /// <summary>
    /// Static, so ScoreListener can read it without a reference to this component.
    /// </summary>
    public static int Score = 0;

    public override void End(Action onEnd = null)
    {
        
    }

    public override void Execute(Action onSuccess = null)
    {
        
    }

    public override void Initialize()
    {
        Score = 0;
    }

    public override void OnScore(int score)
    {
        if (IsEnabled)
        {
            Score += score;
        }
    }
}
