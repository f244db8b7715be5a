/*
 * Switches the scene between the female and male face roots and shows on a label which one is
 * current.
 */
using UnityEngine;

public class SetFace : MonoBehaviour
{
	public UILabel _changeface_text;
	public GameObject _female_face_all;
	public GameObject _male_face_all;
	
	public bool _cur_female_face = true;
    // Use this for initialization
    void Start() 
    {
		// Start sets only the label; the two roots keep whatever active state the scene gives
		// them.
		if(_cur_female_face)
		{
			_changeface_text.text = "女";
		}
		else
		{
			_changeface_text.text = "男";
		}
    }
    
    // Update is called once per frame
    void Update() 
    {
    }
    
    void OnChooseFace()
    {
		_cur_female_face = !_cur_female_face;
		if(_cur_female_face)
		{
			_changeface_text.text = "女";
			_female_face_all.SetActive(true);
			_male_face_all.SetActive(false);
		}
		else
		{
			_changeface_text.text = "男";
			_female_face_all.SetActive(false);
			_male_face_all.SetActive(true);
		}
    }
    
}
