/*
 * Lays a line of road tiles along z from this object, each slot getting either a sinkhole or a
 * normal tile, and tracks them so Clear can destroy the line before the next Generate.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadGeneration : MonoBehaviour, IGenerateComponent
{

    public GameObject NormalTile;

    public GameObject SinkHole;

    public int chanceOfSinkHole = 25;

    public int NumberOfIterations = 60;

    List<GameObject> generatedGameObjects = new List<GameObject>();

    public void Generate()
    {
        for (int i = 0; i < NumberOfIterations; i++)
        {
            // rand runs from 0 to chanceOfSinkHole - 1, so with 25 one tile in 25 is a sinkhole; a
            // value of 1 makes every tile one.
            int rand = Random.Range(0, chanceOfSinkHole);
            if (rand == 0)
            {
                // Tiles sit at y 0, 3.9 apart from the spawner's z, regardless of the spawner's
                // height.
                generatedGameObjects.Add(Instantiate(this.SinkHole, new Vector3(transform.position.x, 0, transform.position.z + i * 3.9f), transform.rotation));
            }
            if (rand != 0)
            {
                generatedGameObjects.Add(Instantiate(NormalTile, new Vector3(transform.position.x, 0, transform.position.z + i * 3.9f), transform.rotation));
            }

        }
    }
    public void Clear()
    {
        generatedGameObjects.ForEach(x => Destroy(x));
        generatedGameObjects.Clear();
    }
}
