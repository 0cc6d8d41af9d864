/*
 * A LevelComponent whose End and Execute do nothing, while Initialize only prints a message to the
 * console.
 */
using UnityEngine;

public class TestComponent : LevelComponent {

    public override void End(System.Action onEnd = null)
    {
        
    }

    public override void Execute(System.Action onSuccess = null)
    {
        
    }

    public override void Initialize()
    {
        print("insanity");
    }

    protected override void Start()
    {
        base.Start();
    }
}
