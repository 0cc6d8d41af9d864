/*
 * A level section that reports its index to a registered callback when a collider tagged PlayerTag
 * enters its trigger. It also carries a list of corner types paired with spawn positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelPart : GameComponent
{
    [SerializeField]
    public List<PartCorner> Corners;
    private int index;

    public bool IsSpawned;
    private Action<int> playerEnterCallback;

    public string PlayerTag = "Player";

    public override void End(Action onEnd = null)
    {
    }

    public override void Execute(Action onSuccess = null)
    {
    }

    public override void Initialize()
    {
    }

    /// <summary>
    /// Stores a single callback and index, and a later call replaces both.
    /// </summary>
    public void AddPlayerTriggerListener(int index,Action<int> callback)
    {
        this.playerEnterCallback = callback;
        this.index = index;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Without a registered callback, player entry is ignored.
        if (other.CompareTag(PlayerTag) && playerEnterCallback != null)
        {
            playerEnterCallback(index);
        }
    }


    [Serializable]
    public class PartCorner
    {
        [SerializeField]
        public Corner CornerType;
        public Vector3 SpawnPosition;
    }

    [Serializable]
    public enum Corner
    {
        FrontLeft,
        FrontRight,
        BackLeft,
        BackRight
    }
}
