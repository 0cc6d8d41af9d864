/*
 * Manages LevelComponent instances and logs at start, initialization and begin. On end it reports
 * levelIndex through the GameCommunicator on the same GameObject.
 */
using UnityEngine;


public class LevelManager : GenericManager<LevelComponent>
{
    [SerializeField]
    private int levelIndex;
    GameCommunicator communicator;
    protected override void _AddComponent(LevelComponent component)
    {
    }

    protected override void _Awake()
    {
    }

    protected override void _Begin()
    {
        print("Level start");
    }

    protected override void _End()
    {
        communicator.FinishLevel(levelIndex);
    }

    protected override void _Initialize()
    {
        print("initialized");
    }

    protected override void _Start()
    {
        // Looked up here in _Start, and _End relies on it having been found.
        communicator = GetComponent<GameCommunicator>();
        print("started");
    }
}
