/*
 * Each frame, while _target is set, puts this object at the target's position plus _offset. It
 * sets each Euler angle to the target's angle minus _angle_offset, scaled by the matching
 * _follow_rotation factor, so a factor of 0 pins that axis at 0.
 */
using UnityEngine;

public class OffsetFollow : MonoBehaviour {
    public Transform _target;
    public Vector3 _offset;

    public Vector3 _follow_rotation = Vector3.zero;
    public Vector3 _angle_offset = Vector3.zero;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (_target != null)
		{
			transform.position = _target.position + _offset;
            transform.eulerAngles = new Vector3(_follow_rotation.x * (_target.eulerAngles.x - _angle_offset.x), _follow_rotation.y * (_target.eulerAngles.y - _angle_offset.y), _follow_rotation.z * (_target.eulerAngles.z - _angle_offset.z));
		}
	}
}
