using System.Collections.Generic;
using UnityEngine;

public class BuildingGeneration : MonoBehaviour, IGenerateComponent
{

    public GameObject Building;

    public int NumberOfIterations = 10;

    List<GameObject> generatedGameObjects = new List<GameObject>();

    public void Generate()
    {
        for (int i = 0; i < NumberOfIterations; i++)
        {
            // Z is the spawner's own z times i times 3, so the first building sits at z 0 and a
            // spawner at z 0 stacks every copy there.
            generatedGameObjects.Add(Instantiate(Building, new Vector3(transform.position.x, transform.position.y, transform.position.z * i * 3f), transform.rotation));

        }
    }

    public void Clear()
    {
        // Destroyed entries stay in the list, so each round adds more stale references.
        generatedGameObjects.ForEach(x => Destroy(x));
    }
}
