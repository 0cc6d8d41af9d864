/*
 * Level-scoped component type that LevelManager manages. Its lifecycle overrides all do nothing.
 */
using System;
using UnityEngine;

public class LevelComponent : GenericComponent<LevelComponent>
{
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
