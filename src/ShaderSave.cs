using UnityEngine;

public class ShaderSave : MonoBehaviour

{
	/// <summary>
	/// Serialized references keep these shaders and materials loaded for anything looked up by name
	/// at runtime.
	/// </summary>
	public Shader[] _shaders;
	public Material[] _mats;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
