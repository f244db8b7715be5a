/*
 * Spins its object each frame by Speed degrees per second.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour 
{
	public Vector3 Speed = Vector3.zero;

	void Start()
	{
	
	}

	void Update() 
	{
		this.transform.Rotate(Speed * Time.deltaTime);
	}
	
}
