/*
 * Moves this object each frame toward the target's position minus the offset captured in Start,
 * blended per axis, and optionally drives its rotation from the target's rotation.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {
    public Transform _target = null;
    public string _target_name;
    public Vector3 _follow_position_scale = Vector3.one;
    public Vector3 _follow_rotation = Vector3.zero;
    
    private Vector3 _follow_position_scale_minus;
    private Vector3 _position_offset;
    private Vector3 _angle_offset = Vector3.zero;

    /// <summary>
    /// Searches inactive children too, and the parent itself, since GetComponentsInChildren
    /// includes the root.
    /// </summary>
    private Transform GetChild(Transform parent, string name) {
        Transform[] children = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in children) {
            if (child.gameObject.name == name) {
                return child;
            }
        }

        return null;
    }

    private void Start() {
        // If the assigned target is not the named one, a descendant with that name is searched
        // for, inactive ones included; no match keeps the assigned target.
        if (_target.name != _target_name) {
            Transform named = GetChild(_target, _target_name);
            if (named != null) {
                _target = named;
            }
        }

        // Update blends per axis as old * (1 - s) + (target - offset) * s. For example, s = 0.5
        // with old 0, target 4 and offset 2 gives 1; s = 1 follows fully and s = 0 stays put.
        _follow_position_scale_minus = new Vector3(1.0f - _follow_position_scale.x, 1.0f - _follow_position_scale.y, 1.0f - _follow_position_scale.z);
        // Captured once, so the object keeps the separation it had at Start.
        _position_offset = _target.position - transform.position;

        if (_follow_rotation != Vector3.zero) {
            _angle_offset = _target.eulerAngles - transform.eulerAngles;
        }
    }

    private void Update() {
        transform.position = new Vector3(transform.position.x * _follow_position_scale_minus.x + (_target.position.x - _position_offset.x) * _follow_position_scale.x, 
            transform.position.y * _follow_position_scale_minus.y + (_target.position.y - _position_offset.y) * _follow_position_scale.y, 
            transform.position.z * _follow_position_scale_minus.z + (_target.position.z - _position_offset.z) * _follow_position_scale.z);

        if (_follow_rotation != Vector3.zero) {
            // Each euler axis is the factor times the target angle minus the captured offset; a
            // factor of 0 sets that axis to 0 rather than keeping it.
            transform.eulerAngles = new Vector3(_follow_rotation.x * (_target.eulerAngles.x - _angle_offset.x), _follow_rotation.y * (_target.eulerAngles.y - _angle_offset.y), _follow_rotation.z * (_target.eulerAngles.z - _angle_offset.z));
        }
    }
}
