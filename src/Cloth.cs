/*
 * Wraps one garment asset and handles its meshes, its conflicts with other worn garments, its
 * skinning and how it is cut against them. The constructor widens the mesh bounds and moves shoes
 * and some accessories to the origin. AddAutoSkinMesh wraps each mesh in an AutoSkinMesh, and
 * _on_init_done fires when every wrapper reports done. CutInsideTriangles gathers the meshes of
 * the visible garments it lies under and runs CutMesh, which sets _is_cut_done. ClothUpdate,
 * called by the owner, then writes the stored triangle arrays back once. The Setup methods parent
 * garment parts to body bones while those bones are posed back to their original state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cloth : Asset {
    public delegate void InitDone();
    public delegate void CutDone();

    public InitDone _on_init_done;
    public CutDone  _on_cut_done;
    public eClothType _cloth_type;
    public int _layer;
    public eClothIsTop _istop;
	public float	_footangle;

    private MeshFilter[] _meshs;
    private eModelType _cloth_model_type;

    private List<AutoSkinMesh> _autoskin_list = new List<AutoSkinMesh>();
    /// <summary>
    /// Holds the same AutoSkinMesh objects as _autoskin_list in the same order; CutMesh relies on
    /// one index addressing both lists.
    /// </summary>
    public List<AutoSkinMesh> _cut_triangle_list = new List<AutoSkinMesh>();
    /// <summary>
    /// Set when a cut starts, so ClothUpdate applies each finished cut only once.
    /// </summary>
    private bool _watching_cut_done = false;
    public bool _is_cut_done = true;

    /// <summary>
    /// Rebuilt on each CutInsideTriangles call from the garments this one lies under.
    /// </summary>
    private List<AutoSkinMesh> _cut_meshs_other = new List<AutoSkinMesh>();
    
    /// <summary>
    /// One triangle array per entry of _cut_triangle_list, in the same order, consumed by
    /// CheckCutDone.
    /// </summary>
    private List<int[]> _curr_final_ts = new List<int[]>();

    public Transform[] _shoes;

    private List<int> _autoskin_model_mesh_list;
    private eAutoSkinMeshType _autoskin_type;

    /// <summary>
    /// These flags make SetupBag, SetupGlass and SetupHat run at most once per garment; nothing
    /// shown clears them.
    /// </summary>
    private bool _is_bag_setted = false;
    private bool _is_glass_setted = false;
    private bool _is_hat_setted = false;

    public bool _retainunderware = false;

    public Texture2D _thumbnail = null;

    public string _brand = string.Empty;
    public string _price = string.Empty;

    public Cloth(int id, string name, string url, eClothType cloth_type, eModelType model_type, int layer, eClothIsTop istop, GameObject gameobject, List<int> autoskin_model_mesh_list, eAutoSkinMeshType autoskin_type, bool retainunderware, Texture2D thumbnail) : base(id, name, url, eAssetType.Cloth, gameobject) {
        _cloth_type = cloth_type;
        _cloth_model_type = model_type;
        _layer = layer;
        _istop = istop;

        _autoskin_model_mesh_list = autoskin_model_mesh_list;
        _autoskin_type = autoskin_type;

        _retainunderware = retainunderware;

        _meshs = _gameobject.GetComponentsInChildren<MeshFilter>();
        for (int i = 0; i < _meshs.Length; ++i) {
            // A 1000-unit box around the origin keeps bounds-based culling from dropping the mesh
            // wherever its vertices end up inside that box.
            _meshs[i].mesh.bounds = new Bounds(Vector3.zero, new Vector3(1000f, 1000f, 1000f));
        }

        if (_cloth_type == eClothType.Shoe) {
            _gameobject.transform.position = Vector3.zero;
            _gameobject.transform.rotation = Quaternion.identity;
        }
        // Accessories in layers 201 to 300 get the same reset to origin as shoes.
        if (_cloth_type == eClothType.Accessories && _layer >= 201 && _layer <= 300) {
            _gameobject.transform.position = Vector3.zero;
            _gameobject.transform.rotation = Quaternion.identity;
        }

        _thumbnail = thumbnail;
    }

    public void SetFootAngle(float footangle) {
		_footangle = footangle;
	}

    public bool CheckDuplicate(Cloth other) {
        return CheckDuplicate(other._cloth_type, other._layer);
    }

    /// <summary>
    /// Shoes clash only with shoes, and accessories only with an accessory of the same layer. A
    /// suit clashes with everything except Under garments in layers 111 to 150, checked in both
    /// directions. For example, Suit against Under 150 falls through to the final check and gives
    /// false, while Suit against Under 151 gives true. Anything else clashes only on equal type and
    /// layer.
    /// </summary>
    public bool CheckDuplicate(eClothType type, int layer) {
        if (type == eClothType.Shoe || _cloth_type == eClothType.Shoe) {
            return (type == _cloth_type);
        }
        
        if (type == eClothType.Accessories || _cloth_type == eClothType.Accessories) {
            return (type == _cloth_type && layer == _layer);
        }
        
        if (type == eClothType.Suit) {
            if (_cloth_type != eClothType.Under || _layer <= 110 || _layer > 150) {
                return true;
            }
        }
        
        if (_cloth_type == eClothType.Suit) {
            if (type != eClothType.Under || layer <= 110 || layer > 150) {
                return true;
            }
        }

        if (_cloth_type == type && layer == _layer) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Passes the model's vertex and normal lists to every auto-skinned mesh; shoes are skipped.
    /// </summary>
    public void RefreshAutoSkinMesh(ref List<Vector3[]> model_vertices, ref List<Vector3[]> model_normals) {
        if (_cloth_type == eClothType.Shoe) {
            return;
        }
        
        foreach (AutoSkinMesh mesh in _autoskin_list) {
            mesh.RefreshMesh(ref model_vertices, ref model_normals);
        }        
    }

    /// <summary>
    /// Each AutoSkinMesh calls this back; the garment-level callback fires only on a call that
    /// finds no mesh still pending.
    /// </summary>
    private void OnAutoSkinInitDone() {
        bool is_pending = false;
        
        foreach (AutoSkinMesh mesh in _autoskin_list) {
            if (!mesh.IsInitDone()) {
                is_pending = true;
            }
        }

        if (!is_pending && _on_init_done != null) {
            _on_init_done();
        }
    }

    public void AddAutoSkinMesh() {
        // Only these types are auto-skinned; for other types, _on_init_done fires at once, since
        // no mesh will call back.
        if (_cloth_type == eClothType.Suit || _cloth_type == eClothType.Upper || _cloth_type == eClothType.Under || _cloth_type == eClothType.Shoe || (_cloth_type == eClothType.Accessories && _layer <= 60)) {
            foreach (MeshFilter mesh in _meshs) {
                AutoSkinMesh sk_mesh = new AutoSkinMesh(mesh, _cloth_model_type, _autoskin_model_mesh_list, _autoskin_type, OnAutoSkinInitDone);
                _autoskin_list.Add(sk_mesh);
                _cut_triangle_list.Add(sk_mesh);
            }
        }
        else {
            if (_on_init_done != null) {
                _on_init_done();
            }
        }
    }

    public void ShowAllTriangles() {
        foreach (AutoSkinMesh mesh in _autoskin_list) {
            mesh.MeshReset();
        }
    }

    /// <summary>
    /// Uses only visible garments, from ClothManager.GetClothList. The other garment's meshes are
    /// collected when this one lies under it: a lower layer of the same type, or one of the listed
    /// type and top/down pairings. For example, this Under at layer 101 and another Under at layer
    /// 120 collects the other's meshes.
    /// </summary>
    public void CutInsideTriangles(int[] model_residual_tri_idx) {
        _cut_meshs_other.Clear();
        
        Cloth[] cloth_array = ClothManager.GetClothList();
        foreach (Cloth cloth in cloth_array) {
            if (cloth == this) {
                continue;
            }

            bool is_inside = false;

            if (_cloth_type == cloth._cloth_type) {
                if (_layer < cloth._layer) {
                    is_inside = true;
                }
            }
            else if (_cloth_type == eClothType.Upper && cloth._cloth_type == eClothType.Under) {
                if (cloth._istop == eClothIsTop.Top || _istop == eClothIsTop.Down) {
                    is_inside = true;
                }
            }
            else if (_cloth_type == eClothType.Under && cloth._cloth_type == eClothType.Upper) {
                if (_istop == eClothIsTop.Down && cloth._istop == eClothIsTop.Top) {
                    is_inside = true;
                }
            }
            else if (_cloth_type == eClothType.Under && cloth._cloth_type == eClothType.Shoe) {
                if (cloth._istop == eClothIsTop.Top) {
                    is_inside = true;
                }
            }
            else if (_cloth_type == eClothType.Shoe && cloth._cloth_type == eClothType.Under) {
                if (cloth._layer >= 100 && _istop == eClothIsTop.Down) {
                    is_inside = true;
                }
            }

            if (is_inside) {
                foreach (AutoSkinMesh mesh in cloth._cut_triangle_list) {
                    _cut_meshs_other.Add(mesh);
                }
            }
        }

        _curr_final_ts.Clear();
        List<int[]> original_ts = new List<int[]>();
        for (int i = 0; i < _cut_triangle_list.Count; ++i) {
            // Restoring init_triangles first makes every cut start from the uncut mesh rather than
            // from the result of the previous cut.
            _cut_triangle_list[i]._mesh.triangles = _cut_triangle_list[i].init_triangles;
            original_ts.Add(_cut_triangle_list[i]._mesh.triangles);
        }

        // CutMesh runs synchronously and sets _is_cut_done back to true; the triangles themselves
        // are applied later, by ClothUpdate.
        _is_cut_done = false;
        _watching_cut_done = true;
        CutMesh(original_ts, model_residual_tri_idx);
    }

    private void CutMesh(List<int[]> curr_ts, int[] model_residual_tri_idx) {
        // Accessories return before _is_cut_done is set back to true and before _on_cut_done
        // fires.
        if (_cloth_type == eClothType.Accessories) {
            return;
        }

        List<int> t_to_check = new List<int>();
        Dictionary<int, float> point_to_minz = new Dictionary<int, float>();
        
        for (int i = 0; i < _cut_triangle_list.Count; ++i) {
            t_to_check.Clear();
            point_to_minz.Clear();
            
            // CutInvisibleTriangle fills t_to_check and point_to_minz, which MeshExtrusion then
            // reads. Both are cleared for each mesh so no data carries over between meshes.
            int[] final_ts = MeshCollision.CutInvisibleTriangle(_cut_triangle_list[i], curr_ts[i], _cut_meshs_other.ToArray(), ref t_to_check, ref point_to_minz);
            _curr_final_ts.Add(final_ts);
            
			_autoskin_list[i].MeshCollisionShift(MeshCollision.MeshExtrusion(_cut_triangle_list[i], final_ts, _cut_meshs_other.ToArray(), t_to_check, point_to_minz, model_residual_tri_idx));
        }

        _is_cut_done = true;
        if (_on_cut_done != null) {
            _on_cut_done();
        }
    }

    /// <summary>
    /// Needs _curr_final_ts to hold one entry per mesh; CutInsideTriangles clears it and CutMesh
    /// appends in order.
    /// </summary>
    private void CheckCutDone() {
        for (int i = 0; i < _cut_triangle_list.Count; ++i) {
            _cut_triangle_list[i]._mesh.triangles = _curr_final_ts[i];                
        }

        Debug.Log("CheckCutDone!!");
    }

    public bool IsCutDone() {
        return _is_cut_done;
    }

    /// <summary>
    /// Meant to be called repeatedly; it applies a finished cut on the first call after the cut and
    /// then stops watching.
    /// </summary>
    public void ClothUpdate() {
        if (_watching_cut_done && _is_cut_done) {
            Debug.Log("ClothUpdate!!");
            CheckCutDone();
            _watching_cut_done = false;
        }
    }

    /// <summary>
    /// Moves each part not already under a toe onto the left toe if its name contains "left",
    /// otherwise onto the right toe. Assigning Transform.parent keeps the world pose. So the toe is
    /// first scaled to roughly unit world scale and posed at its original rotation and position,
    /// making the part's local offset relative to that pose. Restoring the toe afterwards carries
    /// the part to the current pose.
    /// </summary>
    public void SetupShoes(Transform l_toe, Transform r_toe, Vector3 l_toe_orig, Vector3 r_toe_orig, Quaternion l_toe_orig_r, Quaternion r_toe_orig_r) {
        // GetComponentsInChildren also returns the garment's own root transform, which the loop
        // skips.
        _shoes = _gameobject.transform.GetComponentsInChildren<Transform>();

        foreach (Transform shoe in _shoes) {
            if (shoe.gameObject == _gameobject) {
                continue;
            }

            if (shoe.parent != l_toe && shoe.parent != r_toe) {
                if (shoe.name.Contains("left")) {
                    // Save current toe position, rotation and scale
                    Vector3 curr_toe_pos = l_toe.position;
                    Quaternion curr_toe_rot = l_toe.rotation;
                    Vector3 curr_toe_scale = l_toe.localScale;

                    // Set Toe scale to 1
                    l_toe.localScale = new Vector3(1.0f / l_toe.parent.lossyScale.x, 1.0f / l_toe.parent.lossyScale.y, 1.0f / l_toe.parent.lossyScale.z);
                    shoe.localScale = l_toe.lossyScale;

                    // Set Toe rotation to original
                    l_toe.rotation = l_toe_orig_r;
                    // The stored original position is scaled per axis by the toe's current world
                    // scale before being applied.
                    l_toe.position = new Vector3(l_toe_orig.x * l_toe.lossyScale.x, l_toe_orig.y * l_toe.lossyScale.y, l_toe_orig.z * l_toe.lossyScale.z);
                    shoe.parent = l_toe;

                    // Regain toe to current states
                    l_toe.position = curr_toe_pos;
                    l_toe.rotation = curr_toe_rot;
                    l_toe.localScale = curr_toe_scale;
                }
                else {
                    // Save current toe position, rotation and scale
                    Vector3 curr_toe_pos = r_toe.position;
                    Quaternion curr_toe_rot = r_toe.rotation;
                    Vector3 curr_toe_scale = r_toe.localScale;

                    // Set Toe scale to 1
                    r_toe.localScale = new Vector3(1.0f / r_toe.parent.lossyScale.x, 1.0f / r_toe.parent.lossyScale.y, 1.0f /r_toe.parent.lossyScale.z);
                    shoe.localScale = r_toe.lossyScale;
                    // Set Toe rotation to original
                    r_toe.rotation = r_toe_orig_r;
                    r_toe.position = new Vector3(r_toe_orig.x * r_toe.lossyScale.x, r_toe_orig.y * r_toe.lossyScale.y, r_toe_orig.z * r_toe.lossyScale.z);
                    shoe.parent = r_toe;

                    // Regain toe to current states
                    r_toe.rotation = curr_toe_rot;
                    r_toe.position = curr_toe_pos;
                    r_toe.localScale = curr_toe_scale;
                }
            }
        }
    }

    /// <summary>
    /// With is_need_rotate, the hands' parents are used, and the side is chosen by whether the
    /// garment's own name contains "left". This uses the same pose, reparent and restore pattern as
    /// the shoes, but without the scale step. Otherwise the garment must contain an OffsetFollow,
    /// and l_hand must have a child with a child, which becomes the follow target. Its angle offset
    /// is measured while the hand is held at its original rotation.
    /// </summary>
    public void SetupBag(Transform l_hand, Transform r_hand, Vector3 l_hand_orig, Vector3 r_hand_orig, Quaternion l_hand_orig_r, Quaternion r_hand_orig_r, bool is_need_rotate) {
        if (_is_bag_setted) {
            return;
        }
        _is_bag_setted = true;

        if (is_need_rotate) {
            l_hand = l_hand.parent;
            r_hand = r_hand.parent;

            if (_gameobject.name.Contains("left")) {
                // Save current hand position and rotation
                Vector3 curr_hand_pos = l_hand.position;
                Quaternion curr_hand_rot = l_hand.rotation;

                // Set hand rotation to original
                l_hand.rotation = l_hand_orig_r;
                l_hand.position = new Vector3(l_hand_orig.x * l_hand.lossyScale.x, l_hand_orig.y * l_hand.lossyScale.y, l_hand_orig.z * l_hand.lossyScale.z);
                _gameobject.transform.parent = l_hand;

                // Regain hand to current states
                l_hand.position = curr_hand_pos;
                l_hand.rotation = curr_hand_rot;
            }
            else {
                // Save current hand position and rotation
                Vector3 curr_hand_pos = r_hand.position;
                Quaternion curr_hand_rot = r_hand.rotation;

                // Set hand rotation to original
                r_hand.rotation = r_hand_orig_r;
                r_hand.position = new Vector3(r_hand_orig.x * r_hand.lossyScale.x, r_hand_orig.y * r_hand.lossyScale.y, r_hand_orig.z * r_hand.lossyScale.z);
                _gameobject.transform.parent = r_hand;

                // Regain hand to current states
                r_hand.position = curr_hand_pos;
                r_hand.rotation = curr_hand_rot;
            }
        }
        else {
            Quaternion curr_hand_rot = l_hand.rotation;
            l_hand.rotation = l_hand_orig_r;

            OffsetFollow follow = _gameobject.GetComponentInChildren<OffsetFollow>();
            follow._target = l_hand.GetChild(0).GetChild(0);
            follow._angle_offset = l_hand.eulerAngles - follow.transform.eulerAngles;

            l_hand.rotation = curr_hand_rot;
        }
    }

    /// <summary>
    /// Follows the same pattern as SetupShoes on the head, except that the head's local scale is
    /// set to one instead of being compensated for its parents.
    /// </summary>
    public void SetupGlass(Transform head, Vector3 head_orig, Quaternion head_orig_r) {
        if (_is_glass_setted) {
            return;
        }
        _is_glass_setted = true;

        // Save current head position, rotation and scale
        Vector3 curr_head_pos = head.position;
        Quaternion curr_head_rot = head.rotation;
        Vector3 curr_head_scale = head.localScale;

        // Set head rotation to original
        head.localScale = Vector3.one;
        head.rotation = head_orig_r;
        head.position = new Vector3(head_orig.x * head.lossyScale.x, head_orig.y * head.lossyScale.y, head_orig.z * head.lossyScale.z);
        _gameobject.transform.parent = head;

        // Regain head to current states
        head.position = curr_head_pos;
        head.rotation = curr_head_rot;
        head.localScale = curr_head_scale;
    }

    public void SetupHat(Transform head, Vector3 head_orig, Quaternion head_orig_r) {
        if (_is_hat_setted) {
            return;
        }
        _is_hat_setted = true;

        // Save current head position, rotation and scale
        Vector3 curr_head_pos = head.position;
        Quaternion curr_head_rot = head.rotation;
        Vector3 curr_head_scale = head.localScale;

        // Set head rotation to original
        head.localScale = Vector3.one;
        head.rotation = head_orig_r;
        head.position = new Vector3(head_orig.x * head.lossyScale.x, head_orig.y * head.lossyScale.y, head_orig.z * head.lossyScale.z);
        _gameobject.transform.parent = head;

        // Regain head to current states
        head.position = curr_head_pos;
        head.rotation = curr_head_rot;
        head.localScale = curr_head_scale;

        // Hats also hide the hair; Hide shows it again for any garment whose hat setup has run.
        BodyControl.Instance._cur_body.ClothHideHair(true);
    }

    public MeshFilter[] GetMeshs() {
        return _meshs;
    }

    /// <summary>
    /// Returns early when already visible, so BodyControl is notified at most once per change of
    /// visibility.
    /// </summary>
    public override void Show() {
        if (_is_visible) {
            return;
        }

        foreach (MeshFilter mesh in _meshs) {
            mesh.gameObject.SetActive(true);
        }

        BodyControl.Instance.ShowClothDressed(this);

        base.Show();
    }

    public override void Hide() {
        if (!_is_visible) {
            return;
        }

        foreach (MeshFilter mesh in _meshs) {
            mesh.gameObject.SetActive(false);
        }

        base.Hide();

        BodyControl.Instance.HideClothDressed(this);
        if (_is_hat_setted) {
            BodyControl.Instance._cur_body.ClothHideHair(false);
        }
    }

    /// <summary>
    /// Parses the hex name once per color control and applies it to every ClothColorControl under
    /// the garment.
    /// </summary>
    public void SetColor(string name) {
        ClothColorControl[] color_control_list = _gameobject.transform.GetComponentsInChildren<ClothColorControl>();
        foreach (ClothColorControl color_control in color_control_list) {
            color_control.SetTextureColor(ClothColorControl.StringToColor(name));
        }
    }
}
