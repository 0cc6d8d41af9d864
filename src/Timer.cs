/*
 * Adds frame time while IsEnabled and writes the total as minutes and seconds to every listed text
 * element each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class Timer : GameComponent {

    [SerializeField]
    List<TextMeshProUGUI> textMesh;

    float currentTime;

    public override void End(System.Action onEnd = null)
    {
        
    }

    public override void Execute(System.Action onSuccess = null)
    {
        
    }

    public override void Initialize()
    {
        // Initialize resets the count to zero.
        currentTime = 0;
    }

    // Update is called once per frame
    void Update () {

        // The text is still rewritten when disabled, so it keeps showing the last time.
        if(IsEnabled)
            currentTime += Time.deltaTime;

        // For example, 125 seconds shows as 02:05. The minutes have no cap at 59.
        string minutes = Mathf.Floor(currentTime / 60).ToString("00");
        string seconds = Mathf.Floor(currentTime % 60).ToString("00");

        foreach (var tMesh in textMesh)
        {
            tMesh.text = string.Format("{0}:{1}", minutes, seconds);
        }
    }
}
