using UnityEngine;

public class HitEffects : MonoBehaviour {

    CustomParticleBursts _particles;

    public bool OnAwake = true;

    // Use this for initialization
    void Start () {
        // Execute relies on _particles, so calling it before Start has run would hit a null field.
        _particles = GetComponent<CustomParticleBursts>();
        if (OnAwake)
            Execute();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Execute(bool destroy = true)
    {
        _particles.Execute();
        if (destroy)
            Destroy(gameObject, 1.5f);
    }
}
