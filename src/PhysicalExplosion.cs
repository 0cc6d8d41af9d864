/*
 * Pushes each collider tagged CanDestroy within Radius of this object with explosion force, adding
 * a Rigidbody where one is missing, then removes this object shortly after.
 */
using UnityEngine;

public class PhysicalExplosion : MonoBehaviour {

	public float Radius;
    public float Force;

    void Update () {
        var colliders = Physics.OverlapSphere(transform.position, Radius);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].CompareTag("CanDestroy"))
            {
                if (!colliders[i].GetComponent<Rigidbody>())
                {
                    colliders[i].gameObject.AddComponent<Rigidbody>();

                }
                colliders[i].GetComponent<Rigidbody>().AddExplosionForce(Force, transform.position, Radius, 0);
            }
        }
        // This runs every frame, so overlapping bodies are pushed again on each frame until the
        // object is gone.
        Destroy(gameObject, 0.2f);
    }
    void OnDrawGizmos()
    {
        
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, Radius);
    }
}
