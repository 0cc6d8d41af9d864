/*
 * Base for components a GenericManager drives. Start announces the component through EventManager
 * as type T, and OnDestroy withdraws it. The abstract and empty virtual hooks are what the manager
 * calls in each phase. The manager sets IsEnabled to true after Execute and to false after End.
 */
using UnityEngine;
using System;

public abstract class GenericComponent<T> : MonoBehaviour, IGenericComponent where T : class, IGenericComponent
{
    public bool IsEnabled { get; set; }

    #region Unity

    protected virtual void Start()
    {
        // The as cast gives null if the concrete class is not a T. Subclasses overriding Start
        // must call this base to register.
        EventManager.AddComponent<T>(this as T);
    }

    #endregion Unity


    public abstract void Initialize();

    public abstract void Execute(Action onSuccess = null);

    public abstract void End(Action onEnd = null);

    public virtual void AddScoreEvent(Action<int> addScore)
    {

    }

    public virtual void OnScore(int score)
    {

    }

    public virtual void AddEndGameEvent(Action endGameFn)
    {

    }

    public virtual void LateExecute(Action onSuccess = null)
    {
    }

    protected virtual void OnDestroy()
    {
        EventManager.RemoveComponent<T>(this as T);
    }
}
