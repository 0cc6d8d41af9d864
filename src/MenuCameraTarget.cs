/*
 * Makes this object the camera target through EventManager when it starts, when the manager
 * initializes it and when the game ends. Execute leaves the camera target alone.
 */
using UnityEngine;
using System;

public class MenuCameraTarget : GameComponent
{
    public override void End(Action onEnd = null)
    {
        EventManager.AddCameraTarget.Invoke(transform);
    }

    public override void Execute(Action onSuccess = null)
    {
       
    }

    public override void Initialize()
    {
        EventManager.AddCameraTarget.Invoke(transform);
    }

    #region Unity
    protected override void Start()
    {
        // The camera target is announced before base.Start registers this component with the
        // manager.
        EventManager.AddCameraTarget.Invoke(transform);
        base.Start();
    }

    void Update()
    {

    }
    #endregion Unity
}
