/*
 * Shows a spinning waiting indicator while any caller has requested it, counting requests so
 * overlapping ones keep it visible until the last one ends.
 */
using UnityEngine;

public class WaitingControl : MonoBehaviour {

    public static WaitingControl Instance = null;

    private Renderer[] _renderers;

    public static bool _is_busy;

    Vector3 _rotate_speed = new Vector3(0, 0, 200);

    // Use this for initialization
    void Start()
    {
        _dressing_room_ui = GameObject.Find("DressingRoom");
        _renderers = GetComponentsInChildren<Renderer>();
        Instance = this;
    }
    GameObject _dressing_room_ui;
    int _show_count;

    public void SetWaitingShow(bool is_show)
    {
        if (is_show)
        {
            _show_count++;
        }
        else
        {
            _show_count--;
        }
        // Clamping keeps extra hides from going negative: two shows and three hides leave 0, and
        // the next show makes it busy again.
        _show_count = Mathf.Max(0, _show_count);
        RefreshIsBusy();
    }

    void RefreshIsBusy()
    {
        if (_show_count > 0)
        {
            _is_busy = true;
        }
        else
        {
            _is_busy = false;
        }
        // On desktop platforms each child renderer is passed to the DressingRoom object; this
        // needs Start to have filled _renderers and _dressing_room_ui first.
        if (Application.platform != RuntimePlatform.IPhonePlayer && 
            Application.platform != RuntimePlatform.Android)
        {
            foreach (Renderer r in _renderers)
            {
                if (_is_busy)
                {
                    _dressing_room_ui.SendMessage("ShowWaiting", r);
                }
                else
                {
                    _dressing_room_ui.SendMessage("HideWaiting", r);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_is_busy)
        {
            Vector3 rot = transform.localEulerAngles;
            // Spins 200 degrees per second about Z while busy.
            rot += _rotate_speed * Time.deltaTime;
            transform.localEulerAngles = rot;
        }
    }
}
