/*
 * Calls the end-game callback from AddEndGameEvent when a collider tagged with playerTag enters
 * this trigger while the component is enabled. The lifecycle overrides do nothing.
 */
using System;
using UnityEngine;

public class FinishLine : GameComponent
{
    private Action endGame;
    [SerializeField]
    private string playerTag = "Player";

    public override void End(Action onEnd = null)
    {
    }

    public override void Execute(Action onSuccess = null)
    {
    }

    public override void Initialize()
    {
    }

    /// <summary>
    /// Replaces any earlier callback rather than adding to it.
    /// </summary>
    public override void AddEndGameEvent(Action endGameFn)
    {
        endGame = endGameFn;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!IsEnabled)
        {
            return;
        }

        if (other.CompareTag(playerTag))
        {
            endGame();
        }
    }
}
