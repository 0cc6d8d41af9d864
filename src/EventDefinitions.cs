/*
 * Concrete one-argument UnityEvent types, giving the generic events a non-generic class Unity can
 * serialize.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class GameComponentEvent : UnityEvent<GameComponent>
{
}

[System.Serializable]
public class TransformEvent: UnityEvent<Transform>
{
}
