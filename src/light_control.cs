using UnityEngine;

public class light_control : MonoBehaviour
{
    public Light Light;
    private float timeout = 0.5f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The light stays at range 15 while timeout falls from 0.5 to 0.1, about 0.4 s. The
        // timeout is never reset, so the flash happens once.
        if (timeout > 0.1f)
        {
            timeout -= Time.deltaTime;
            Light.range = 15f;
        }
        else
        {
            Light.range = 0.0f;
        }
    }
}
