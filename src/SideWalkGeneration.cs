/*
 * Builds a row of sidewalk pieces 3.9 units apart along z, placing a crate or barrel on some of
 * them at random. Every spawned object is recorded so Clear can destroy all of them.
 */
using UnityEngine;
using System.Collections.Generic;
public class SideWalkGeneration : MonoBehaviour, IGenerateComponent {
    
    // A sideTile to be instantiatied
    public GameObject SideWalk;
    public GameObject Crate;
    public GameObject Barrel;
    // The number of interations that should be done
    [SerializeField]
    int numberOfIterations = 60;

    private List<GameObject> generatedGameObjects = new List<GameObject>();
    public void Generate()
    {
        for (int i = 0; i < numberOfIterations; i++)
        {
            // The draw is 0 to 9: 1 adds a crate and 2 adds a barrel, so each prop lands on about
            // one piece in ten. A sidewalk piece is placed on every iteration.
            int spawnProb = Random.Range(0, 10);
            
                Add(Instantiate(SideWalk, new Vector3(transform.position.x, transform.position.y, transform.position.z + i * 3.9f), transform.rotation));
            if(spawnProb==1)
                Add(Instantiate(Crate, new Vector3(transform.position.x, transform.position.y+1f, transform.position.z + i * 3.9f), transform.rotation * Quaternion.Euler(0,Random.Range(0,360),0)));
            if (spawnProb == 2)
                Add(Instantiate(Barrel, new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z + i * 3.9f), transform.rotation));
        }
    }

    public void Clear()
    {
        generatedGameObjects.ForEach(x => Destroy(x));
        generatedGameObjects.Clear();
    }

    void Add(GameObject obj)
    {
        generatedGameObjects.Add(obj);
    }
}
