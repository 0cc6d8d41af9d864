/*
 * Holds level-building settings: part prefabs, a road width of 4 and 8 start rows by default. The
 * lifecycle overrides do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : GameComponent
{
    public List<LevelPart> LevelPartPrefabs;
    public int RoadWidth = 4;
    public int StartRows = 8;

    public override void End(Action onEnd = null)
    {
    }

    public override void Execute(Action onSuccess = null)
    {
    }

    public override void Initialize()
    {
    }
}
