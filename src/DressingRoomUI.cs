/*
 * Runs the dressing-room screen. Tapping the hair collider opens a scrolling hair list built from
 * service data, and picking an entry sends a hair-change request to ISiren. On Android a double
 * tap zooms the main camera to a height picked by which third of the screen was tapped. While
 * zoomed, dragging moves the camera up and down within limits tied to the z that ZoomIn chose.
 * Stature tips compare each changed measurement with limits fetched in Start. Garment tags live in
 * _cloth_dressed_list, keyed by Cloth: ShowClothDressed adds them and HideClothDressed removes
 * them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WebAsset;
using LitJson;

public class DressingRoomUI : MonoBehaviour
{
    public Camera _main_camera;
    public Camera _ui_camera;

	/// <summary>
	/// Captured in Start; ZoomOut tweens the camera back here.
	/// </summary>
	Vector3 _main_camera_orig_pos;
	
	// singleton operation
	public static DressingRoomUI Instance;
	
	public Renderer _change_stature_black;

	public GameObject _scroll_items;
	public GameObject _item_container;
	public GameObject _item_obj;

	public GameObject _ui_dressed;

	public BlurEffect _camera_blur;
	public BlurEffect _maincamera_blur;

	bool _is_showing_dressed = false;

	public GameObject _dressed_tip;
	public UILabel _dressed_count_text;
	
	public GameObject _cloth_dressed_obj;

	public StatureTipControl _stature_tip;
	
	public string[] _stature_tip_name;
	public Transform[] _stature_tip_obj;
	/// <summary>
	/// Filled in Start by pairing the two arrays by index, so _stature_tip_obj needs at least as
	/// many entries as _stature_tip_name, and a duplicate name makes Dictionary.Add throw.
	/// </summary>
	Dictionary<string, Transform> _stature_tip_target = new Dictionary<string, Transform>();
	
	/// <summary>
	/// Instance is assigned when the object is constructed, so it is set before Start; the last
	/// instance constructed wins.
	/// </summary>
	public DressingRoomUI()
	{
		Instance = this;
	}
	
	void Start()
	{
		_main_camera_orig_pos = _main_camera.transform.position;
		
		for (int i = 0; i < _stature_tip_name.Length; i++)
		{
			_stature_tip_target.Add(_stature_tip_name[i], _stature_tip_obj[i]);
		}
		// The measurement limits behind the tips come from the web service.
		StartCoroutine(WebAccess.Instance.GetStatureTipInfo());
	}

	public UIGrid _cloth_dressed_parent;
	public Transform _cloth_dressed_parent_panel;
	public Dictionary<Cloth, ClothDressedSmallControl> _cloth_dressed_list = new Dictionary<Cloth, ClothDressedSmallControl>();

	public GameObject _shine_source;
    /// <summary>
    /// Base scale of the shine effect. Each Shine cycle resets to it and grows to three times its
    /// size, e.g. x and y go from 14 to 42 while z stays 0.
    /// </summary>
    Vector3 _orig_scale = new Vector3(14, 14, 0);
	public Transform _cloth_upper_target;
	public Transform _cloth_under_target;
	public Transform _cloth_shoe_target;
	public Transform _cloth_other_target;

	/// <summary>
	/// Loops forever, one cycle per second: it snaps to full opacity and base scale, then fades out
	/// while growing.
	/// </summary>
	IEnumerator Shine()
	{
		while (true)
		{
			_shine_source.transform.localScale = _orig_scale;
			// A zero-length tween sets alpha 1 at once, so the one-second fade below always starts
			// from fully visible.
			TweenColor.Begin(_shine_source, 0f, new Color(1, 1, 1, 1));
			TweenColor.Begin(_shine_source, 1f, new Color(1, 1, 1, 0));
			TweenScale.Begin(_shine_source, 1.0f, _orig_scale * 3.0f);
			yield return new WaitForSeconds(1.0f);
		}
	}

    Vector3 _pre_point;
	void Update()
	{
		// raycast for hair selecting
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// The mask limits the ray to layer 10; the hit collider's parent must carry a
			// ShiningControl.
			var layer = 1 << 10;
			if (Physics.Raycast(ray, out hit, 10000, layer))
			{
				var parent = hit.collider.transform.parent;
				print("hit " + parent.name);
				var shining = parent.GetComponent<ShiningControl>();
				if (shining.shining_name == "hair")
				{
					StartCoroutine(OnOpenSelectHair());
				}
			}
		}

        // Double-tap detection: the first press arms one_click with its time and position, and a
        // second press while still armed toggles zoom.
        if (Application.platform == RuntimePlatform.Android)
        {
            float doubleClickTime = 0.25f;
            if (Input.GetMouseButtonDown(0))
            {
                if (!one_click)
                {
                    one_click = true;
                    timer_for_double_click = Time.time;
                    double_click_pos = Input.mousePosition;
                }
                else
                {
                    one_click = false;
                    if (!_zoomed)
                    {
                        ZoomIn(Input.mousePosition);
                    }
                    else
                    {
                        ZoomOut();
                    }
                }
            }
            if (one_click)
            {
                // The arm expires after 0.25 s or once the pointer drifts more than 30 pixels, so
                // a later press starts a new pair instead of zooming.
                if ((Time.time - timer_for_double_click) > doubleClickTime)
                {
                    one_click = false;
                }
                else if ((Input.mousePosition - double_click_pos).magnitude > 30)
                {
                    one_click = false;
                }
            }
        }

        // Resetting at press time makes the first drag frame measure from the touch point, not
        // from the previous drag.
        if (Input.GetMouseButtonDown(0))
        {
            _pre_point = Input.mousePosition;
        }
        if (_zoomed && Input.GetMouseButton(0))
        {
            var move_delta = Input.mousePosition - _pre_point;
            _pre_point = Input.mousePosition;//更新
            // Dragging up lowers the camera by 0.1 per pixel, e.g. a 50-pixel upward drag takes
            // height 110 to 105.
            float camera_height = _main_camera.transform.position.y - move_delta.y * 0.1f;

            // Exact matches against the z values ZoomIn targets; while the zoom tween is still
            // moving, z matches neither and the height is not clamped.
            if (_main_camera.transform.position.z == 250)
            {
                // Female models may go up to 150, all other model types up to 170.
                if (BodyControl.Instance._model_type == eModelType.Female)
                {
                    camera_height = Mathf.Clamp(camera_height, 30, 150);
                }
                else
                {
                    camera_height = Mathf.Clamp(camera_height, 30, 170);
                }
            }
            else if (_main_camera.transform.position.z == 350)
            {
                camera_height = Mathf.Clamp(camera_height, 45, 140);
            }
            _main_camera.transform.position = new Vector3(_main_camera.transform.position.x, camera_height, _main_camera.transform.position.z);
        }
    }

    // scale for the view port
    bool one_click = false;
    bool timer_running;
    float timer_for_double_click;
    Vector3 double_click_pos;

    bool _zoomed = false;

	/// <summary>
	/// x comes from this object's x scaled by 0.8 or 0.7, not from the tap. On a 900-pixel-high
	/// screen, y 700 passes the 600 test and targets height 150 at z 250. _zoomed is set before the
	/// 0.5 s tween ends, so dragging can start at once.
	/// </summary>
	public void ZoomIn(Vector3 pos)
	{
		if (pos.y >= Screen.height * 2f / 3f)
		{
			iTween.MoveTo(_main_camera.gameObject, iTween.Hash("position", new Vector3(transform.position.x*0.8f, 150f, 250), "time", 0.5f));
		}
		else if (pos.y >= Screen.height * 1f / 3f)
		{
			iTween.MoveTo(_main_camera.gameObject, iTween.Hash("position", new Vector3(transform.position.x * 0.8f, 110f, 250), "time", 0.5f));
		}
		else
		{
			iTween.MoveTo(_main_camera.gameObject, iTween.Hash("position", new Vector3(transform.position.x * 0.7f, 45f, 350), "time", 0.5f));
		}

        _zoomed = true;
    }

    public void ZoomOut()
    {
        _zoomed = false;

        iTween.MoveTo(_main_camera.gameObject,
                iTween.Hash("position", _main_camera_orig_pos, "time", 0.5f));
    }

    /// <summary>
    /// param is JSON with numeric "move" and "time"; the object's x is tweened linearly to "move"
    /// over "time" seconds.
    /// </summary>
    public void MoveSide(string param)
    {
		JSONObject json = new JSONObject(param);
		var move = json["move"].n;
		var time = json["time"].n;
        iTween.MoveTo(gameObject, iTween.Hash("x", move, "time", time, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Yields one frame only when g_is_demo is set; otherwise it ends at once.
    /// </summary>
    IEnumerator LoadDefaultFaceAndHair()
    {
        if (BodyControl.g_is_demo)
        {
            yield return 0;
        }
	}

	IEnumerator OnOpenSelectHair()
	{
		// The body does not turn while the list is open; OnCloseItemSelector lets it again.
		BodyControl.Instance._cur_body.SetAllowedRotate(false);
		// ShowHairSelector reads AssetData.TheFacesAndHairs.Hairs, so this request has to finish
		// first.
		yield return StartCoroutine(WebAccess.Instance.GetDressingRoomFaceAndHair());
		ShowHairSelector();
	}

    void ShowHairSelector()
    {
		// set the position so that the focus idea.
		_scroll_items.transform.localPosition = new Vector3(0, 0, 0);
		_scroll_items.SetActive(true);

		UIGrid grid = _item_container.transform.GetComponent<UIGrid>();
        // Destroy takes effect at the end of the frame, so childCount does not shrink during this
        // loop and every old child is visited.
        for (int i = 0; i < _item_container.transform.childCount; i++)
        {
			Destroy(_item_container.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < AssetData.TheFacesAndHairs.Hairs.Count; ++i)
        {
			GameObject obj = Instantiate(_item_obj) as GameObject;
			SelectItem select_item = obj.GetComponent<SelectItem>();
			select_item.Setup(_item_container.transform, gameObject, AssetData.TheFacesAndHairs.Hairs[i]);
        }
		// Asks the grid to lay out its children again, which picks up the newly added items.
		grid.repositionNow = true;
    }
    void OnCloseItemSelector()
    {
		BodyControl.Instance._cur_body.SetAllowedRotate(true);
		_scroll_items.SetActive(false);
    }
    /// <summary>
    /// Applies the hair carried by the picked list entry.
    /// </summary>
    void OnItemClick(SelectItem item)
    {
		ChangeHair(item._item);
    }

	void ChangeHair(Hair asset)
    {
		// Sent as the host sends ChangeHair; AssetInfo takes "src" as the url.
		JSONObject jd = new JSONObject();
		// int.Parse throws if id or hair_autoskin is not a whole number.
		jd.AddField("id", int.Parse(asset.id));
		jd.AddField("name", asset.name);
		jd.AddField("src", asset.src);
		jd.AddField("hair_autoskin", int.Parse(asset.hair_autoskin));
		ISiren.Instance.ChangeHair(jd.ToString());
	}

    /// <summary>
    /// 0 turns off both blurs; any other value turns both on with v iterations.
    /// </summary>
    public void SetCameraBlurValue(int v)
    {
        if (v == 0)
        {
            _camera_blur.enabled = false;
            _maincamera_blur.enabled = false;
        }
        else
        {
            _camera_blur.enabled = true;
            _camera_blur.iterations = v;
            _maincamera_blur.enabled = true;
            _maincamera_blur.iterations = v;
        }
    }
    /// <summary>
    /// Toggles the dressed panel together with the UI-camera blur only; the main-camera blur is
    /// left as it is.
    /// </summary>
    void OnShowDressed()
    {
        _is_showing_dressed = !_is_showing_dressed;
        if (_is_showing_dressed)
        {
            _ui_dressed.SetActive(true);
            _camera_blur.enabled = true;
        }
        else
        {
            _ui_dressed.SetActive(false);
            _camera_blur.enabled = false;
        }
    }

	/// <summary>
	/// The badge is hidden first, then shown if any of kinds 0 to 3 of the selected body has a
	/// cloth index of 0 or more. Its text is the total count for that body, written again on each
	/// matching kind.
	/// </summary>
	public void RefreshDressedTip()
	{
        _dressed_tip.SetActive(false);
        int idx = BodyControl.Instance._cur_body.GetSelectIdx();
        for (int i = 0; i < 4; i++)
        {
            if (BodyControl.Instance._cur_body.GetClothIdxByKind(idx, i) >= 0)
            {
                _dressed_tip.SetActive(true);
				_dressed_count_text.text = BodyControl.Instance._cur_body.GetClothCountByKind(idx).ToString();
            }
        }
	}

    /// <summary>
    /// Does nothing until the limits have arrived. Example: with sizemin 60 and sizemax 90, a value
    /// of 95 shows maxsuggust marked abnormal and the text "95"; "f0" rounds to a whole number. A
    /// key missing from _stature_tip_target makes the lookup throw.
    /// </summary>
    public void OnStatureChanged(KeyValuePair<string, float> param)
    {
        if (AssetData.TheStatureTipObjAll == null) return;
        string key = param.Key;
        float v = param.Value;
        foreach(var tip in AssetData.TheStatureTipObjAll.StatureTipObj)
        {
            if (tip.name == key)
            {
                bool is_abnormal = false;
                string display_value = tip.normalsuggust;
                if (v < float.Parse(tip.sizemin))
                {
                    display_value = tip.minsuggust;
                    is_abnormal = true;
                }
                else if (v > float.Parse(tip.sizemax))
                {
                    display_value = tip.maxsuggust;
                    is_abnormal = true;
                }
                // Leg tips sit 200 to the right, all others 200 to the left; leg and arm tips draw
                // their line on the right side.
                float x = -200f;
                if (key.Contains("legdown") || key.Contains("legup"))
                {
                    x = 200;
                }
                var is_line_at_left = true;
                if (key.Contains("legdown") || key.Contains("legup") || key.Contains("armdown") || key.Contains("armup"))
                {
                    is_line_at_left = false;
                }

                StartCoroutine(
                    _stature_tip.Show(_stature_tip_target[key], tip.showname, v.ToString("f0"), display_value, is_abnormal, x, is_line_at_left)
                );
            }
        }
    }

    public void HideStatureTip()
    {
        if (_stature_tip != null)
        {
            _stature_tip.Hide();
        }
    }

    public void ShowWaiting(Renderer r)
    {
        r.enabled = true;
        // A pending switch-off from HideWaiting is cancelled. Stopping first keeps a running fade
        // from fighting the new one; alpha snaps to 0, then fades to 0.5 over 0.2 s.
        StopCoroutine("HideObj");
        iTween.Stop(r.gameObject);
        iTween.ColorTo(r.gameObject, iTween.Hash(
            "a", 0, "time", 0.0f));
        iTween.ColorTo(r.gameObject, iTween.Hash(
            "a", 0.5f, "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));
    }

    /// <summary>
    /// Fades to alpha 0 over 0.2 s, and HideObj disables the renderer after the same 0.2 s. It is
    /// started by name so ShowWaiting can cancel it with the string overload, which stops every
    /// running HideObj on this component.
    /// </summary>
    public void HideWaiting(Renderer r)
    {
        iTween.Stop(r.gameObject);
        iTween.ColorTo(r.gameObject, iTween.Hash(
            "a", 0, "time", 0.2f));
        StartCoroutine("HideObj", r);
    }

    IEnumerator HideObj(Renderer obj)
    {
        yield return new WaitForSeconds(0.2f);
        obj.enabled = false;
    }

    /// <summary>
    /// Adds a tag under the grid, records it against the cloth and picks the anchor by cloth type.
    /// It then moves the panel to that anchor, lays the grid out again, activates the garment and
    /// updates the badge.
    /// </summary>
    public void ShowClothDressed(Cloth cloth)
    {
        var go = NGUITools.AddChild(_cloth_dressed_parent.gameObject, _cloth_dressed_obj);
        var dressed_control = go.GetComponent<ClothDressedSmallControl>();
        _cloth_dressed_list[cloth] = dressed_control;

        Transform target = null;
        // Suits share the upper-cloth anchor; any type without an anchor throws here, after the
        // list item has already been added.
        if (cloth._cloth_type == eClothType.Upper || cloth._cloth_type == eClothType.Suit)
        {
            target = _cloth_upper_target;
        }
        else if (cloth._cloth_type == eClothType.Under)
        {
            target = _cloth_under_target;
        }
        else if (cloth._cloth_type == eClothType.Shoe)
        {
            target = _cloth_shoe_target;
        }
        else if (cloth._cloth_type == eClothType.Accessories)
        {
            target = _cloth_other_target;
        }
        else
        {
            throw new Exception("no " + cloth._cloth_type.ToString() + " target");
        }
        StartCoroutine(ShowClothTag(dressed_control, target, cloth));

        // The panel moves to the anchor right away, while the tag itself appears only after
        // ShowClothTag's request returns.
        _cloth_dressed_parent_panel.position = target.position;
        _cloth_dressed_parent.repositionNow = true;
        _cloth_dressed_parent_panel.GetComponent<DragPanelContents>().ResetPosition();

        // ShowOtherDressed checks this activeSelf to decide which tags to show or hide.
        cloth.GetGameObject().SetActive(true);

        RefreshDressedTip();
    }

    // The tag is filled in once the service has sent the garment's brand, name and price.
    IEnumerator ShowClothTag(ClothDressedSmallControl dressed_control, Transform target, Cloth cloth)
    {
        yield return StartCoroutine(WebAccess.Instance.GetClothInfo(cloth._id, cloth));
        yield return StartCoroutine(dressed_control.Show(target, cloth));
    }

    /// <summary>
    /// A cloth without a tag only triggers the layout and scroll reset; the garment object and the
    /// badge are left unchanged.
    /// </summary>
    public void HideClothDressed(Cloth cloth)
    {
        _cloth_dressed_parent.repositionNow = true;
		if (_cloth_dressed_list.ContainsKey(cloth))
		{
			Destroy(_cloth_dressed_list[cloth].gameObject);
			_cloth_dressed_list.Remove(cloth);
		}
        _cloth_dressed_parent_panel.GetComponent<DragPanelContents>().ResetPosition();
    }

    /// <summary>
    /// true shows the tag of every active garment again; false hides all of them except sender's,
    /// so one tag can be viewed alone.
    /// </summary>
    public void ShowOtherDressed(ClothDressedSmallControl sender, bool is_show)
    {
        if (is_show)
        {
            foreach (var kv in _cloth_dressed_list)
            {
                if (kv.Key.GetGameObject().activeSelf)
                    kv.Value.gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (var kv in _cloth_dressed_list)
            {
                if (kv.Value != sender && kv.Key.GetGameObject().activeSelf)
                    kv.Value.gameObject.SetActive(false);
            }
        }
    }
}
