using UnityEngine;

public class BodyForward : MonoBehaviour
{
	public Transform _target_bone;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

		// Only the bone's local z angle is copied, onto this object's y axis; x and z are zeroed
		// every frame.
		this.transform.localEulerAngles = new Vector3 (0, _target_bone.localEulerAngles.z, 0);
	
	}
}
