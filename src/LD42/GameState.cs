/*
 * Lists game phases in the LD42 namespace, with no value before initialization.
 */
namespace LD42
{
    public enum GameState
    {
        Initialized,
        InGame,
        EndGame
    }
}
