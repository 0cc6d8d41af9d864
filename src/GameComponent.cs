/*
 * Names the component type the GameManager collects, binding GenericComponent's registration
 * events to GameComponent.
 */
using UnityEngine;

public abstract class GameComponent : GenericComponent<GameComponent>
{
}
