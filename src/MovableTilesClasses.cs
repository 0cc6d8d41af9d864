using UnityEngine;

public class Movable : MonoBehaviour, IHittable {
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Pushes the rigidbody with the force as an impulse.
    /// </summary>
    public bool Hit(Vector3 force)
    {
        GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
        return true;
    }
}
[System.Serializable]
public class Range
{
    public float Min;
    public float Max;
    /// <summary>
    /// Each read gives a new value. The float Random.Range can return both Min and Max.
    /// </summary>
    public float Random { get { return UnityEngine.Random.Range(Min, Max); } }
}

[System.Serializable]
public class PartCorner
{
    public Transform CornerTransfrom;
    public CornerType CornerType;
}

/// <summary>
/// The default value of a CornerType is BottomLeft.
/// </summary>
public enum CornerType
{
    BottomLeft,
    BottomRight,
    TopLeft,
    TopRight
}
