/*
 * When an object tagged Player enters this trigger, this makes that object's Car explode, spawns
 * the explosion prefab half a unit above the mine, and plays the explosion sound at the mine's
 * position.
 */
using UnityEngine;

public class LandMine : GameComponent
{
    [SerializeField]
    GameObject explosionPrefab;
    [SerializeField]
    CustomClip explosionSfx;


    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.GetComponent<Car>().Explode();
            GameObject go = Instantiate(explosionPrefab);
            go.transform.position = transform.position + Vector3.up * 0.5f;
            explosionSfx.Play(transform.position);
        }
    }

    public override void Initialize()
    {
    }


    public override void Execute(System.Action onSuccess = null)
    {
    }

    public override void End(System.Action onEnd = null)
    {
    }
}
