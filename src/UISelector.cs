/*
 * Holds the clothing entries for one slot and draws IMGUI controls to step through them, clear the
 * slot and cycle an item's colors. Selection is one index, -1 meaning none, and each change is
 * reported to the ISiren component as a JSON string through AddCloth, RemoveCloth or
 * ChangeClothColor. Loaded cloth objects are looked up in ClothManager._clothes by item id, and an
 * id not yet present there yields null rather than an object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Record for one catalog item; _color_index picks the _color_name entry that UISelector shows and
/// cycles.
/// </summary>
public class ClothInfo {
    public int _id;
    public string _name;
    public string _url;
    public string _imgurl;
    public eModelType _model_type;
    public eClothType _cloth_type;
    public int _layer;
    public eClothIsTop _istop;
    public int _footangle;
    public string[] _color_name;
    public int _color_index;
    public eAutoSkinMeshType _autoskin_type;
    public int _retainunderware;

    /// <summary>
    /// This constructor leaves _retainunderware at 0; both constructors set a fixed _imgurl rather
    /// than taking one.
    /// </summary>
    public ClothInfo(int id,
        string name,
        string url,
        eModelType model_type,
        eClothType type,
        int layer,
        eClothIsTop istop,
        int footangle,
        string[] color_name,
        eAutoSkinMeshType autoskin_type)
    {
        _id = id;
        _name = name;
        _url = url;
        _imgurl = "http://models.example/Tpl/default/upload/models/522ec4a0c63b7.png";
        _model_type = model_type;
        _cloth_type = type;
        _layer = layer;
        _istop = istop;
        _footangle = footangle;
        _color_name = color_name;
        _color_index = 0;
        _autoskin_type = autoskin_type;
    }

    public ClothInfo(int id,
        string name,
        string url,
        eModelType model_type,
        eClothType type,
        int layer,
        eClothIsTop istop,
        int footangle,
        string[] color_name,
        eAutoSkinMeshType autoskin_type,
        int retainunderware)
    {
        _id = id;
        _name = name;
        _url = url;
        _imgurl = "assetbundles/AllCover/cheap monday_0235079灰_c";
        _model_type = model_type;
        _cloth_type = type;
        _layer = layer;
        _istop = istop;
        _footangle = footangle;
        _color_name = color_name;
        _color_index = 0;
        _autoskin_type = autoskin_type;
        _retainunderware = retainunderware;
    }
}

public class UISelector
{
    public delegate void CenterButtonPressedDelegate();
    CenterButtonPressedDelegate on_center_button_pressed;

    string _name = string.Empty;
    List<ClothInfo> _items = new List<ClothInfo>();
    Rect _rect = new Rect(400, 30, 50, 10);
    /// <summary>
    /// -1 means nothing is selected; otherwise an index into _items.
    /// </summary>
    int _current_index = -1;
    bool _is_button_inside;

    ISiren _iSiren;

    public UISelector(string name, Rect rect)
    {
        _name = name;
        _rect = rect;
        // The scene must hold a GameObject named ISiren, or GetComponent is called on the null
        // Find result and throws.
        _iSiren = GameObject.Find("ISiren").GetComponent<ISiren>();
    }

    public UISelector(string name, Rect rect, bool button_inside)
    {
        _name = name;
        _rect = rect;
        _is_button_inside = button_inside;
        _iSiren = GameObject.Find("ISiren").GetComponent<ISiren>();
    }

    public UISelector(string name,
        Rect rect,
        bool button_inside,
        CenterButtonPressedDelegate on_button_pressed)
    {
        _name = name;
        _rect = rect;
        _is_button_inside = button_inside;
        on_center_button_pressed = on_button_pressed;
        _iSiren = GameObject.Find("ISiren").GetComponent<ISiren>();
    }

    public void SetRect(Rect rect)
    {
        _rect = rect;
    }

    public void ClearCloth()
    {
        if (_current_index != -1)
        {
            int old_index = _current_index;
            // The index is cleared before the RemoveCloth call, which uses the saved old index for
            // the id.
            _current_index = -1;
            JsonData data = new JsonData();
            data["id"] = _items[old_index]._id;
            _iSiren.RemoveCloth(data.ToJson());
        }
    }

    /// <summary>
    /// Steps the selection forward and wraps through none. With two items: -1 to 0 adds item 0, 0
    /// to 1 adds item 1, and 1 to 2 passes the end, so the index returns to -1 and item 1 is
    /// removed. The result is the cloth's GameObject only when ClothManager already holds that id.
    /// </summary>
    GameObject GoToNext()
    {
        if (_items.Count == 0)
            return null;
        int old_index = _current_index;
        _current_index++;
        if (_current_index >= _items.Count)
        {
            _current_index = -1;
            JsonData data = new JsonData();
            data["id"] = _items[old_index]._id;
            _iSiren.RemoveCloth(data.ToJson());
        }
        else
        {
            JsonData data = new JsonData();
            data["id"] = _items[_current_index]._id;
            data["clothtype"] = (int)_items[_current_index]._cloth_type;
            data["modeltype"] = (int)_items[_current_index]._model_type;
            data["name"] = _items[_current_index]._name;
            data["url"] = _items[_current_index]._url;
            data["imgurl"] = _items[_current_index]._imgurl;
            data["layer"] = _items[_current_index]._layer;
            data["istop"] = (int)_items[_current_index]._istop;
            data["footangle"] = _items[_current_index]._footangle;
            data["autoskintype"] = (int)_items[_current_index]._autoskin_type;
            data["retainunderware"] = _items[_current_index]._retainunderware;
            _iSiren.AddCloth(data.ToJson());
            // AddCloth has already been sent even when the cloth is not in ClothManager yet; the
            // caller just gets null.
            if (!ClothManager._clothes.ContainsKey(_items[_current_index]._id))
            {
                return null;
            }
        }
        if (_current_index == -1)
            return null;
        return ClothManager._clothes[_items[_current_index]._id].GetGameObject();
    }

    public Cloth GetCurrentItem()
    {
        if (_items.Count == 0 || _current_index == -1)
            return null;
        if (ClothManager._clothes.ContainsKey(_items[_current_index]._id))
        {
            return ClothManager._clothes[_items[_current_index]._id];
        }
        return null;
    }

    public int GetCurrentIndex()
    {
        // An empty list reports -1 whatever the stored index is.
        if (_items.Count == 0)
            return -1;
        return _current_index;
    }

    public GameObject DrawSelf()
    {
        if (!BodyManager.g_show_ui)
        {
            return null;
        }
        if (_items.Count == 0)
            return null;

        float clear_width = 36;
        float color_width = 30;
        float space = 8;

        GameObject next_object = null;

        // The clear button spans 36 + 8 + 2 = 46 pixels from 4 pixels left of the rect; pressing
        // it returns at once, so the other controls are not drawn that frame.
        if (GUI.Button(new Rect(_rect.x - 4, _rect.y, clear_width + space + 2, _rect.height), _name))
        {
            ClearCloth();
            return next_object;
        }

        string current_name = "空";
        if (_current_index != -1)
        {
            current_name = _items[_current_index]._name;
        }
        if (_is_button_inside)
        {
            // Width left for the center button after the clear button, two scaled color widths and
            // two spaces. With rect width 300 and screen scale 1: 300 - 36 - 60 - 16 = 188; with
            // no color choice it grows by 60 + 8 to 256, taking the color button's place.
            float center_button_width = _rect.width - clear_width - color_width * 2 * BodyManager.g_screen_scale.x - space * 2;
            if (_current_index == -1 || _items[_current_index]._color_name.Length <= 1)
            {
                center_button_width += color_width * 2 * BodyManager.g_screen_scale.x + space;
            }
            if (GUI.Button(new Rect(_rect.x + clear_width + space, _rect.y, center_button_width, _rect.height), current_name))
            {
                // A supplied delegate replaces the default stepping, so GoToNext is not called and
                // null is returned.
                if (on_center_button_pressed != null)
                {
                    on_center_button_pressed();
                }
                else
                {
                    next_object = GoToNext();
                }
            }

            if (_current_index != -1 && _items[_current_index]._color_name.Length > 1)
            {
                // A press before ClothManager holds the loaded cloth changes nothing.
                if (GUI.Button(new Rect(_rect.x + clear_width + center_button_width + space + 4, _rect.y, 64 * BodyManager.g_screen_scale.x, _rect.height),
                    _items[_current_index]._color_name[_items[_current_index]._color_index])
                    && ClothManager._clothes.ContainsKey(_items[_current_index]._id))
                {
                    // Wraps by subtracting the length: with three color names, index 2 becomes 3
                    // and then 0.
                    _items[_current_index]._color_index++;
                    if (_items[_current_index]._color_index >= _items[_current_index]._color_name.Length)
                    {
                        _items[_current_index]._color_index -= _items[_current_index]._color_name.Length;
                    }
                    JsonData data = new JsonData();
                    data["id"] = _items[_current_index]._id;
                    string colorname = string.Empty;
                    Cloth cloth = ClothManager._clothes[_items[_current_index]._id];
                    ClothColorControl[] ccs = cloth.GetGameObject().GetComponentsInChildren<ClothColorControl>();
                    // Only the first ClothColorControl under the cloth is read, at the new index;
                    // if there is none, the name sent is empty.
                    foreach (ClothColorControl cc in ccs)
                    {
                        colorname = ClothColorControl.ColorToString(cc._colors[_items[_current_index]._color_index]);
                        break;
                    }
                    data["color_name"] = colorname;
                    _iSiren.ChangeClothColor(data.ToJson());
                }
            }
        }
        else
        {
            // Without the inside button the slot only shows the current name and offers no
            // stepping or color control.
            GUI.Box(new Rect(_rect.x + clear_width + color_width + space, _rect.y, _rect.width - clear_width - color_width * 2 - space * 2, _rect.height), current_name);
        }
        return next_object;
    }

    public void Remove(ClothInfo item)
    {
        // An item before the current one moves it down; removing the current one leaves nothing
        // selected.
        int index = _items.IndexOf(item);
        // Removing sends no RemoveCloth; only the index is adjusted.
        _items.Remove(item);
        if (index != -1 && index < _current_index)
        {
            _current_index--;
        }
        else if (index == _current_index)
        {
            _current_index = -1;
        }
    }

    public void Select(Cloth item)
    {
        if (item == null)
        {
            _current_index = -1;
        }
        else
        {
            // If no url matches, i ends equal to the count and nothing is selected.
            int i = 0;
            foreach (ClothInfo info in _items)
            {
                // Items match by url, and the first match wins.
                if (info._url == item._url)
                    break;
                i++;
            }
            _current_index = i < _items.Count ? i : -1;
        }
    }

    public void Add(ClothInfo item)
    {
        // Appends without checking for duplicates and leaves the selection unchanged.
        _items.Add(item);
    }
}
