/*
 * Shows a dressed cloth's thumbnail on a UI texture, draws a line from a source transform to a
 * point derived from this object's local position, and asks the resource loader to remove the
 * cloth on undress.
 */
using UnityEngine;

public class ClothDressedControl : MonoBehaviour {

	public Transform _line_source;
	private LineRenderer _line;
	public UITexture _texture;
	Cloth _cloth = null;

	// Use this for initialization
	void Start () {
		_line = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (_line != null){
			// Maps local position to the line's end point, e.g. local (100, 50) gives (-33, 105.5,
			// 0).
			_line.SetPosition(1, new Vector3(-transform.localPosition.x*0.21f-12, transform.localPosition.y*0.21f + 95, 0));
			_line.SetPosition(0, _line_source.position);
		}
	}


	
	public void SetupDress ( Cloth cloth ){
		
		_cloth = cloth;
		if ( cloth != null && cloth._thumbnail != null)
		{
			_texture.enabled = true;
			// A new material from the same shader, so setting the thumbnail leaves the previous
			// material untouched.
			_texture.material = new Material (_texture.material.shader);
			_texture.material.mainTexture = cloth._thumbnail;
		}else{
			_texture.enabled = false;
			return ;
		}
	}



	private void OnUndress () {

		if ( _cloth != null ) {
			LoadResource.Instance.RemoveCloth(_cloth._id);
		}
	}
}
