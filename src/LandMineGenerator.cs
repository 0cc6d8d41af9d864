/*
 * Scatters land mines along a strip ahead of the generator and keeps a list of them so that Clear
 * can destroy them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class LandMineGenerator : MonoBehaviour, IGenerateComponent
{
    static Action<GameObject> am;
    public GameObject LandMine;

    public int numberOfIterations = 30;
    List<GameObject> gameObjects = new List<GameObject>();

    public void Clear()
    {
        gameObjects.ForEach(x => Destroy(x));
        gameObjects.Clear();
    }

    public void Generate()
    {
        // Slots start at i = 1, so with 30 iterations mines can sit from 4 to 116 units ahead.
        for (var i = 1; i < numberOfIterations; i++)
        {
            var n = UnityEngine.Random.Range(0, 20);
            // The integer Range excludes 20, so each slot gets a mine with a 1 in 20 chance.
            if (n == 1)
            {
                var x = UnityEngine.Random.Range(-13, 2);
                // With the generator at z=0, iteration 5 gives z=20.
                gameObjects.Add(Instantiate(LandMine, new Vector3(x, transform.position.y + .5f, transform.position.z + i * 4),
                    transform.rotation));
            }
        }
    }
}
