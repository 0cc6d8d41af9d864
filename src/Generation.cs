/*
 * Gathers the generators on this object and its children at Start, and on Initialize rebuilds the
 * level by running each one in turn.
 */
using System.Collections.Generic;
using UnityEngine;

public class Generation : GameComponent
{
    List<IGenerateComponent> generationComponents = new List<IGenerateComponent>();

    public override void End(System.Action onEnd = null)
    {
    }

    public override void Execute(System.Action onSuccess = null)
    {
    }

    public override void Initialize()
    {
        generationComponents.ForEach(x =>
        {
            // Clear comes first, since Generate only adds to the tracked objects.
            x.Clear();
            x.Generate();
        });
    }

    protected override void Start()
    {
        generationComponents.AddRange(gameObject.GetComponentsInChildren<IGenerateComponent>());
        base.Start();
    }

}
