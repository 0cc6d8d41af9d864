/*
 * Declares enums for a manager's lifecycle and for camera target kinds.
 */
using UnityEngine;

public enum GenericManagerState
{
    Default,
    Initialized,
    Started,
    Ended
}

public enum CameraTargetType
{
    InGame,
    EndGameMenu,
    Menu
}
