/*
 * Drives one body model. Start indexes every object under it by name, collects the meshes named in
 * _mesh_names, records the original toe, hand and head poses, sets both target and shown
 * measurements to BodySize's defaults, and builds the panel's sliders and selectors. A measurement
 * setter stores the target and then either applies it at once or starts EaseStature. Reshape turns
 * the shown values into ratios for the BoneFit components and MorphBody, and OnStatureSet then
 * tells the dressing room UI and refits worn garments. Garment fitting and triangle cutting need
 * ShowBody to have run, since it creates the ModelData entry and the cut mesh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One body model: its meshes and bones found by name under this object, its measurements reshaped
/// against BodySize's defaults, the face, hair and nails it wears, turning, poses, the T-show, and
/// the demo panel's selectors and sliders.
/// </summary>
public class BodyManager : MonoBehaviour
{
    // GUI scale from a 640 x 960 design screen, and whether the demo panel is drawn.
    public static Vector2 g_screen_scale = Vector2.one;
    public static bool g_show_ui = true;

    /// <summary>
    /// ShowBody sets _is_body_ready the first time it shows the body; until then, no garment
    /// fitting runs when a measurement changes.
    /// </summary>
    public eModelType _model_type = eModelType.Female;
    public float _base_height = 165;
    public bool _is_body_ready = false;

    // Body meshes in ModelData's order: 0 body, 1 under, 2 upper, 3 head (female only).
    public string[] _mesh_names = { "body", "under", "upper", "head" };
    // Mesh 0's leg region (x, y in model space) and armpit, for fitting long garments.
    public Rect _leg_rect = new Rect(-20, 0, 40, 75);
    public Vector3 _armpit = new Vector3(14, 120, 0);
    /// <summary>
    /// SetSkinColor picks its colour from this array, so its index must lie within it.
    /// </summary>
    public Color[] _skin_colors = { Color.white };
    /// <summary>
    /// When this is empty, ChangeNextPose does nothing.
    /// </summary>
    public string[] _pose_names = { };
    /// <summary>
    /// The number of seconds an eased measurement change takes.
    /// </summary>
    public float _ease_time = 0.5f;

    /// <summary>
    /// Start replaces all ten selectors with new ones, and OnSelfGUI draws them in field order.
    /// </summary>
    public UISelector _underwear_selector;
    public UISelector _shirt_selector;
    public UISelector _pant_selector;
    public UISelector _lifu_selector;
    public UISelector _shoe_selector;
    public UISelector _hand_selector;
    public UISelector _neck_selector;
    public UISelector _siwa_selector;
    public UISelector _lefthand_selector;
    public UISelector _righthand_selector;

    // The host's name of each StatureInfo index; 15 to 17 are not measured here.
    static readonly string[] _stature_keys = { "height", "weight", "chest", "waist", "butt", "shoulder", "armup", "armdown",
        "legup", "legdown", "armlength", "leguplength", "legdownlength", "bodylength", "chestgap", null, null, null, "head" };

    /// <summary>
    /// _stature holds the values asked for and _shown the values the bones carry now; the two
    /// differ only while EaseStature runs.
    /// </summary>
    StatureInfo _stature = new StatureInfo();
    StatureInfo _shown = new StatureInfo();
    /// <summary>
    /// Reshape applies this as an x angle on both foot bones.
    /// </summary>
    float _foot_angle = 0;
    /// <summary>
    /// One slider per non-null key, in key order.
    /// </summary>
    List<UIChangeSizeSlider> _sliders = new List<UIChangeSizeSlider>();

    // Every object under the body by name, as Start finds them; the first of a name is kept.
    Dictionary<string, Transform> _parts = new Dictionary<string, Transform>();
    /// <summary>
    /// Filled in _mesh_names order; a name with no matching object is skipped, so every later mesh
    /// moves down one index.
    /// </summary>
    List<SkinnedMeshRenderer> _meshes = new List<SkinnedMeshRenderer>();
    /// <summary>
    /// Mesh 0's full triangle list as Start found it; cutting always starts from it, and
    /// ShowFullBody restores it.
    /// </summary>
    int[] _body_triangles;
    /// <summary>
    /// The numbers (position / 3) of the full list's triangles left visible by the last cut; null
    /// before any cut.
    /// </summary>
    int[] _residual_triangles;
    /// <summary>
    /// Created by ShowBody, so cutting needs ShowBody to have run first.
    /// </summary>
    AutoSkinMesh _body_cut_mesh;
    MorphBody _morph;

    /// <summary>
    /// Index 0 is the left side and 1 the right; the original poses are world values taken in
    /// Start, before any reshaping.
    /// </summary>
    Transform[] _toes = new Transform[2];
    Transform[] _hands = new Transform[2];
    Transform _head;
    Vector3[] _toe_orig_pos = new Vector3[2];
    Quaternion[] _toe_orig_rot = new Quaternion[2];
    Vector3[] _hand_orig_pos = new Vector3[2];
    Quaternion[] _hand_orig_rot = new Quaternion[2];
    Vector3 _head_orig_pos;
    Quaternion _head_orig_rot;

    GameObject _face;
    GameObject[] _nail_parts = new GameObject[0];
    Cloth _hair;
    /// <summary>
    /// Hair is shown only while neither the hat nor the face asks to hide it.
    /// </summary>
    bool _hat_hides_hair;
    bool _face_hides_hair;

    /// <summary>
    /// Starts at -1 so the first ChangeNextPose plays pose 0.
    /// </summary>
    int _pose_index = -1;
    bool _in_tshow = false;
    /// <summary>
    /// Saved when the T-show starts and put back when it ends.
    /// </summary>
    Vector3 _tshow_body_pos;
    Quaternion _tshow_body_rot;
    Vector3 _tshow_camera_pos;
    Quaternion _tshow_camera_rot;

    /// <summary>
    /// The local rotation at Start; StopTurnAround returns the body to it.
    /// </summary>
    Quaternion _front;
    bool _allowed_rotate = true;
    /// <summary>
    /// The mouse x from the previous frame of a drag.
    /// </summary>
    float _drag_x;
    bool _is_started = false;

    void Start()
    {
        // For example, a 1280 × 1920 screen gives a scale of (2, 2) for every panel rect.
        g_screen_scale = new Vector2(Screen.width / 640f, Screen.height / 960f);
        _front = transform.localRotation;
        // Inactive objects are included, so bones and parts under hidden objects are found too.
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            _parts.TryAdd(t.name, t);
        }

        foreach (string mesh_name in _mesh_names)
        {
            Transform t = Find(mesh_name);
            if (t != null)
            {
                _meshes.Add(t.GetComponent<SkinnedMeshRenderer>());
            }
        }
        // Mesh 0's full triangle list is kept before anything cuts it.
        _body_triangles = _meshes[0].sharedMesh.triangles;
        _morph = GetComponentInChildren<MorphBody>(true);
        if (_morph != null)
        {
            _morph.MorphBodySetMesh(_meshes[0].sharedMesh);
        }

        string[] sides = { "L", "R" };
        for (int i = 0; i < 2; i++)
        {
            _toes[i] = Find("Bip01 " + sides[i] + " Toe0");
            _hands[i] = Find("Bip01 " + sides[i] + " Hand");
            // These are recorded before Reshape ever runs, so they are the bones' unreshaped world
            // poses.
            _toe_orig_pos[i] = _toes[i].position;
            _toe_orig_rot[i] = _toes[i].rotation;
            _hand_orig_pos[i] = _hands[i].position;
            _hand_orig_rot[i] = _hands[i].rotation;
        }
        _head = Find("Bip01 Head");
        _head_orig_pos = _head.position;
        _head_orig_rot = _head.rotation;

        // Defaults come from BodySize at the base height; indexes 15 to 17 are skipped and get no
        // slider.
        BodySize size = new BodySize(_model_type, _base_height);
        for (int i = 0; i < _stature_keys.Length; i++)
        {
            if (_stature_keys[i] == null)
            {
                continue;
            }
            // Target and shown values start equal, so nothing eases at start.
            _stature.SetIndex(i, DefaultSize(size, i));
            _shown.SetIndex(i, DefaultSize(size, i));
            // Sliders stack 30 design units apart from y 30, so the fourth sits at 120; each rect
            // is scaled by g_screen_scale.
            _sliders.Add(new UIChangeSizeSlider(_stature_keys[i], new Rect(10 * g_screen_scale.x, (30 + 30 * _sliders.Count) * g_screen_scale.y, 50 * g_screen_scale.x, 20 * g_screen_scale.y),
                0.8f, 1.2f, 1.0f, DefaultSize(size, i)));
        }

        // Ten selectors stack 50 design units apart from y 30, in the order of the fields assigned
        // below.
        string[] selector_names = { "内衣", "上衣", "裤子", "礼服", "鞋子", "手", "项链", "丝袜", "左手", "右手" };
        UISelector[] selectors = new UISelector[selector_names.Length];
        for (int i = 0; i < selectors.Length; i++)
        {
            selectors[i] = new UISelector(selector_names[i], new Rect(400 * g_screen_scale.x, (30 + 50 * i) * g_screen_scale.y, 230 * g_screen_scale.x, 44 * g_screen_scale.y), true);
        }
        _underwear_selector = selectors[0];
        _shirt_selector = selectors[1];
        _pant_selector = selectors[2];
        _lifu_selector = selectors[3];
        _shoe_selector = selectors[4];
        _hand_selector = selectors[5];
        _neck_selector = selectors[6];
        _siwa_selector = selectors[7];
        _lefthand_selector = selectors[8];
        _righthand_selector = selectors[9];

        // Set last, so IsStarted reports true only once every lookup above is done.
        _is_started = true;
    }

    void Update()
    {
        // A horizontal drag turns the body about its vertical axis.
        if (Input.GetMouseButtonDown(0))
        {
            // A press only records where the drag starts.
            _drag_x = Input.mousePosition.x;
        }
        else if (_allowed_rotate && Input.GetMouseButton(0))
        {
            // The body turns half a degree per pixel, so dragging 20 pixels left turns it 10
            // degrees about y. _drag_x moves each frame, so each frame turns only by that frame's
            // movement.
            transform.Rotate(0, (_drag_x - Input.mousePosition.x) * 0.5f, 0);
            _drag_x = Input.mousePosition.x;
        }
    }

    /// <summary>
    /// Returns null for any name that was not under the body when Start ran, including objects
    /// added later.
    /// </summary>
    Transform Find(string bone_name)
    {
        return _parts.GetValueOrDefault(bone_name);
    }

    /// <summary>
    /// Maps a StatureInfo index to BodySize's default. Indexes 15 to 17 and any other unlisted
    /// index give 0, which Reshape reads as a ratio of 1.
    /// </summary>
    static float DefaultSize(BodySize s, int i)
    {
        switch (i)
        {
        case 0: return s.s_height;
        case 1: return s.s_weight;
        case 2: return s.s_chest;
        case 3: return s.s_waist;
        case 4: return s.s_butt;
        case 5: return s.s_shoulder;
        case 6: return s.s_armup_width;
        case 7: return s.s_armdown_width;
        case 8: return s.s_legup_width;
        case 9: return s.s_legdown_width;
        case 10: return s.s_arm;
        case 11: return s.s_legup;
        case 12: return s.s_legdown;
        case 13: return s.s_body;
        case 14: return s.s_chest_gap;
        case 18: return s.s_head;
        }
        return 0;
    }

    public bool IsStarted()
    {
        return _is_started;
    }

    /// <summary>
    /// The first time the body is shown, its fitting data is built from its meshes as they stand.
    /// </summary>
    public void ShowBody(bool is_show)
    {
        // The active state is set before the ready check, so showing and hiding work on every
        // call, while the fitting data is built only once.
        gameObject.SetActive(is_show);
        if (!is_show || _is_body_ready)
        {
            return;
        }
        ModelData model_data = new ModelData(_meshes, _model_type);
        model_data.InitLegIndexes(_leg_rect);
        model_data.SetArmpit(_armpit);
        // Replaces any ModelData already stored for this model type.
        ModelData._model_data[_model_type] = model_data;

        // Body mesh 0 as a mesh of its own, so garments can hide what they cover of it.
        GameObject cut = new GameObject("body_cut");
        cut.transform.parent = transform;
        // The cut object is created inactive and carries mesh 0 for AutoSkinMesh.
        cut.SetActive(false);
        MeshFilter cut_filter = cut.AddComponent<MeshFilter>();
        cut_filter.sharedMesh = _meshes[0].sharedMesh;
        cut.AddComponent<MeshRenderer>().material = _meshes[0].material;
        // Nothing waits on the body's own fitting, so it gets no callback.
        _body_cut_mesh = new AutoSkinMesh(cut_filter, _model_type, new List<int>(), eAutoSkinMeshType.Body, null);

        _is_body_ready = true;
    }

    #region stature
    /// <summary>
    /// Each setter passes the StatureInfo index of its key in _stature_keys; the head's index is
    /// 18.
    /// </summary>
    public void SetHeight(float v, bool instant) { SetStature(0, v, instant); }
    public void SetWeight(float v, bool instant) { SetStature(1, v, instant); }
    public void SetChest(float v, bool instant) { SetStature(2, v, instant); }
    public void SetWaist(float v, bool instant) { SetStature(3, v, instant); }
    public void SetButt(float v, bool instant) { SetStature(4, v, instant); }
    public void SetShoulder(float v, bool instant) { SetStature(5, v, instant); }
    public void SetArmUp(float v, bool instant) { SetStature(6, v, instant); }
    public void SetArmDown(float v, bool instant) { SetStature(7, v, instant); }
    public void SetLegUp(float v, bool instant) { SetStature(8, v, instant); }
    public void SetLegDown(float v, bool instant) { SetStature(9, v, instant); }
    public void SetArmLength(float v, bool instant) { SetStature(10, v, instant); }
    public void SetLegupLength(float v, bool instant) { SetStature(11, v, instant); }
    public void SetLegdownLength(float v, bool instant) { SetStature(12, v, instant); }
    public void SetBodyLength(float v, bool instant) { SetStature(13, v, instant); }
    public void SetChestGap(float v, bool instant) { SetStature(14, v, instant); }
    public void SetHead(float v, bool instant) { SetStature(18, v, instant); }

    public void SetFootAngle(float v)
    {
        // The one-argument form applies the angle at once.
        SetFootAngle(v, true);
    }

    public void SetFootAngle(float v, bool instant)
    {
        // The body is reshaped and the value reported under the key "footangle".
        _foot_angle = v;
        Reshape();
        OnStatureSet("footangle", v);
    }

    /// <summary>
    /// Keeps the value; the body takes it at once, or eases to it over _ease_time.
    /// </summary>
    void SetStature(int index, float v, bool instant)
    {
        // Read before the target changes, so an ease starts from what the body shows now, even in
        // the middle of another ease.
        float from = _shown.GetIndex(index);
        _stature.SetIndex(index, v);
        // An instant change sets shown and target equal and notifies at once.
        if (instant)
        {
            _shown.SetIndex(index, v);
            Reshape();
            OnStatureSet(_stature_keys[index], v);
        }
        else
        {
            StartCoroutine(EaseStature(index, from, v));
        }
    }

    IEnumerator EaseStature(int index, float from, float to)
    {
        // t grows by each frame's time. With 0.5 s and 0.1 s frames, for example, the shown value
        // goes 0 %, 20 %, 40 %, 60 % and 80 % of the way.
        for (float t = 0; t < _ease_time; t += Time.deltaTime)
        {
            _shown.SetIndex(index, Mathf.Lerp(from, to, t / _ease_time));
            Reshape();
            yield return 0;
        }
        // The loop never reaches t = 1, so the exact target is set after it. The tip update and
        // garment refit happen once, here, rather than on each frame.
        _shown.SetIndex(index, to);
        Reshape();
        OnStatureSet(_stature_keys[index], to);
    }

    // The measurement's tip is shown, and worn garments are fitted to the new shape.
    void OnStatureSet(string key, float v)
    {
        // Needs BodyControl.Instance and its dressing room UI to exist; the key and value travel
        // as one pair.
        BodyControl.Instance._dressing_room_ui.SendMessage("OnStatureChanged", new KeyValuePair<string, float>(key, v));
        // Garments are not refit until ShowBody has built the fitting data.
        if (_is_body_ready)
        {
            OnSelectedClothChanged();
        }
    }

    /// <summary>
    /// Puts the shown measurements on the bones and morphs, each as a ratio to BodySize's default
    /// for this model type at the shown height.
    /// </summary>
    void Reshape()
    {
        // BodySize is taken at the shown height, so a measurement that matches the default for
        // that height gives ratio 1, as does any index whose default is 0.
        BodySize size = new BodySize(_model_type, _shown.height);
        float[] r = new float[_stature_keys.Length];
        for (int i = 0; i < r.Length; i++)
        {
            float d = DefaultSize(size, i);
            r[i] = d == 0 ? 1 : _shown.GetIndex(i) / d;
        }
        // Weight sets girth through its square root: a weight 1.21 times the default widens the
        // pelvis and spine by 1.1. Max keeps a negative ratio from reaching the square root.
        float width = Mathf.Sqrt(Mathf.Max(r[1], 0));

        // The whole bone tree scales with height against the base; for example, 181.5 on a base of
        // 165 gives 1.1.
        Fit("Bip01", Vector3.one * (_shown.height / _base_height));
        Fit("Bip01 Pelvis", new Vector3(width, 1, width));
        // Spine length follows the body-length ratio.
        Fit("Bip01 Spine", new Vector3(width, r[13], width));
        Fit("Bip01 Head", Vector3.one * r[18]);
        string[] sides = { "L", "R" };
        for (int i = 0; i < 2; i++)
        {
            float sign = i == 0 ? 1 : -1;
            // Arm length stretches both arm bones along x, and the upper and lower leg lengths
            // stretch the thigh and calf along y.
            Fit("Bip01 " + sides[i] + " UpperArm", new Vector3(r[10], 1, 1));
            Fit("Bip01 " + sides[i] + " Forearm", new Vector3(r[10], 1, 1));
            Fit("Bip01 " + sides[i] + " Thigh", new Vector3(1, r[11], 1));
            Fit("Bip01 " + sides[i] + " Calf", new Vector3(1, r[12], 1));
            // Each clavicle moves out by half the shoulder difference. A shoulder 4 over the
            // default moves the left one by +2 and the right by −2 on x. The breasts move the same
            // way with the chest gap.
            Offset("Bip01 " + sides[i] + " Clavicle", new Vector3(sign * (_shown.shoulder - size.s_shoulder) * 0.5f, 0, 0));
            Offset("Bip01 " + sides[i] + " Breast", new Vector3(sign * (_shown.chestgap - size.s_chest_gap) * 0.5f, 0, 0));
            Transform foot = Find("Bip01 " + sides[i] + " Foot");
            if (foot != null)
            {
                // The foot angle goes to both Foot bones about x.
                GetBoneFit(foot).SetAngle(new Vector3(_foot_angle, 0, 0));
            }
        }
        // Parents first, so each bone makes up for its parent's new scale.
        foreach (BoneFit bone in GetComponentsInChildren<BoneFit>(true))
        {
            bone.RefreshScale(false);
        }

        if (_morph != null)
        {
            // Girths go to the morphs as ratios; shoulder, lengths and head are handled by bones
            // alone.
            _morph.MorphBodySetChest(r[2]);
            _morph.MorphBodySetWaist(r[3]);
            _morph.MorphBodySetButt(r[4]);
            _morph.MorphBodySetArmUp(r[6]);
            _morph.MorphBodySetArmDown(r[7]);
            _morph.MorphBodySetLegUp(r[8]);
            _morph.MorphBodySetLegDown(r[9]);
        }
    }

    /// <summary>
    /// Adds a BoneFit on first use, so only bones that Reshape has touched carry one.
    /// </summary>
    BoneFit GetBoneFit(Transform bone)
    {
        BoneFit fit = bone.GetComponent<BoneFit>();
        return fit != null ? fit : bone.gameObject.AddComponent<BoneFit>();
    }

    void Fit(string bone_name, Vector3 scale)
    {
        Transform bone = Find(bone_name);
        if (bone != null)
        {
            GetBoneFit(bone).SetScale(scale);
        }
    }

    void Offset(string bone_name, Vector3 offset)
    {
        Transform bone = Find(bone_name);
        if (bone != null)
        {
            GetBoneFit(bone).SetOffset(offset);
        }
    }

    /// <summary>
    /// Every measurement under the key ISiren.SetStature reads, as a string, and the foot angle.
    /// </summary>
    public string GetStature()
    {
        // Reads the target values rather than the shown ones, so during an ease it reports the
        // value being eased to; every value is written as a string.
        JSONObject jd = new JSONObject();
        for (int i = 0; i < _stature_keys.Length; i++)
        {
            if (_stature_keys[i] != null)
            {
                jd.AddField(_stature_keys[i], _stature.GetIndex(i).ToString());
            }
        }
        jd.AddField("footangle", _foot_angle.ToString());
        return jd.ToString();
    }
    #endregion

    public void SetSkinColor(int index)
    {
        // Every body mesh and every renderer under the current face gets the colour.
        Color color = _skin_colors[index];
        foreach (SkinnedMeshRenderer r in _meshes)
        {
            r.material.color = color;
        }
        if (_face != null)
        {
            foreach (Renderer r in _face.GetComponentsInChildren<Renderer>(true))
            {
                r.material.color = color;
            }
        }
    }

    public void ChangeNextPose()
    {
        if (_pose_names.Length == 0)
        {
            return;
        }
        // Cycles through the names; with two poses, the index runs -1, 0, 1, 0.
        _pose_index = (_pose_index + 1) % _pose_names.Length;
        animation.Play(_pose_names[_pose_index]);
    }

    /// <summary>
    /// True starts the show; false ends it once, puts body and camera back and tells the host.
    /// </summary>
    public void GoTShow(bool is_show)
    {
        // The camera is TShowControl's, and its place is saved at the start and put back at the
        // end.
        Transform camera = TShowControl.Instance._camera;
        if (is_show)
        {
            _in_tshow = true;
            _tshow_body_pos = transform.position;
            _tshow_body_rot = transform.rotation;
            _tshow_camera_pos = camera.position;
            _tshow_camera_rot = camera.rotation;
            BodyControl.Instance._TShow_obj.SetActive(true);
            TShowControl.Instance.StartTShow();
        }
        else if (_in_tshow)
        {
            _in_tshow = false;
            BodyControl.Instance._TShow_obj.SetActive(false);
            transform.position = _tshow_body_pos;
            transform.rotation = _tshow_body_rot;
            camera.position = _tshow_camera_pos;
            camera.rotation = _tshow_camera_rot;
            ISirenCallObjC.OnTShowOver();
        }
    }

    public void StartTurnAround(int speed)
    {
        // Reuses the body's AutoRotate if one exists, so repeated calls only change the speed
        // about y.
        AutoRotate rotate = GetComponent<AutoRotate>();
        if (rotate == null)
        {
            rotate = gameObject.AddComponent<AutoRotate>();
        }
        rotate.Speed = new Vector3(0, speed, 0);
        rotate.enabled = true;
    }

    public void StopTurnAround()
    {
        AutoRotate rotate = GetComponent<AutoRotate>();
        if (rotate != null)
        {
            rotate.enabled = false;
        }
        // The front rotation is restored even if no AutoRotate was ever added.
        transform.localRotation = _front;
    }

    public void SetAllowedRotate(bool is_allowed)
    {
        _allowed_rotate = is_allowed;
    }

    // Puts an asset made in the body's space on a bone, keeping where it stands.
    void Attach(GameObject obj, Transform bone)
    {
        // Detaching first and matching the body's position and rotation at scale 1 lines the asset
        // up with the body. Setting the parent then keeps that world pose under the bone.
        obj.transform.parent = null;
        obj.transform.localScale = Vector3.one;
        obj.transform.position = transform.position;
        obj.transform.rotation = transform.rotation;
        obj.transform.parent = bone;
        obj.SetActive(true);
    }

    public void SetFace(GameObject obj, bool hide_hair)
    {
        // The earlier face is hidden unless it is the same object.
        if (_face != null && _face != obj)
        {
            _face.SetActive(false);
        }
        _face = obj;
        Attach(obj, _head);
        _face_hides_hair = hide_hair;
        RefreshHair();
    }

    /// <summary>
    /// Parts named "left" go on the left hand, the others on the right, in place of the last
    /// nails.
    /// </summary>
    public void SetNail(GameObject obj)
    {
        foreach (GameObject part in _nail_parts)
        {
            part.SetActive(false);
        }
        List<GameObject> parts = new List<GameObject>();
        // The parts are listed first, since each one leaves obj's children when it is reparented.
        foreach (Transform part in obj.transform)
        {
            parts.Add(part.gameObject);
        }
        Attach(obj, transform);
        foreach (GameObject part in parts)
        {
            // The match is case-sensitive: a part named "nail_left_2" goes to the left hand. obj
            // itself stays on the body root.
            part.transform.parent = part.name.Contains("left") ? _hands[0] : _hands[1];
            part.SetActive(true);
        }
        // Kept so the next SetNail can hide these parts.
        _nail_parts = parts.ToArray();
    }

    public void SetHair(Cloth hair)
    {
        if (_hair != null && _hair != hair)
        {
            _hair.GetGameObject().SetActive(false);
        }
        _hair = hair;
        // Hair that is not fitted to the body sits on the head.
        if (hair.GetGameObject().transform.parent == null)
        {
            Attach(hair.GetGameObject(), _head);
        }
        RefreshHair();
    }

    public void ClothHideHair(bool is_hide)
    {
        _hat_hides_hair = is_hide;
        RefreshHair();
    }

    void RefreshHair()
    {
        if (_hair != null)
        {
            _hair.GetGameObject().SetActive(!_hat_hides_hair && !_face_hides_hair);
        }
    }

    #region bones
    /// <summary>
    /// Index 0 is the left side and 1 the right; the original values come from Start.
    /// </summary>
    public Transform GetFootToe(int i) { return _toes[i]; }
    public Vector3 GetToeOrigPos(int i) { return _toe_orig_pos[i]; }
    public Quaternion GetToeOrigRotation(int i) { return _toe_orig_rot[i]; }
    public Transform GetHand(int i) { return _hands[i]; }
    public Vector3 GetHandOrigPos(int i) { return _hand_orig_pos[i]; }
    public Quaternion GetHandOrigRotation(int i) { return _hand_orig_rot[i]; }
    public Transform GetHead() { return _head; }
    public Vector3 GetHeadOrigPos() { return _head_orig_pos; }
    public Quaternion GetHeadOrigRotation() { return _head_orig_rot; }
    #endregion

    #region cutting
    /// <summary>
    /// Hides the triangles of body mesh 0 that worn opaque garments cover.
    /// </summary>
    public void CutModelInsideTriangles()
    {
        // Gathers the covering meshes of every worn garment that ClothManager lists.
        List<AutoSkinMesh> covering = new List<AutoSkinMesh>();
        foreach (Cloth cloth in ClothManager.GetClothList())
        {
            covering.AddRange(cloth._cut_triangle_list);
        }
        List<int> intersect_t = new List<int>();
        Dictionary<int, float> invisible = new Dictionary<int, float>();
        // Cuts from the full triangle list each time, so earlier cuts do not pile up; needs
        // ShowBody to have run first.
        int[] left = MeshCollision.CutInvisibleTriangle(_body_cut_mesh, _body_triangles, covering.ToArray(), ref intersect_t, ref invisible);
        // Mesh 0 now draws only the kept triangles.
        _meshes[0].sharedMesh.triangles = left;

        // Triangle numbers of mesh 0 that are still shown.
        HashSet<(int, int, int)> kept = new HashSet<(int, int, int)>();
        for (int i = 0; i < left.Length; i += 3)
        {
            kept.Add((left[i], left[i + 1], left[i + 2]));
        }
        List<int> residual = new List<int>();
        // Each full-list triangle whose index triple survives gives its number, so keeping
        // triangles 0 and 2 yields [0, 2]. Triples are compared in order, so the same three
        // vertices listed in another order do not match.
        for (int i = 0; i < _body_triangles.Length; i += 3)
        {
            if (kept.Contains((_body_triangles[i], _body_triangles[i + 1], _body_triangles[i + 2])))
            {
                residual.Add(i / 3);
            }
        }
        _residual_triangles = residual.ToArray();
    }

    public int[] GetModelResidualTrianglesIndex()
    {
        return _residual_triangles;
    }

    public void ShowFullBody()
    {
        // Puts back the full list saved in Start, undoing any cut.
        _meshes[0].sharedMesh.triangles = _body_triangles;
    }

    /// <summary>
    /// Bakes the body as it stands, fits every worn garment to it, and shows the underwear only
    /// where no worn garment covers it, unless that garment keeps it.
    /// </summary>
    public void OnSelectedClothChanged()
    {
        // Each body mesh is baked in its current pose, in _meshes order, and the lists are passed
        // by ref to every garment in turn.
        List<Vector3[]> vertices = new List<Vector3[]>();
        List<Vector3[]> normals = new List<Vector3[]>();
        foreach (SkinnedMeshRenderer r in _meshes)
        {
            Mesh baked = new Mesh();
            r.BakeMesh(baked);
            vertices.Add(baked.vertices);
            normals.Add(baked.normals);
        }
        bool show_under = true;
        bool show_upper = true;
        foreach (Cloth cloth in ClothManager.GetClothList())
        {
            cloth.RefreshAutoSkinMesh(ref vertices, ref normals);
            if (!cloth._retainunderware)
            {
                // A Suit without _retainunderware hides both meshes, an Upper hides only mesh 2,
                // and a garment with the flag hides neither.
                show_under &= cloth._cloth_type != eClothType.Under && cloth._cloth_type != eClothType.Suit;
                show_upper &= cloth._cloth_type != eClothType.Upper && cloth._cloth_type != eClothType.Suit;
            }
        }
        // Needs meshes 1 and 2 to exist.
        _meshes[1].enabled = show_under;
        _meshes[2].enabled = show_upper;
    }
    #endregion

    #region demo panel
    /// <summary>
    /// Draws the selectors and the measurement sliders; a moved slider sets its measurement.
    /// </summary>
    public void OnSelfGUI()
    {
        // The order is fixed and matches Start's layout.
        UISelector[] selectors = { _underwear_selector, _shirt_selector, _pant_selector, _lifu_selector, _shoe_selector,
            _hand_selector, _neck_selector, _siwa_selector, _lefthand_selector, _righthand_selector };
        foreach (UISelector selector in selectors)
        {
            selector.DrawSelf();
        }
        // s counts sliders separately from i, since null keys have none; i = 18, the head, takes
        // slider 15.
        int s = 0;
        for (int i = 0; i < _stature_keys.Length; i++)
        {
            if (_stature_keys[i] == null)
            {
                continue;
            }
            UIChangeSizeSlider slider = _sliders[s++];
            if (slider.DrawSelf())
            {
                SetStature(i, slider._slider_value * slider._scale_value, true);
            }
        }
    }

    public int GetSelectIdx()
    {
        // The enum's integer value.
        return (int)_model_type;
    }

    /// <summary>
    /// The id of the worn garment of that kind (an eClothType value), or -1.
    /// </summary>
    public int GetClothIdxByKind(int idx, int kind)
    {
        // Returns the first match in ClothManager's list order.
        foreach (Cloth cloth in ClothManager.GetClothList())
        {
            if ((int)cloth._cloth_type == kind)
            {
                return cloth._id;
            }
        }
        return -1;
    }

    public int GetClothCountByKind(int idx)
    {
        // Counts every garment that ClothManager lists.
        return ClothManager.GetClothList().Length;
    }
    #endregion
}
