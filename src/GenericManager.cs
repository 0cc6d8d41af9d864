/*
 * Collects components of type T as they announce themselves through EventManager and drives them
 * through Initialize, Begin and End. Each of these runs the matching step on every collected
 * component, then the subclass hook, then records State. Registering the listeners in Awake
 * matters: scene components announce themselves in their Start, which Unity runs after every
 * Awake. Each new component is also wired to end the game and to report score through this
 * manager.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GenericManager<T> : MonoBehaviour where T: GenericComponent<T>
{
    #region Tetrominos
    protected List<T> components;
    #endregion Tetrominos

    public GenericManagerState State;

    #region Unity
    private void Awake()
    {
        State = GenericManagerState.Default;
        components = new List<T>();

        EventManager.AddAddComponentListener<T>(AddComponent);
        EventManager.AddRemoveComponentListener<T>(RemoveComponent);

        _Awake();
    }

    private void Start()
    {
        _Start();
    }
    #endregion Unity


    #region Components Event Listeners
    private void AddComponent(T component)
    {
        // A component can now call End on the manager to finish the game for every component, or
        // Score to broadcast points to all of them.
        component.AddEndGameEvent(End);
        component.AddScoreEvent(Score);

        components.Add(component);

        _AddComponent(component);
    }

    private void RemoveComponent(T component)
    {
        // RemoveAll drops every copy, so a component added twice leaves nothing behind.
        components.RemoveAll(x => x == component);
    }
    #endregion


    #region OnComponents
    #region Init - Begin - End

    [CustomButton("Init")]
    public void Initialize()
    {
        // Components are initialized before _Initialize runs and before State changes.
        components.ForEach(component => { component.Initialize();});

        _Initialize();

        State = GenericManagerState.Initialized;
    }

    [CustomButton("Begin")]
    public void Begin()
    {
        components.ForEach(component => { StartComponent(component); });

        _Begin();

        State = GenericManagerState.Started;

    }

    [CustomButton("End")]
    public void End()
    {
        components.ForEach(component => { EndComponent(component); });

        _End();

        State = GenericManagerState.Ended;
    }
    #endregion  // Init - Begin - End    

    [CustomButton("QuickStart")]
    public void QuickStart()
    {
        // Runs both phases back to back, skipping the menu.
        Initialize();
        Begin();
    }
    #endregion

    public void Exit()
    {
        Application.Quit();
    }

    public void Score(int score)
    {
        // Every component gets the points and decides whether to use them, as ScoreManager does
        // through IsEnabled.
        components.ForEach(t => t.OnScore(score));
    }

    protected void StartComponent(T component)
    {
        // Execute and LateExecute get empty callbacks, and IsEnabled turns true only after both
        // return.
        component.Execute(() => { });
        component.LateExecute(() => { });

        component.IsEnabled = true;
    }

    protected void EndComponent(T component)
    {
        component.End(null);
        // Clearing IsEnabled after End stops, for example, ScoreManager from counting further
        // points.
        component.IsEnabled = false;
    }



    #region AbstractMethods
    protected abstract void _Awake();
    protected abstract void _Start();
    protected abstract void _AddComponent(T component);
    protected abstract void _Initialize();
    protected abstract void _Begin();
    protected abstract void _End();
    #endregion AbstractMethods
}
