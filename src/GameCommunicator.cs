/*
 * Holds one level-finished callback, set through AddScoreEvent. FinishLevel invokes it with the
 * level index, and LevelManager's end step calls FinishLevel.
 */
using System;
using UnityEngine;

public class GameCommunicator : GameComponent
{
    public Action<int> finishLevel;

    public override void End(Action onEnd = null)
    {
    }

    public override void Execute(Action onSuccess = null)
    {
    }

    public override void Initialize()
    {
    }

    public override void AddScoreEvent(Action<int> addScore)
    {
        finishLevel = addScore;
    }

    public void FinishLevel(int levelIndex)
    {
        finishLevel(levelIndex);
    }
}
