/*
 * Adds a helper point, kept two units ahead of this object, to the scene's camera targets or
 * removes it, depending on target type and lifecycle stage. Initialize adds it for Menu and
 * removes it for other types except EndGameMenu. Execute adds it only for the enum's default
 * value. End adds it for Menu and EndGameMenu and removes it otherwise.
 */
using System;
using UnityEngine;

public class CameraTarget : GameComponent
{
    public CameraTargetType targetType;
    AbstractCamera _camera;
    Transform _targetToAdd;

    public override void End(Action onEnd = null)
    {
        if(targetType == CameraTargetType.Menu || targetType == CameraTargetType.EndGameMenu)
        {
            _camera.AddTarget(_targetToAdd);
        }
        else
        {
            _camera.RemoveTarget(_targetToAdd);
        }
        
    }

    public override void Execute(Action onSuccess = null)
    {
        // default(CameraTargetType) is the enum's zero value, which is its first member unless
        // values are set explicitly.
        if(targetType == default(CameraTargetType))
        {
            _camera.AddTarget(_targetToAdd);
        }
        else
        {
            _camera.RemoveTarget(_targetToAdd);
        }
    }

    public override void Initialize()
    {
        if (targetType == CameraTargetType.Menu)
        {
            _camera.AddTarget(_targetToAdd);
        }
        else if (targetType != CameraTargetType.EndGameMenu)
        {
            _camera.RemoveTarget(_targetToAdd);
        }
    }

    protected override void Start()
    {
        _camera = FindObjectOfType<AbstractCamera>();
        _targetToAdd = new GameObject().transform;
        base.Start();
    }

    void Update()
    {
        _targetToAdd.position = transform.position + Vector3.forward * 2f;
    }
}
