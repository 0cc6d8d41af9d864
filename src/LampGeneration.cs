/*
 * Places a row of Lamp copies along z from this object and tracks them, so Clear can destroy the
 * previous row before the next Generate.
 */
using System.Collections.Generic;
using UnityEngine;

public class LampGeneration : MonoBehaviour, IGenerateComponent
{

    public GameObject Lamp;

    public int NumberOfIterations = 15;

    List<GameObject> generatedGameObjects = new List<GameObject>();

    public void Generate()
    {
        // With the default 15, the last lamp stands at z + 560.
        for (int i = 0; i < NumberOfIterations; i++)
        {
            // Lamps stand 40 units apart along z, starting at the spawner's z.
            generatedGameObjects.Add(Instantiate(Lamp, new Vector3(transform.position.x, transform.position.y, transform.position.z + i * 40f), transform.rotation));

        }
    }

    public void Clear()
    {
        generatedGameObjects.ForEach(x => Destroy(x));
        generatedGameObjects.Clear();
    }
}
