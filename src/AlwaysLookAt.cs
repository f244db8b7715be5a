/*
 * Each frame, after other updates have run, turns this object to face the target position plus a
 * zero offset.
 */
using UnityEngine;

public class AlwaysLookAt : MonoBehaviour {
	public Transform _target;
	private Vector3 _offset = Vector3.zero; 
	
	// Use this for initialization
	void Start () {
		
	}
	
	void Awake (){
		_offset = Vector3.zero;
	}
	
	void LateUpdate (){
		transform.LookAt(_target.position + _offset);
	}
}
