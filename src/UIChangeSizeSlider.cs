/*
 * An immediate-mode GUI slider for one size value, stored as a ratio and shown in real units by
 * multiplying with _scale_value. The owner sets values through SetValue or SetRealValue and calls
 * DrawSelf each GUI pass; DrawSelf reports true when the user dragged the slider or a refresh was
 * requested since the last draw.
 */
using UnityEngine;

public class UIChangeSizeSlider
{
    public string _name = "肩膀";
    public Rect _label_rect = new Rect(10.0f, 30.0f, 50.0f, 10.0f);
    public Rect _slider_rect = new Rect(60, 30.0f, 150.0f, 10.0f);
    public float _slider_value = 1.0f;
    public float _min_value = 0.8f;
    public float _max_value = 1.2f;
    public float _scale_value = 84.46f;
    private float _orig_value;
    public string _min_lable = string.Empty;
    public string _max_lable = string.Empty;
    public string _cur_lable = string.Empty;
    public string _suffix = "cm";

    /// <summary>
    /// Pending flag that makes the next visible DrawSelf report a change even if the slider did not
    /// move.
    /// </summary>
    bool _next_refresh;

    // Use this for initialization
    public UIChangeSizeSlider(string name, Rect label_rect, float min_value, float max_value)
    {
        _name = name;
        _label_rect = label_rect;
        // The slider sits 40 scaled pixels right of and 5 pixels below the label; this constructor
        // starts at the midpoint, so 0.8 and 1.2 give 1.0, which Reset restores.
        _slider_rect = new Rect(label_rect.x + 40 * BodyManager.g_screen_scale.x, label_rect.y + 5, label_rect.width + 110 * BodyManager.g_screen_scale.x, label_rect.height);
        _min_value = min_value;
        _max_value = max_value;
        _slider_value = (_min_value + _max_value) * 0.5f;
        _orig_value = _slider_value;
    }

    public UIChangeSizeSlider(string name, Rect label_rect, float min_value, float max_value, float cur_value, float scale_value)
    {
        _name = name;
        _label_rect = label_rect;
        _slider_rect = new Rect(label_rect.x + 40 * BodyManager.g_screen_scale.x, label_rect.y + 5, label_rect.width + 100 * BodyManager.g_screen_scale.x, label_rect.height);
        _min_value = min_value;
        _max_value = max_value;
        _slider_value = cur_value;
        _scale_value = scale_value;
        _orig_value = _slider_value;
    }

    public void Reset()
    {
        SetValue(_orig_value, true);
    }

    public void SetValue(float new_value, float percent)
    {
        // Blends from 1 toward new_value: new_value 1.1 with percent 0.5 gives 1.05.
        _slider_value = 1 + (new_value - 1) * percent;
        _next_refresh = true;
    }

    public void SetValue(float new_value, bool is_refresh)
    {
        _slider_value = new_value;
        _next_refresh = is_refresh;
    }

    public void SetRealValue(float new_value, bool is_refresh)
    {
        // Converts real units to the ratio: 42.23 with the default scale 84.46 gives 0.5.
        _slider_value = new_value / _scale_value;
        _next_refresh = is_refresh;
    }

    public bool DrawSelf()
    {
        if (!BodyManager.g_show_ui)
        {
            // Hidden UI returns false without clearing a pending refresh, so it is reported on the
            // first visible draw.
            return false;
        }
        GUI.Label(_label_rect, _name);
        float tmpvalue = GUI.HorizontalSlider(_slider_rect, _slider_value, _min_value, _max_value);
        bool is_value_change;
        if (tmpvalue != _slider_value)
            is_value_change = true;
        else
            is_value_change = false;
        if (_next_refresh)
        {
            is_value_change = true;
            _next_refresh = false;
        }
        _slider_value = tmpvalue;
        // GUI.skin is shared by all IMGUI drawing, so the label font is restored after the
        // small-font labels.
        Font orig = GUI.skin.label.font;
        GUI.skin.label.font = BodyControl.Instance._small_font;
        if (_scale_value != 1)
        {
            GUI.Label(new Rect(_slider_rect.x, _slider_rect.y - 16, 70 * BodyManager.g_screen_scale.x, 24), (_min_value * _scale_value).ToString("f2") + _suffix);
            GUI.Label(new Rect(_slider_rect.x + _slider_rect.width - 20, _slider_rect.y - 16, 70 * BodyManager.g_screen_scale.x, 24), (_max_value * _scale_value).ToString("f2") + _suffix);
            // The value label tracks the thumb: min 0.8, max 1.2 and value 1.0 place it halfway
            // along the width less 20; with scale 84.46 the min label reads 67.57cm.
            GUI.Label(new Rect(_slider_rect.x + (_slider_rect.width - 20) * (_slider_value - _min_value) / (_max_value - _min_value), _slider_rect.y + 12, 70 * BodyManager.g_screen_scale.x, 24), (_slider_value * _scale_value).ToString("f2") + _suffix);
        }
        GUI.skin.label.font = orig;
        return is_value_change;
    }
}
