/*
 * Shows ScoreManager's static score in this object's TextMeshPro text, rewriting it every frame.
 */
using UnityEngine;
using TMPro;

public class ScoreListener : MonoBehaviour
{
    private TextMeshProUGUI text;

    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        text.text = ScoreManager.Score.ToString();
    }
}
