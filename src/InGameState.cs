/*
 * Lists in-game phases, starting from None before initialization.
 */
using UnityEngine;

public enum InGameState
{
    None,
    Initialized,
    InGame,
    EndGame,
}
