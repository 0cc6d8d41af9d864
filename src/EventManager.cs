/*
 * Static event hub with two parts. Per-type listener lists carry component registration and
 * removal between GenericComponent and GenericManager. Lazily created UnityEvents handle camera
 * targeting and screen shake. Listeners are stored as plain objects keyed by the exact generic
 * type and cast back to Action<T> when raised. As a result, a component announced as GameComponent
 * reaches only listeners registered for GameComponent, not those registered for a base or derived
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using System;

public class EventManager
{
    #region Tetrominos
    #region AddComponent
    /// <summary>
    /// Each list holds Action&lt;T&gt; delegates for its key type T, stored as object so one
    /// dictionary can hold lists for many types.
    /// </summary>
    static private Dictionary<Type, List<object>> addComponentListeners = new Dictionary<Type, List<object>>();
    static public void AddAddComponentListener<T>(System.Action<T> compenentListener) where T: IGenericComponent
    {
        if(addComponentListeners.ContainsKey(typeof(T)))
        {
            var handlers = addComponentListeners[typeof(T)];

            // Delegate equality compares target and method, so registering the same method of the
            // same instance twice adds it only once.
            if(!handlers.Contains(compenentListener))
            {
                handlers.Add(compenentListener);
            }
        }
        else
        {
            // The first listener for a type creates that type's list.
            addComponentListeners.Add(typeof(T), new List<object>() { compenentListener });
        }
    }

    static public void RemoveAddComponentListener<T>(Action<T> componentListener) where T : IGenericComponent
    {
        if(addComponentListeners.ContainsKey(typeof(T)))
        {
            var handlers = addComponentListeners[typeof(T)];

            // Removal is silently skipped when the type or listener was never registered.
            if(handlers.Contains(componentListener))
            {
                handlers.Remove(componentListener);
            }            
        }
    }

    static public void AddComponent<T>(T component) where T : IGenericComponent
    {
        if (addComponentListeners.ContainsKey(typeof(T)))
        {
            // Listeners run in registration order; with no listener for T the call does nothing.
            addComponentListeners[typeof(T)].ForEach(x => { (x as Action<T>)(component); });
        }
    }
    #endregion AddComponent

    #region RemoveComponent
    static private Dictionary<Type, List<object>> removeComponentListeners = new Dictionary<Type, List<object>>();
    static public void AddRemoveComponentListener<T>(Action<T> compenentListener) where T : IGenericComponent
    {
        if (removeComponentListeners.ContainsKey(typeof(T)))
        {
            var handlers = removeComponentListeners[typeof(T)];

            if (!handlers.Contains(compenentListener))
            {
                handlers.Add(compenentListener);
            }
        }
        else
        {
            removeComponentListeners.Add(typeof(T), new List<object>() { compenentListener });
        }
    }

    static public void RemoveRemoveComponentListener<T>(Action<T> componentListener) where T : IGenericComponent
    {
        if (removeComponentListeners.ContainsKey(typeof(T)))
        {
            var handlers = removeComponentListeners[typeof(T)];

            if (handlers.Contains(componentListener))
            {
                handlers.Remove(componentListener);
            }
        }
    }

    static public void RemoveComponent<T>(T component) where T : IGenericComponent
    {
        if (removeComponentListeners.ContainsKey(typeof(T)))
        {
            removeComponentListeners[typeof(T)].ForEach(x => { (x as Action<T>)(component); });
        }

    }
    #endregion RemoveComponent
    #endregion Tetrominos

    #region EventsAndHandlers
    static private TransformEvent addCameraTarget;
    /// <summary>
    /// Created on first access, so every caller reading this property gets the same instance.
    /// </summary>
    static public TransformEvent AddCameraTarget
    {
        get
        {
            if(addCameraTarget == null)
            {
                addCameraTarget = new TransformEvent();
            }
            return addCameraTarget;
        }
    }

    static private TransformEvent removeCameraTarget;
    static public TransformEvent RemoveCameraTarget
    {
        get
        {
            if (removeCameraTarget == null)
            {
                removeCameraTarget = new TransformEvent();
            }
            return removeCameraTarget;
        }
    }

    static private UnityEvent shakeScreen;
    /// <summary>
    /// Created lazily, the same way as the camera target events.
    /// </summary>
    static public UnityEvent ShakeScreen
    {
        get
        {
            if (shakeScreen == null)
            {
                shakeScreen = new UnityEvent();
            }
            return shakeScreen;
        }
    }
    #endregion EventsAndHandlers
}
