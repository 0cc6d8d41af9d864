/*
 * Scatters RoadBlock copies at random over slots 4 apart along z and tracks them for Clear.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadBlockGeneration : MonoBehaviour, IGenerateComponent
{

    public GameObject RoadBlock;

    public int NumberOfIterations = 60;

    List<GameObject> generatedGameObjects = new List<GameObject>();

    public void Generate()
    {
        for (int i = 0; i < NumberOfIterations; i++)
        {
            // Int Range excludes its maximum, so chance is 0 to 4 and one slot in five gets a
            // block.
            int chance = Random.Range(0, 5);
            if (chance == 1)
            {
                // Absolute world x from -13 to 1, not offset by this object.
                int randomPosition = Random.Range(-13, 2);
                generatedGameObjects.Add(Instantiate(RoadBlock, new Vector3(randomPosition, transform.position.y + 0.8f, transform.position.z + i * 4f), transform.rotation * Quaternion.Euler(0, Random.Range(0, 360), 0)));
            }

        }
    }

    public void Clear()
    {
        generatedGameObjects.ForEach(x => Destroy(x));
        generatedGameObjects.Clear();
    }
}
