/*
 * Drives a small label panel that follows a dressed cloth's target on screen and shows its brand,
 * price and name. Show fills the labels and stacks the panel below other active panels of the same
 * cloth type. Clicking the tag tweens it forward, enlarged with price and description, or back to
 * its saved place, while the dressing-room UI hides or restores the other panels. A busy flag, set
 * in ShowForward and cleared by the tween callback OnShowDone, ignores clicks mid-animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClothDressedSmallControl : MonoBehaviour {


	HUDText _hud_text;
	UIFollowTarget _follow_text;

	public UILabel _label_name;
	public UILabel _label_price;
	public UILabel _label_desc;
	public Transform _bg;
	public Transform _bg_back;
	public Transform _close_btn;

	/// <summary>
	/// Original background height and close-button x, captured once so SetBGSize always resizes
	/// from them rather than compounding.
	/// </summary>
	float _bg_orig_scale_y = 0;
	float _closebtn_orig_x = 0;
	Cloth _cloth = null;
	bool _is_show_forward =false;
	Transform _target;
	bool _is_showing = false;
	bool _is_forward = false;

	public Transform _offset_obj;
	Vector3 _last_pos;
	Vector3 _last_pos_p;
	// Use this for initialization
	void Start () {
		_hud_text = GetComponent<HUDText>();
		_follow_text = GetComponent<UIFollowTarget>();
		_follow_text.gameCamera = DressingRoomUI.Instance._main_camera;
		_follow_text.uiCamera = DressingRoomUI.Instance._ui_camera;
		
		_bg_orig_scale_y = _bg.localScale.y;
		_closebtn_orig_x = _close_btn.localPosition.x;
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Adds 20 per unit of length above 3 to both backgrounds' height and the close button's x;
	/// length 5 adds 40, and lengths below 3 shrink them.
	/// </summary>
	private void SetBGSize (int length) {
		_bg.localScale = new Vector3(_bg.localScale.x, _bg_orig_scale_y + 20 * (length-3), _bg.localScale.z);
		_bg_back.localScale = new Vector3(_bg.localScale.x, _bg_orig_scale_y + 20 * (length-3), _bg.localScale.z);
		_close_btn.localPosition = new Vector3(_closebtn_orig_x + 20 * (length-3), _close_btn.localPosition.y, _close_btn.localPosition.z);
	}

	public IEnumerator Show ( Transform target, Cloth cloth ) {

		// Show can run before Start, so the same setup is done here while the HUD reference is
		// still null.
		if(_hud_text==null){
			_hud_text = GetComponent<HUDText>();
			_follow_text = GetComponent<UIFollowTarget>();
			_follow_text.gameCamera = DressingRoomUI.Instance._main_camera;
			_follow_text.uiCamera = DressingRoomUI.Instance._ui_camera;
			
			_bg_orig_scale_y = _bg.localScale.y;
			_closebtn_orig_x = _close_btn.localPosition.x;
		}

		_target = target;
		_follow_text.target = _target;
		_cloth = cloth;
		_label_name.text = _cloth._brand;
		_label_price.text = "价格：" + _cloth._price;
		_label_desc.text = _cloth._name;

		int index = 0;
		// Counts other active cloths of the same type; each pushes this panel 65 lower, so index 2
		// gives y = -20 - 130 = -150.
		foreach ( KeyValuePair<Cloth, ClothDressedSmallControl> pair in DressingRoomUI.Instance._cloth_dressed_list){
			if(pair.Key != cloth && pair.Key._cloth_type == cloth._cloth_type && pair.Key.GetGameObject().activeSelf == true)
				index ++;
		}
		_offset_obj.localPosition = new Vector3 (_offset_obj.localPosition.x, -20-65*index, 0);
		yield return new WaitForEndOfFrame ();
	
	}


	
	private void OnUndress () {
		
		if ( _cloth != null ) {
			LoadResource.Instance.RemoveCloth(_cloth._id);
		}
	}

	private void OnClickTag () {
		// Clicks while a tween runs are ignored until OnShowDone clears the flag.
		if (_is_showing){
			return ;
		}
		_is_show_forward = !_is_show_forward;
		ShowForward (_is_show_forward);
	}

	private void ShowForward (bool is_forward) {
		_is_forward = is_forward;
		_is_showing = true;
		float show_time = 0.25f;
		if (is_forward){
			// Saves both positions before moving so the backward branch can return to them.
			_last_pos_p = transform.localPosition;
			_last_pos = _offset_obj.localPosition;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "time", show_time, "islocal", true, "easetype", iTween.EaseType.easeOutSine));
			iTween.MoveTo(_offset_obj.gameObject, iTween.Hash("position", new Vector3(-300, 0, 500), "time", show_time, "islocal", true, "easetype", iTween.EaseType.easeOutSine));
			// Only this tween carries the completion callback; all tweens share show_time, so
			// OnShowDone marks the end of the whole animation.
			iTween.ScaleTo(_offset_obj.gameObject, iTween.Hash("scale", new Vector3(4, 4, 1), "time", show_time, "islocal", true, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "OnShowDone",  "oncompletetarget", gameObject));

			_label_name.lineWidth = 0;
			iTween.ScaleTo(_label_name.gameObject, iTween.Hash("scale", new Vector3(10, 10, 1), "time", show_time, "islocal", true, "easetype", iTween.EaseType.easeOutSine));
			iTween.MoveTo(_label_name.gameObject, iTween.Hash("x", 80,"y", 14, "time", show_time, "islocal", true, "easetype", iTween.EaseType.easeOutSine));
			_close_btn.gameObject.SetActive(false);
			_label_price.gameObject.SetActive(true);
			_label_desc.gameObject.SetActive(true);

			// Clearing the follow target stops screen tracking while the panel sits enlarged at
			// the local origin.
			_follow_text.target = null;
			DressingRoomUI.Instance.ShowOtherDressed(this, false);
		}else{



			iTween.MoveTo(gameObject, iTween.Hash("position", _last_pos_p, "time", show_time, "islocal", true, "easetype", iTween.EaseType.easeOutSine));
			// The z of 500 matches the forward position, so only x and y come from the saved
			// offset.
			iTween.MoveTo(_offset_obj.gameObject, iTween.Hash("position", new Vector3(_last_pos.x, _last_pos.y, 500), "time", show_time, "islocal", true, "easetype", iTween.EaseType.easeOutSine));
			iTween.ScaleTo(_offset_obj.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", show_time, "islocal", true, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "OnShowDone",  "oncompletetarget", gameObject));
			
			iTween.ScaleTo(_label_name.gameObject, iTween.Hash("scale", new Vector3(20, 20, 1), "time", show_time, "islocal", true, "easetype", iTween.EaseType.easeOutSine));
			iTween.MoveTo(_label_name.gameObject, iTween.Hash("x", 70,"y", -3, "time", show_time, "islocal", true, "easetype", iTween.EaseType.easeOutSine));
			_close_btn.gameObject.SetActive(true);
			_label_price.gameObject.SetActive(false);
			_label_desc.gameObject.SetActive(false);
			DressingRoomUI.Instance.ShowOtherDressed(this, true);
		}
	}

	private void OnShowDone () {
		_is_showing = false;
		if (_is_forward == false){
			// Following and the name width of 120 resume only once the backward animation has
			// finished.
			_follow_text.target = _target;
			_label_name.lineWidth = 120;
		}else{

		}
	}

}
