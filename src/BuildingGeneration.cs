/*
 * Spawns a row of Building copies along z and records each one, so Clear can destroy that exact
 * set before the next Generate adds another.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingGeneration : MonoBehaviour, IGenerateComponent
{

    public GameObject Building;

    public int NumberOfIterations = 10;

    List<GameObject> generatedGameObjects = new List<GameObject>();

    public void Generate()
    {
        // With the default 10, the last building lands at z + 27.
        for (int i = 0; i < NumberOfIterations; i++)
        {
            // Buildings stand 3 apart along z, the first at the spawner's own z.
            generatedGameObjects.Add(Instantiate(Building, new Vector3(transform.position.x, transform.position.y, transform.position.z + i * 3f), transform.rotation));

        }
    }

    public void Clear()
    {
        generatedGameObjects.ForEach(x => Destroy(x));
        generatedGameObjects.Clear();
    }
}
