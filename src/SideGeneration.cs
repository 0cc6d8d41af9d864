/*
 * Lays a straight row of tiles along the z axis from this object's position, turning some into
 * sink holes at random. Every spawned object is recorded so Clear can destroy the whole row.
 */
using UnityEngine;
using System.Collections.Generic;
public class SideGeneration : MonoBehaviour, IGenerateComponent {

    // A sideTile to be instantiatied
    [SerializeField]
    GameObject sideTile;

    [SerializeField]
    GameObject sideHole;

    // The number of interations that should be done
    [SerializeField]
    int numberOfIterations = 60;

    // Probability of the spawn
    [SerializeField]
    int chanceOfSinkHole = 25;
    private List<GameObject> generatedGameObjects = new List<GameObject>();
    public void Generate()
    {
        for (int i = 0; i < numberOfIterations; i++)
        {
            // The integer Random.Range excludes its max, so only 0 gives a hole: one draw in 25
            // with the default value.
            int spawnProb = Random.Range(0, chanceOfSinkHole);
            GameObject obj = null;
            if (spawnProb == 0)
                obj = Instantiate(sideHole, new Vector3(transform.position.x, 0f, transform.position.z + i * 3.9f), transform.rotation);
            if (spawnProb != 0)
                obj = Instantiate(sideTile, new Vector3(transform.position.x, 0f, transform.position.z + i * 3.9f), transform.rotation);
            generatedGameObjects.Add(obj);
        }
    }

    public void Clear()
    {
        generatedGameObjects.ForEach(x => Destroy(x));
        generatedGameObjects.Clear();
    }
}
