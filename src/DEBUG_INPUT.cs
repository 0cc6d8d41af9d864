/*
 * Pressing Return calls QuickStart on the GameManager attached to the same object, skipping the
 * menu.
 */
using UnityEngine;

public class DEBUG_INPUT : MonoBehaviour {

    private GameManager gm;

	void Start () {
        gm = GetComponent<GameManager>();
	}
	
	void Update () {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            gm.QuickStart();
        }
	}
}
