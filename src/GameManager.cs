/*
 * Runs the game's menu, play and end phases on top of GenericManager. It toggles the menu,
 * end-game menu and in-game UI objects and keeps its own gameState alongside the base State. Start
 * calls Initialize, and Begin, End or QuickStart then move the phase on. Escape ends a running
 * game, and components that register late are brought up to the current phase in _AddComponent.
 */
using UnityEngine;

public class GameManager : GenericManager<GameComponent>
{
    private InGameState gameState;

    #region UIElements
    [SerializeField]
    private GameObject menu;
    [SerializeField]
    private GameObject endGameMenu;
    [SerializeField]
    private GameObject inGameUi;
    #endregion UIElements


    #region GenericManager
    protected override void _Awake()
    {
        // Only the main menu stays active on load; each UI reference may be empty and is then
        // skipped.
        if (endGameMenu)
            endGameMenu.SetActive(false);
        if (inGameUi)
            inGameUi.SetActive(false);
    }

    protected override void _Start()
    {
        Initialize();
    }

    private void Update()
    {
        // Escape only ends a game in progress, so it does nothing in the menu or after the end.
        if(gameState == InGameState.InGame)
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                End();
            }
        }
    }

    protected override void _Initialize()
    {
        gameState = InGameState.Initialized;
    }

    protected override void _Begin()
    {
        if (menu)
            menu.SetActive(false);
        if (endGameMenu)
            endGameMenu.SetActive(false);
        if (inGameUi)
            inGameUi.SetActive(true);

        gameState = InGameState.InGame;
    }

    protected override void _End()
    {
        if (menu)
            menu.SetActive(true);
        // At the end both menus come back on and the in-game UI is hidden.
        if (endGameMenu)
            endGameMenu.SetActive(true);
        if (inGameUi)
            inGameUi.SetActive(false);
        gameState = InGameState.EndGame;
    }

    /// <summary>
    /// Brings a late-registering component up to the manager's current phase, running
    /// Initialize, then Start, then End as needed.
    /// </summary>
    protected override void _AddComponent(GameComponent component)
    {
        // Every state other than None counts as past initialization.
        if (gameState != InGameState.None)
        {
            component.Initialize();
        }

        // For example, a component added while gameState is InGame gets Initialize and
        // StartComponent but not EndComponent.
        if (gameState == InGameState.InGame || gameState == InGameState.EndGame)
        {
            StartComponent(component);
        }

        if (gameState == InGameState.EndGame)
        {
            EndComponent(component);
        }
    }
    #endregion GenericManager
}
