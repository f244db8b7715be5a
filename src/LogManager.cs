using UnityEngine;

public class LogManager : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// The body is empty, so calls to Log write nothing.
	/// </summary>
	void Log(string log)
	{
	}
}
