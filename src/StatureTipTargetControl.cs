using UnityEngine;

/// <summary>
/// Places this transform between two points; _lerp 0 gives _pt1 and 1 gives _pt2, for example 0.5
/// gives the midpoint.
/// </summary>
public class StatureTipTargetControl : MonoBehaviour
{
    public Transform _pt1;
    public Transform _pt2;
    public float _lerp;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // When both refer to the same transform, the lerp is skipped and the point is copied.
        if (_pt1 == _pt2)
        {
            transform.position = _pt1.position;
        }
        else
        {
            transform.position = Vector3.Lerp(_pt1.position, _pt2.position, _lerp);
        }
	}
}
