/*
 * Runs a face-editing screen for one head model. Sliders drive MegaMorph blend channels on the
 * face; other sliders and buttons set shader floats, textures and colours on the face and body
 * materials; mouse drags tilt and turn the head. Start fixes the PlayerPrefs key prefix and the
 * sex code used to filter web data, and counts the texture arrays. LoadHead then restores saved
 * slider values and steps each texture, skin and hair choice back to its saved index. In Select
 * mode, preset lists fetched through WebAccess fill the six popups, and picking an entry writes
 * preset values into that panel's sliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FaceControl : MonoBehaviour
{
    /// <summary>
    /// Chooses the save prefix and the sex code, and decides how the eyebrow and mouth cycles treat
    /// index 0.
    /// </summary>
    public eModelType _model_type = eModelType.Female;
    /// <summary>
    /// Index shared by _female_skin_colors and _female_skin_contrast. LoadHead overwrites it and
    /// reads a default of 2 when nothing is saved.
    /// </summary>
    private int _cur_female_skin = 2;

    /// <summary>
    /// Start fetches presets only when this is Select, and ChangeUIMode flips it.
    /// </summary>
    public eFaceUIMode _ui_mode;
    public UILabel _ui_mode_text;
    public GameObject _tweenmode_parent;
    public GameObject _selectmode_parent;
    /// <summary>
    /// One popup per face part, indexed like _part_parents. GetFacePartSelect fills them and
    /// SelectFacePart reads their current selection.
    /// </summary>
    public UIPopupList[] _popup_selects;

    // 0 : 眉毛，1 : 眼睛，2 : 耳朵，3 : 鼻子，4 : 脸部，5 : 嘴巴
    public GameObject[] _part_parents;
    
    /// <summary>
    /// _btn_lbs and _btn_sprite hold the six part buttons in the same order as _part_parents, and
    /// SelectPart recolours them.
    /// </summary>
    public UILabel[] _btn_lbs;
    public Transform[] _btn_sprite;

    /// <summary>
    /// Read at the same index as _female_skin_contrast, so both arrays need an entry for every
    /// index the skin cycle reaches.
    /// </summary>
    public Color[] _female_skin_colors;
    public float[] _female_skin_contrast;
    /// <summary>
    /// Either f or m. It starts every PlayerPrefs key and every key in the JSON sent by
    /// SaveFacePart, so the two models keep separate saves.
    /// </summary>
    string _save_prefix = string.Empty;

    /// <summary>
    /// Compared with each web Facepart's sex field: 1 for the female model, 2 otherwise.
    /// </summary>
    string _sex = string.Empty;
    #region eyebrow
    int _cur_female_eyebrow_texture = -1;
    /// <summary>
    /// Start sets this to Length - 1 for the female model, where every index is a texture. For the
    /// other model it is Length, and index 0 there means no eyebrow overlay.
    /// </summary>
    int _max_female_eyebrow_texture = -1; // 常规男女不一样，女性眉毛特殊
    public Texture[] _female_eyebrow_textures;
    #endregion
    #region eye
    int _cur_female_eye_texture = -1;
    /// <summary>
    /// The eye, mouth and nose maxima equal their array lengths, so index 0 turns the overlay off
    /// and index n shows texture n - 1.
    /// </summary>
    int _max_female_eye_texture = -1;
    public Texture[] _female_eye_textures;
    #endregion
    #region mouse
    int _cur_female_mouse_texture = -1;
    int _max_female_mouse_texture = -1;
    public Texture[] _female_mouse_textures;
    #endregion
    #region nose
    int _cur_female_nose_texture = -1;
    int _max_female_nose_texture = -1;
    public Texture[] _female_nose_textures;
    #endregion

    /// <summary>
    /// OnChangeFacePart and OnChangeXiaHe write to this morph; its transform's parent is the object
    /// Update rotates.
    /// </summary>
    public MegaMorph _cur_face_morph;
    public Renderer _face_renderer;
    public Renderer _body_renderer;
    /// <summary>
    /// Its children are the alternative hair objects. OnChooseFemaleHair hides the current child
    /// and shows the next.
    /// </summary>
    public Transform _hair_p;
    /// <summary>
    /// Starts at 0, and LoadHead hides that child before restoring the saved index.
    /// </summary>
    int _cur_female_hair;

    public UIPopupList _face_part_type;
    public UILabel _face_part_name;
    
    Transform _cur_face_trans;
    /// <summary>
    /// The order matters. The maximum counts must be set before LoadHead, because LoadHead calls
    /// the texture cycles that wrap against them.
    /// </summary>
    void Start()
    {
        if(_model_type == eModelType.Female)
        {
            _save_prefix = "f";
            _sex = "1";
        }
        else
        {
            _save_prefix = "m";
            _sex = "2";
        }

        if(_model_type == eModelType.Female)
        {
            _max_female_eyebrow_texture = _female_eyebrow_textures.Length - 1;
        }
        else
        {
            _max_female_eyebrow_texture = _female_eyebrow_textures.Length;
        }
        _max_female_eye_texture = _female_eye_textures.Length;
        _max_female_mouse_texture = _female_mouse_textures.Length;
        _max_female_nose_texture = _female_nose_textures.Length;

        _cur_face_trans = _cur_face_morph.transform.parent;
        LoadHead();

        if(_ui_mode == eFaceUIMode.Select)
        {
            StartCoroutine(GetFacePartSelect());
        }
    }
    /// <summary>
    /// Handler for the mode button. Going to Select happens in steps: the label changes at once,
    /// but the panels and _ui_mode switch only after the fetch in GetFacePartSelect finishes.
    /// </summary>
    void ChangeUIMode()
    {
        if(_ui_mode == eFaceUIMode.SlideTween)
        {
            StartCoroutine(GetFacePartSelect());
            _ui_mode_text.text = "切换高级模式";
        }
        else
        {
            _ui_mode = eFaceUIMode.SlideTween;
            _tweenmode_parent.SetActive(true);
            _selectmode_parent.SetActive(false);
            _ui_mode_text.text = "切换简单模式";
        }
    }
    /// <summary>
    /// Waits for WebAccess to load the facepart data into WebAsset.AssetData, then shows the select
    /// panel and rebuilds every popup list from scratch.
    /// </summary>
    IEnumerator GetFacePartSelect()
    {
        yield return StartCoroutine(WebAccess.Instance.GetFacePartSelect());

        _ui_mode = eFaceUIMode.Select;
        _tweenmode_parent.SetActive(false);
        _selectmode_parent.SetActive(true);

        foreach(UIPopupList pop in _popup_selects)
        {
            // Clearing first stops repeated switches into Select mode from appending duplicate
            // entries.
            pop.items.Clear();
        }

        foreach(WebAsset.Facepart fp in WebAsset.AssetData.TheFacepartAll.facepart)
        {
            // Only parts for this model's sex that carry a selection list are used.
            if(fp.sex == _sex && fp.selection != null)
            {
                // A facepart_name that matches none of the six names keeps index 0, so its entries
                // go into the first popup.
                int select_index = 0;
                if(fp.facepart_name == "眉毛")
                {
                    select_index = 0;
                }
                else if(fp.facepart_name == "眼睛")
                {
                    select_index = 1;
                }
                else if(fp.facepart_name == "耳朵")
                {
                    select_index = 2;
                }
                else if(fp.facepart_name == "鼻子")
                {
                    select_index = 3;
                }
                else if(fp.facepart_name == "脸")
                {
                    select_index = 4;
                }
                else if(fp.facepart_name == "嘴巴")
                {
                    select_index = 5;
                }
                
                for(int j = 0 ; j < fp.selection.Count ; j++)
                {
                    _popup_selects[select_index].items.Add(fp.selection[j].facepart_select_name);
                }
            }
        }

    }
	// Update is called once per frame
    Vector3 _pre_mouse_position;
    bool _enter_rotate = false;
	/// <summary>
	/// Drag rotation. A press that starts between 0.9/4 and 2.9/4 of the screen width (22.5% to
	/// 72.5%) arms rotation. Rotation lasts until the button is released.
	/// </summary>
	void Update () 
    {
        if(Input.GetMouseButtonDown(0))
        {
            if(Input.mousePosition.x > Screen.width * 0.9f / 4f)
            {
                if(Input.mousePosition.x < Screen.width * 2.9f / 4f)
                {
                    _enter_rotate = true;
                    _pre_mouse_position = Input.mousePosition;
                }
            }
        }
        if(Input.GetMouseButtonUp(0))
        {
            _enter_rotate = false;
        }
        if(Input.GetMouseButton(0) && _enter_rotate)
        {
            // Each frame, the mouse movement since the previous frame turns the head. Vertical
            // movement tilts about x and horizontal movement turns about y, both scaled by 10 and
            // by deltaTime.
            Vector3 offect = Input.mousePosition - _pre_mouse_position;
            Vector3 euler = _cur_face_trans.localEulerAngles;
            euler += new Vector3(-offect.y * 10 * Time.deltaTime, -offect.x * 10 * Time.deltaTime, 0);
            // localEulerAngles returns x in 0..360, so this folds it to -180..180 before clamping.
            // Example: 355 becomes -5 and is kept, while 30 clamps to 10. Without folding, 355
            // would clamp to 10 and the tilt would jump to the other side.
            while(euler.x >= 180f)
            {
                euler.x -= 360f;
            }
            euler.x = Mathf.Clamp(euler.x, -10f, 10f);
            _cur_face_trans.localEulerAngles = euler;
            
            // Moving the reference point means the next frame uses only new movement.
            _pre_mouse_position = Input.mousePosition;
        }
	}
    /// <summary>
    /// Shows panel k and hides the other five. Every button is reset to white with UIButtonColor
    /// enabled, then the chosen one turns yellow with its UIButtonColor disabled. k must be 0 to 5.
    /// </summary>
    void SelectPart(int k)
    {
        // 不同的物件.
        for(int i = 0 ; i < 6 ; i ++)
        {
            _part_parents[i].SetActive(false);
            _btn_lbs[i].color = Color.white;
            _btn_sprite[i].GetComponent<UISlicedSprite>().color = Color.white;
            UIButtonColor btn_color = _btn_sprite[i].parent.GetComponent<UIButtonColor>();
            btn_color.enabled = true;
        }
        _part_parents[k].SetActive(true);
        UIButtonColor cur_btn_color = _btn_sprite[k].parent.GetComponent<UIButtonColor>();
        cur_btn_color.enabled = false;
        UISlicedSprite sprite = _btn_sprite[k].GetComponent<UISlicedSprite>();
        sprite.color = Color.yellow;
    }
    void OnChangeNose()
    {
        SelectPart(3);
    }
    void OnChangeEye()
    {
        SelectPart(1);
    }
    void OnChangeEyeBrow()
    {
        SelectPart(0);
    }
    void OnChangeFace()
    {
        SelectPart(4);
    }
    void OnChangeMouse()
    {
        SelectPart(5);
    }
    void OnChangeEar()
    {
        SelectPart(2);
    }
    #region 重置璨路
    /// <summary>
    /// Resets every slider in all six panels. Each panel is switched on first because
    /// GetComponentsInChildren without includeInactive skips inactive objects. Its earlier active
    /// state is restored afterwards.
    /// </summary>
    void OnResetPart()
    {
        for(int i = 0 ; i < 6 ; i++)
        {
            bool activeSelf = _part_parents[i].activeSelf;
            _part_parents[i].SetActive(true);
            UISlider[] sliders = _part_parents[i].GetComponentsInChildren<UISlider>();
            foreach(UISlider slider in sliders)
            {
                slider.Reset();
            }
            _part_parents[i].SetActive(activeSelf);
        }
    }

    /// <summary>
    /// Maps one 0..1 slider value onto a pair of opposing morph channels. With no high channel, the
    /// low channel alone covers 0..100. Otherwise 0.5 is neutral: 0.75 gives high 50 and low 0, and
    /// 0.2 gives low 60 and high 0, so only one channel of the pair is above zero.
    /// </summary>
    void ChangeFacePart(string high, string low, float sliderValue)
    {
        if(high == string.Empty)
        {
            _cur_face_morph.GetChannel(low).Percent = sliderValue * 100;
        }
        else if(sliderValue >= 0.5f)
        {
            _cur_face_morph.GetChannel(low).Percent = 0;
            _cur_face_morph.GetChannel(high).Percent = (sliderValue - 0.5f) * 200f; 
        }
        else
        {
            _cur_face_morph.GetChannel(low).Percent = (0.5f - sliderValue) * 200;
            _cur_face_morph.GetChannel(high).Percent = 0; 
        }
    }
	/// <summary>
	/// Slider handler that reads the channel names from the sending UISlider. It does nothing
	/// before the morph exists.
	/// </summary>
	void OnChangeFacePart(GameObject sender)
	{
	    UISlider slider = sender.GetComponent<UISlider>();
		
        if (_cur_face_morph == null)
        {
            return;    
        }
        
        // Both names empty means the slider is tied to no morph channel.
        if (slider.change_face_part_low == string.Empty && slider.change_face_part_high == string.Empty)
        {
            return;    
        }
        
        ChangeFacePart(slider.change_face_part_high, slider.change_face_part_low, slider.sliderValue);
	}
    /// <summary>
    /// One slider drives three channel pairs together, each split at 0.5 as in ChangeFacePart.
    /// </summary>
    void OnChangeXiaHe(GameObject sender)
    {
        UISlider slider = sender.GetComponent<UISlider>();
        
        if (_cur_face_morph == null)
        {
            return;    
        }

        ChangeFacePart("Face_changxiahe1", "Face_duanxiahe1", slider.sliderValue);
        ChangeFacePart("Face_changxiahe2", "Face_duanxiahe2", slider.sliderValue);
        ChangeFacePart("Face_changxiahe3", "Face_duanxiahe3", slider.sliderValue);
    }
    #endregion
    #region 透明度控制

    /// <summary>
    /// These handlers pass slider values straight to face shader floats, as 0..1 with no remapping.
    /// </summary>
    void OnChangeFaLinWen(GameObject sender)
    {
        UISlider slider = sender.GetComponent<UISlider>();
        _face_renderer.material.SetFloat("_AddScale1", slider.sliderValue);
    }

    void OnChangeZhouWen(GameObject sender)
    {
        UISlider slider = sender.GetComponent<UISlider>();
        _face_renderer.material.SetFloat("_AddScale2", slider.sliderValue);
    }

    void OnChangeFaceRed(GameObject sender)
    {
        UISlider slider = sender.GetComponent<UISlider>();
        _face_renderer.material.SetFloat("_AddLian", slider.sliderValue);
    }
    #endregion

    /// <summary>
    /// Hides the current hair child if the index is in range, then shows the next one, wrapping to
    /// 0 after the last. With 3 children, index 2 becomes 3 and then 0. Starting from the saved
    /// index minus 1, as LoadHead does, shows the saved child.
    /// </summary>
    void OnChooseFemaleHair()
    {
        if(_hair_p == null)
        {
            return;
        }

        if(_cur_female_hair > -1 && _cur_female_hair <= _hair_p.childCount - 1)
        {
            _hair_p.GetChild(_cur_female_hair).gameObject.SetActive(false);
        }
        _cur_female_hair++;
        if(_cur_female_hair >= _hair_p.childCount)
        {
            _cur_female_hair -= _hair_p.childCount;
        }
        _hair_p.GetChild(_cur_female_hair).gameObject.SetActive(true);
    }

    /// <summary>
    /// Advances the skin index with wraparound and applies the same colour and contrast to both the
    /// face and body materials. With 4 colours, index 3 becomes 0.
    /// </summary>
    void OnChooseFemaleSkin()
    {
        _cur_female_skin++;
        if(_cur_female_skin >= _female_skin_colors.Length)
        {
            _cur_female_skin -= _female_skin_colors.Length;
        }
        _face_renderer.material.color = _female_skin_colors[_cur_female_skin];
        _face_renderer.material.SetFloat("_Contrast", _female_skin_contrast[_cur_female_skin]);
        _body_renderer.material.color = _female_skin_colors[_cur_female_skin];
        _body_renderer.material.SetFloat("_Contrast", _female_skin_contrast[_cur_female_skin]);
    }

    #region 切换眉毛眼睛嘴巴鼻子的贴图
    /// <summary>
    /// For the female model, indices 0..Length-1 pick textures directly. For the other model, 0
    /// sets _AddMei to 0 and k shows texture k - 1, so with 3 textures the cycle runs off, 0, 1, 2.
    /// </summary>
    void OnChangeEyeBrowTexture()
    {
        // Only an empty array on the female model gives -1 here, and then nothing is cycled.
        if(_max_female_eyebrow_texture < 0)
        {
            return;
        }

        if(_model_type == eModelType.Female)
        {
            _cur_female_eyebrow_texture++;
            if(_cur_female_eyebrow_texture > _max_female_eyebrow_texture)
            {
                _cur_female_eyebrow_texture = 0;
            }
            _face_renderer.material.SetTexture("_AddTexMei", _female_eyebrow_textures[_cur_female_eyebrow_texture]);
        }
        else
        {
            _cur_female_eyebrow_texture++;
            if(_cur_female_eyebrow_texture > _max_female_eyebrow_texture)
            {
                _cur_female_eyebrow_texture = 0;
            }
            if(_cur_female_eyebrow_texture == 0)
            {
                _face_renderer.material.SetFloat("_AddMei", 0f);
            }
            else
            {
                _face_renderer.material.SetFloat("_AddMei", 1f);
                _face_renderer.material.SetTexture("_AddTexMei", _female_eyebrow_textures[_cur_female_eyebrow_texture - 1]);
            }
        }
    }
    /// <summary>
    /// Same scheme as the male eyebrow. Index 0 sets _AddYan to 0; index k sets it to 1 and shows
    /// texture k - 1.
    /// </summary>
    void OnChangeEyeTexture()
    {
        if(_max_female_eye_texture < 0)
        {
            return;
        }

        _cur_female_eye_texture++;
        if(_cur_female_eye_texture > _max_female_eye_texture)
        {
            _cur_female_eye_texture = 0;
        }
        if(_cur_female_eye_texture == 0)
        {
            _face_renderer.material.SetFloat("_AddYan", 0f);
        }
        else
        {
            _face_renderer.material.SetFloat("_AddYan", 1f);
            _face_renderer.material.SetTexture("_AddTexYan", _female_eye_textures[_cur_female_eye_texture - 1]);
        }
    }
    void OnChangeNoseTexture()
    {
        if(_max_female_nose_texture < 0)
        {
            return;
        }

        _cur_female_nose_texture++;
        if(_cur_female_nose_texture > _max_female_nose_texture)
        {
            _cur_female_nose_texture = 0;
        }
        if(_cur_female_nose_texture == 0)
        {
            _face_renderer.material.SetFloat("_AddBiZi", 0f);
        }
        else
        {
            _face_renderer.material.SetFloat("_AddBiZi", 1f);
            _face_renderer.material.SetTexture("_AddTexBiZi", _female_nose_textures[_cur_female_nose_texture - 1]);
        }
    }
    /// <summary>
    /// Same scheme for the mouth, but the strength comes from _huxu_slider instead of 1. For the
    /// male model that slider is hidden while the overlay is off. _huxu_slider is read for both
    /// models, so it must be assigned.
    /// </summary>
    void OnChangeMouseTexture()
    {
        if(_max_female_mouse_texture < 0)
        {
            return;
        }

        _cur_female_mouse_texture++;
        if(_cur_female_mouse_texture > _max_female_mouse_texture)
        {
            _cur_female_mouse_texture = 0;
        }
        if(_cur_female_mouse_texture == 0)
        {
            if(_model_type == eModelType.Male)
            {
                _huxu_slider.gameObject.SetActive(false);
            }
            _face_renderer.material.SetFloat("_AddZui", 0f);
        }
        else
        {
            _face_renderer.material.SetFloat("_AddZui", _huxu_slider.sliderValue);
            _face_renderer.material.SetTexture("_AddTexZui", _female_mouse_textures[_cur_female_mouse_texture - 1]);
            if(_model_type == eModelType.Male)
            {
                _huxu_slider.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Its value is saved and restored only for the male model.
    /// </summary>
    public UISlider _huxu_slider;
    /// <summary>
    /// Writes the slider value straight to _AddZui.
    /// </summary>
    void OnChangeHuXu(GameObject sender)
    {
        UISlider slider = sender.GetComponent<UISlider>();
        _face_renderer.material.SetFloat("_AddZui", slider.sliderValue);
    }
    #endregion

    /// <summary>
    /// Restores what SaveHead wrote, reading slider values by panel i and child j. Each texture,
    /// skin and hair index is set to its saved value minus 1, and its cycle method then steps it
    /// forward by one. That reapplies the saved index together with its material changes: a saved
    /// eye index of 2 becomes 1, then 2, showing texture 1. When nothing is saved, these indices
    /// restart at 0 and skin at 2.
    /// </summary>
    void LoadHead()
    {
        for(int i = 0 ; i < 6 ; i++)
        {
            for(int j = 0 ; j < _part_parents[i].transform.childCount ; j++)
            {
                if(PlayerPrefs.HasKey(_save_prefix + "_face_" + i + "_" + j)) // 注意这里不能p.GetComponent<UISlider>()，因为被隐藏掉是不会初始化！！！！
                {
                    UISlider slider = _part_parents[i].transform.GetChild(j).GetComponent<UISlider>();
                    slider.sliderValue = PlayerPrefs.GetFloat(_save_prefix + "_face_" + i + "_" + j);
                }
            }
        }
        if(_model_type == eModelType.Male && PlayerPrefs.HasKey(_save_prefix + "_face_huxu"))
        {
            _huxu_slider.sliderValue = PlayerPrefs.GetFloat(_save_prefix + "_face_huxu");
        }
        _cur_female_eyebrow_texture = PlayerPrefs.GetInt(_save_prefix + "_face_eyebrow_texture", 0) - 1;
        OnChangeEyeBrowTexture();

        _cur_female_eye_texture = PlayerPrefs.GetInt(_save_prefix + "_face_eye_texture", 0) - 1;
        OnChangeEyeTexture();

        _cur_female_mouse_texture = PlayerPrefs.GetInt(_save_prefix + "_face_mouse_texture", 0) - 1;
        OnChangeMouseTexture();

        _cur_female_nose_texture = PlayerPrefs.GetInt(_save_prefix + "_face_nose_texture", 0) - 1;
        OnChangeNoseTexture();

        _cur_female_skin = PlayerPrefs.GetInt(_save_prefix + "_face_skin", 2) - 1;
        OnChooseFemaleSkin();

        // Hides the hair child at the current index so it does not stay visible beside the
        // restored one.
        if(_hair_p != null)
        {
            _hair_p.GetChild(_cur_female_hair).gameObject.SetActive(false);
        }
        _cur_female_hair = PlayerPrefs.GetInt(_save_prefix + "_face_hair", 0) - 1;
        OnChooseFemaleHair();
    }

    /// <summary>
    /// Writes every slider value and the current indices under the keys LoadHead reads, for example
    /// f_face_3_2 for child 2 of panel 3.
    /// </summary>
    void SaveHead()
    {
        for(int i = 0 ; i < 6 ; i++)
        {
            for(int j = 0 ; j < _part_parents[i].transform.childCount ; j++)
            {
                UISlider slider = _part_parents[i].transform.GetChild(j).GetComponent<UISlider>();
                PlayerPrefs.SetFloat(_save_prefix + "_face_" + i + "_" + j, slider.sliderValue);
            }
        }
        if(_model_type == eModelType.Male)
        {
            PlayerPrefs.SetFloat(_save_prefix + "_face_huxu", _huxu_slider.sliderValue);
        }
        PlayerPrefs.SetInt(_save_prefix + "_face_eyebrow_texture", _cur_female_eyebrow_texture);
        PlayerPrefs.SetInt(_save_prefix + "_face_eye_texture", _cur_female_eye_texture);
        PlayerPrefs.SetInt(_save_prefix + "_face_mouse_texture", _cur_female_mouse_texture);
        PlayerPrefs.SetInt(_save_prefix + "_face_nose_texture", _cur_female_nose_texture);
        PlayerPrefs.SetInt(_save_prefix + "_face_skin", _cur_female_skin);
        PlayerPrefs.SetInt(_save_prefix + "_face_hair", _cur_female_hair);
    }
    
    /// <summary>
    /// Posts the face's slider values, keyed as SaveHead keys them, as one JSON object.
    /// </summary>
    void SaveFacePart()
    {
        Dictionary<string, float> values = new Dictionary<string, float>();
        for(int i = 0 ; i < 6 ; i++)
        {
            for(int j = 0 ; j < _part_parents[i].transform.childCount ; j++)
            {
                values[_save_prefix + "_face_" + i + "_" + j] = _part_parents[i].transform.GetChild(j).GetComponent<UISlider>().sliderValue;
            }
        }
        // The request runs as a coroutine, and this method returns without waiting for it.
        StartCoroutine(WebAccess.Instance.SaveFacePart(JsonMapper.ToJson(values)));
    }

    /// <summary>
    /// effect_param maps a slider's child index in panel index to its value, e.g. {"0":0.8,"1":0.6},
    /// as SaveHead keys them; each slider then sends its change on to the morph.
    /// </summary>
    void SetFaceParam(int index, string jsstr)
    {
        foreach(KeyValuePair<string, float> param in JsonMapper.ToObject<Dictionary<string, float>>(jsstr))
        {
            // Each key must parse as an int and name an existing child that has a UISlider.
            _part_parents[index].transform.GetChild(int.Parse(param.Key)).GetComponent<UISlider>().sliderValue = param.Value;
        }
    }

    /// <summary>
    /// Applies the preset chosen in popup i. It finds the first facepart with this sex and name,
    /// applies every selection whose name equals the popup's current text, then stops after that
    /// facepart.
    /// </summary>
    void SelectFacePart(int i, string name)
    {
        foreach(WebAsset.Facepart item in WebAsset.AssetData.TheFacepartAll.facepart)
        {
            if(item.sex == _sex && item.facepart_name == name)
            {
                foreach(WebAsset.Selection jsvalue in item.selection)
                {
                    if(jsvalue.facepart_select_name == _popup_selects[i].selection)
                    {
                        SetFaceParam(i, jsvalue.effect_param);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// These popup callbacks are ignored until the facepart data has been fetched.
    /// </summary>
    public void OnSelectionChangeEyeBrow()
    {
        if(WebAsset.AssetData.TheFacepartAll == null)
        {
            return;
        }
        SelectFacePart(0, "眉毛");
    }

    public void OnSelectionChangeEye()
    {
        if(WebAsset.AssetData.TheFacepartAll == null)
        {
            return;
        }
        SelectFacePart(1, "眼睛");
    }

    public void OnSelectionChangeEar()
    {
        if(WebAsset.AssetData.TheFacepartAll == null)
        {
            return;
        }
        SelectFacePart(2, "耳朵");
    }

    public void OnSelectionChangeNose()
    {
        if(WebAsset.AssetData.TheFacepartAll == null)
        {
            return;
        }
        SelectFacePart(3, "鼻子");
    }

    public void OnSelectionChangeFace()
    {
        if(WebAsset.AssetData.TheFacepartAll == null)
        {
            return;
        }
        SelectFacePart(4, "脸");
    }

    public void OnSelectionChangeMouse()
    {
        if(WebAsset.AssetData.TheFacepartAll == null)
        {
            return;
        }
        SelectFacePart(5, "嘴巴");
    }
}
