/*
 * Drives a tip panel that follows a target and shows a part name, a size and a suggestion, with a
 * warning or perfect marker and a matching face sprite. A caller runs the Show coroutine, which
 * snaps every child opaque, fills the labels, lays the panel out on the left or right and starts a
 * five-second timer. Update counts that timer down, then hides the line object and fades all
 * children out over half a second.
 */
using UnityEngine;
using System.Collections;

public class StatureTipControl : MonoBehaviour
{
    HUDText _hud_text;
    UIFollowTarget _follow_text;

    public UILabel _part_name;
    public UILabel _size;
    public UILabel _suggest;
    public GameObject _warning;
    public GameObject _perfect;
    public Transform _dlg;
    public UISprite _face;
    public Transform _size_obj;

    /// <summary>
    /// Horizontal offsets for the dialog and size object, mirrored by sign in Show; they are set
    /// only in Start, so they stay zero until Start has run.
    /// </summary>
    float _dlg_x;
    float _size_obj_x;

    bool _is_inited;

    // Use this for initialization
    void Start()
    {
        _hud_text = GetComponent<HUDText>();
        _follow_text = GetComponent<UIFollowTarget>();
        _size_obj_x = 137;
        _dlg_x = 100;

        _is_inited = true;
    }

    float _show_time;

    public GameObject _line_source;
    void Update()
    {
        // The fade-out runs once: the frame that takes the timer to zero or below fades, and later
        // frames skip because the timer is no longer positive.
        if (_show_time > 0)
        {
            _show_time -= Time.deltaTime;
            if (_show_time <= 0)
            {
                _line_source.SetActive(false);
                ChildrenFade(transform, 0.5f, new Color(1, 1, 1, 0));
            }
        }
    }

    /// <summary>
    /// Starts a color tween on every descendant at any depth, not just direct children; a time of
    /// 0, as Show uses, applies the color at once.
    /// </summary>
    void ChildrenFade(Transform trans, float time, Color color)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform child = trans.GetChild(i);
            TweenColor.Begin(child.gameObject, time, color);
            if (child.childCount > 0)
            {
                ChildrenFade(child, time, color);
            }
        }
    }

    /// <summary>
    /// As an iterator, none of this body runs until the enumerator is advanced, so callers must
    /// start it with StartCoroutine.
    /// </summary>
    public IEnumerator Show(Transform target, string part_name, string size, string suggest, bool need_warning, float dlg_offset, bool size_left)
    {
        _line_source.SetActive(true);
        ChildrenFade(transform, 0, new Color(1, 1, 1, 1));
        _show_time = 5;

        // An inactive object may not have had Start run yet, so the components are fetched here.
        if (!gameObject.activeSelf)
        {
            _hud_text = GetComponent<HUDText>();
            _follow_text = GetComponent<UIFollowTarget>();
        }
        _follow_text.target = target;
        _part_name.text = part_name;
        _size.text = size;
        _suggest.text = suggest;
        if (need_warning)
            _face.spriteName = "face-jiong@2x";
        else
            _face.spriteName = "face-smile@2x";
        _warning.SetActive(need_warning);
        _perfect.SetActive(!need_warning);
        // Left layout puts the dialog at x -100 and the size object at -137 and turns both the
        // size object and the size label 180 degrees about Y; the right layout uses the positive
        // offsets, no turn, and its own fixed label x values.
        if (size_left)
        {
            _dlg.localPosition = new Vector3(-_dlg_x, dlg_offset, _dlg.localPosition.z);
            _size_obj.localPosition = new Vector3(-_size_obj_x, _size_obj.localPosition.y, _size_obj.localPosition.z);
            _size_obj.localEulerAngles = new Vector3(0, 180, 0);
            _size.transform.localEulerAngles = new Vector3(0, 180, 0);
            _size.transform.localPosition = new Vector3(-1, _size.transform.localPosition.y, _size.transform.localPosition.z);
            _part_name.transform.localPosition = new Vector3(-80, _part_name.transform.localPosition.y, _part_name.transform.localPosition.z);
        }
        else
        {
            _dlg.localPosition = new Vector3(_dlg_x, dlg_offset, _dlg.localPosition.z);
            _size_obj.localPosition = new Vector3(_size_obj_x, _size_obj.localPosition.y, _size_obj.localPosition.z);
            _size_obj.localEulerAngles = new Vector3(0, 0, 0);
            _size.transform.localEulerAngles = new Vector3(0, 0, 0);
            _size.transform.localPosition = new Vector3(-3, _size.transform.localPosition.y, _size.transform.localPosition.z);
            _part_name.transform.localPosition = new Vector3(23, _part_name.transform.localPosition.y, _part_name.transform.localPosition.z);
        }
        // Returning to the parent's origin undoes the x 1000 position that Hide parks the panel
        // at.
        transform.localPosition = new Vector3(0, 0, 0);

        yield return new WaitForEndOfFrame();
    }

    public void Hide()
    {
        _follow_text.target = null;
        transform.localPosition = new Vector3(1000, 0, 0);
    }
}
