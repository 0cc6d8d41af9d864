using UnityEngine;

public class SinkHole : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

   void OnTriggerEnter(Collider other)
    {
        // Assumes the collider tagged Player has a Car component on the same GameObject.
        if (other.CompareTag("Player"))
            other.GetComponent<Car>().Bump();
    }
}
