using UnityEngine;

public class TotalFollowPositionAndScale : MonoBehaviour {

	public Transform _target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = _target.position;
		// lossyScale is the target's world scale, so copying it into localScale matches only while
		// this object has no scaled parent.
		transform.localScale = _target.lossyScale;
	}
}
