/*
 * Shakes the camera briefly each time the shake-screen event fires. A coroutine nudges the camera
 * offset one way, then the opposite way, then back to zero.
 */
using System.Collections;
using UnityEngine;

public class CameraScreenShake : MonoBehaviour
{
    AbstractCamera camera;

    private void Awake()
    {
        EventManager.ShakeScreen.AddListener(ShakeScreen);
    }

    void Start()
    {
        camera = GetComponent<AbstractCamera>();
    }

    void Update()
    {

    }

    void ShakeScreen()
    {
        StartCoroutine(ScreenShake());
    }

    IEnumerator ScreenShake()
    {
        camera.SetOffset(new Vector3(-0.1f, 0f, -0.1f));
        yield return new WaitForSeconds(0.02f);
        camera.SetOffset(new Vector3(0.1f, 0f, 0.1f));
        yield return new WaitForSeconds(0.01f);
        // Resetting the offset to zero ends the shake, about 0.03 seconds after it started.
        camera.SetOffset(new Vector3(0,0,0));
    }
}
