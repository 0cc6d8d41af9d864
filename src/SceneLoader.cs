/*
 * Loads the listed scenes additively, one at a time in SceneIndex order from 0. Each score report
 * from the current LevelManager moves to the next scene, and when no entry matches the index, the
 * end-game callback runs. While the loader is started, Update keeps the found level running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class SceneData
{
    /// <summary>
    /// Entries are found by exact match, so a gap ends the run. With indices 0, 1 and 3, the run
    /// ends after scene 1.
    /// </summary>
    public int SceneIndex;
    public string SceneName;
}

public class SceneLoader : GameComponent
{
    // Road
    public List<SceneData> Scenes;
    
    // For scenes loading
    private int currentSceneIndex;

    private LevelManager currentLevelManager;

    private bool isStarted;

    Action endGame;

    public override void OnScore(int score)
    {
        // The level that reported is done; it is not ended again.
        currentLevelManager = null;
        LoadScene();
    }


    public override void AddEndGameEvent(Action endGameFn)
    {
        endGame = endGameFn;
    }

    public override void End(Action onEnd = null)
    {
        isStarted = false;
    }

    public override void Execute(Action onSuccess=null)
    {
        isStarted = true;
    }

    public override void Initialize()
    {
        // If a level is still current, LoadScene ends that level instead, and its score report
        // then triggers the load.
        currentSceneIndex = 0;

        LoadScene();
    }

    private void Update()
    {
        // Each frame, a level that is not in the Started state is quick-started again.
        if (isStarted && currentLevelManager != null && currentLevelManager.State != GenericManagerState.Started)
        {
            currentLevelManager.QuickStart();
        }
    }

    private void LoadScene()
    {
        // Ending the current level reports its score, and that report loads the next one.
        if (currentLevelManager != null)
        {
            currentLevelManager.End();
            return;
        }
        
        if (Scenes.Any(x => x.SceneIndex == currentSceneIndex))
        {
            // If several entries share this index, the first one is used.
            var loadGameAsync = SceneManager.LoadSceneAsync(Scenes.First(x => x.SceneIndex == currentSceneIndex).SceneName, LoadSceneMode.Additive);

            // Until the load completes, currentLevelManager stays null, so Update does nothing
            // during loading.
            loadGameAsync.completed += (operation) =>
            {
                if (operation.isDone == true)
                {
                    currentLevelManager = GameObject.FindObjectOfType<LevelManager>();
                }
            };

            // The index advances when the load starts, not when it completes.
            currentSceneIndex++;
        }
        else
        {
            // Needs AddEndGameEvent to have been called, or this call fails.
            endGame();
        }
    }
}
