/*
 * Empty behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class Plank : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
