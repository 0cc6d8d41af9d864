using System.Collections.Generic;
using UnityEngine;

public class LampGeneration : MonoBehaviour, IGenerateComponent
{

    public GameObject Lamp;

    public int NumberOfIterations = 15;

    List<GameObject> generatedGameObjects = new List<GameObject>();

    public void Generate()
    {
        for (int i = 0; i < NumberOfIterations; i++)
        {
            // Lamps are spaced by z times i times 40, so at z 1 they stand 40 units apart,
            // starting at 0.
            generatedGameObjects.Add(Instantiate(Lamp, new Vector3(transform.position.x, transform.position.y, transform.position.z * i * 40f), transform.rotation));

        }
    }

    public void Clear()
    {
        generatedGameObjects.ForEach(x => Destroy(x));
    }
}
