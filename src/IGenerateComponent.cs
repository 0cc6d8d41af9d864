/*
 * Contract for components that build generated content and later remove it.
 */
using UnityEngine;

public interface IGenerateComponent {

    void Generate();
    void Clear();
}
