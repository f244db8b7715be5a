/*
 * Keeps one bone's scale, position and rotation as set from outside, measured against the local
 * pose captured in Start. SetScale and SetScaleAdditional store a scale, and RefreshScale writes
 * localScale from it at once. SetOffset and SetAngle store an offset and call SelfUpdate, which
 * rebuilds the pose from the captured values. SelfUpdate does nothing until Start has run, so
 * offsets set before then take effect only on a later SelfUpdate call.
 */
using UnityEngine;

public class BoneFit : MonoBehaviour {
    private Transform _the_transform;
    public bool _is_additional_bone;

    private Vector3 _orig_pos;
    private Vector3 _orig_angle;
    private bool _inited;

    private bool _is_animating;

    private Vector3 _abs_scale = new Vector3(1.0f, 1.0f, 1.0f);  // Bone in armature hierarchy is defined by relative scale towards model
    private Vector3 _local_scale = new Vector3(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Multiplied in only for bones flagged as additional; other bones ignore it.
    /// </summary>
    private Vector3 _additional_scale = Vector3.one;
    private Vector3 _offset = Vector3.zero;
    private Vector3 _angle_offset = Vector3.zero;
    private Vector3 _additinal_rotation = Vector3.zero;

    public void SetScale(Vector3 scale) {      
        _abs_scale.x = scale.x;
        _abs_scale.y = scale.y;
        _abs_scale.z = scale.z;

        RefreshScale(false);
    }

    public void SetScaleAdditional(Vector3 scale) {
        _additional_scale = scale;

        RefreshScale(false);
    }

    public void SetOffset(Vector3 offset) {
        if (_the_transform == null) {
            _the_transform = transform;
        }

        // Puts the bone back where Start found it, which SelfUpdate's offset was added to, before
        // the new offset is stored.
        if (_offset != Vector3.zero && _inited) {
            _the_transform.localPosition = _orig_pos;
        }
        _offset = offset;
       
        SelfUpdate();
    }

	/// <summary>
	/// Only stores the rotation; it is applied at the next SelfUpdate, for example the one inside
	/// SetOffset or SetAngle.
	/// </summary>
	public void SetAdditinalRotation(Vector3 angle) {
		_additinal_rotation = angle;
	}

    /// <summary>
    /// Subtracting the previous offset from the current angles matters when animating, because
    /// SelfUpdate then adds offsets to the current angles rather than to _orig_angle.
    /// </summary>
    public void SetAngle(Vector3 angle) {
        if (_angle_offset != Vector3.zero) {
            _the_transform.localEulerAngles -= _angle_offset;
        }
        _angle_offset = angle;
       
        SelfUpdate();
    }

    public void SetIsAnimating(bool is_anim) {
        _is_animating = is_anim;
    }

	/// <summary>
	/// Multiplies the reciprocals of every ancestor's localScale up to the root; a parent of
	/// (2,2,2) under a grandparent of (0.5,1,1) gives (1,0.5,0.5). A zero component in any ancestor
	/// gives an infinite factor.
	/// </summary>
	private Vector3 GetParentScale() {
		if (_the_transform == null) {
			_the_transform = transform;
		}
		
		Vector3 result_scale = Vector3.one;
		
		Transform parent_bone = null;
		if (_the_transform.parent) {
			parent_bone = _the_transform.parent;
		}
		
		while (parent_bone) {
            result_scale.x *= 1.0f / parent_bone.localScale.x;
            result_scale.y *= 1.0f / parent_bone.localScale.y;
            result_scale.z *= 1.0f / parent_bone.localScale.z;

            if (parent_bone.parent) {
                parent_bone = parent_bone.parent;
            }
            else {
                parent_bone = null;
            }
		}

		return result_scale;
	}

    public void RefreshScale(bool conside_rotate) {
        if (_the_transform == null) {
            _the_transform = transform;
        }

        // Additional bones take the scale product directly as their local scale, with no
        // compensation for ancestors.
        if (_is_additional_bone) {
            _local_scale = new Vector3(_abs_scale.x * _additional_scale.x, _abs_scale.y * _additional_scale.y, _abs_scale.z * _additional_scale.z);
            _the_transform.localScale = _local_scale;
        }
        else {
            // Dividing by the ancestors' scale makes the bone's accumulated scale equal
            // _abs_scale, ignoring rotation, whatever scale its parents carry.
            Vector3 par_scale = GetParentScale();
            if (conside_rotate) { }

            _local_scale.x = _abs_scale.x * par_scale.x;
            _local_scale.y = _abs_scale.y * par_scale.y;
            _local_scale.z = _abs_scale.z * par_scale.z;

            _the_transform.localScale = _local_scale;
        }
    }

    /// <summary>
    /// These captured values are the base that SetOffset and SelfUpdate work from.
    /// </summary>
    private void Start() {
        _the_transform = transform;
        _orig_pos = transform.localPosition;
        _orig_angle = transform.localEulerAngles;
        _inited = true;
    }
	
	private void Update () {
	}
	
    private void LateUpdate() {
    }

    public void SelfUpdate() {
        if (!_inited) {
            return;
        }

        // Reapplies the last scale computed by RefreshScale.
        transform.localScale = _local_scale;

        // A zero offset leaves the position alone; SetOffset is what moves the bone back to
        // _orig_pos when an offset is cleared.
        if (_offset != Vector3.zero) {
            transform.localPosition = _orig_pos + _offset;
        }

        if (_is_animating) {
            if (_angle_offset != Vector3.zero || _additinal_rotation != Vector3.zero) {
                _the_transform.localEulerAngles = _the_transform.localEulerAngles + _angle_offset + _additinal_rotation;
            }
        }
        else {
            // Starting from _orig_angle keeps repeated calls from stacking the offsets.
            if (_angle_offset != Vector3.zero || _additinal_rotation != Vector3.zero) {
                _the_transform.localEulerAngles = _orig_angle + _angle_offset + _additinal_rotation;
            }
		}
    }
}
