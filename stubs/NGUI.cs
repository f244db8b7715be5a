// Stand-in for NGUI, the UI kit the scene's screens are built with: the widgets (label, sprite,
// texture), slider, popup list, grid, follow-target, button message and colour, the colour and
// scale tweens, NGUITools.AddChild and DragPanelContents. Nothing is drawn; what the widgets hold,
// the messages they send and the layout and tweening of their transforms are real.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of the drawn widgets: they carry a tint.</summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    /// <summary>Width in pixels at which the text wraps; 0 means no wrapping.</summary>
    public int lineWidth;
}

public class UISprite : UIWidget
{
    /// <summary>Name of the sprite in the atlas.</summary>
    public string spriteName = string.Empty;
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
    [SerializeField] Material _material;

    /// <summary>The material drawn; a plain one is made on first use if none was set.</summary>
    public Material material
    {
        get
        {
            if (_material == null)
            {
                _material = new Material(Shader.Find("UITexture"));
            }
            return _material;
        }
        set { _material = value; }
    }
}

/// <summary>
/// A slider from 0 to 1. When its value changes it sends functionName to eventReceiver with its
/// own game object, which the receivers (FaceControl, ChangeBodyControl) read the slider from.
/// </summary>
public class UISlider : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    /// <summary>The value Reset goes back to.</summary>
    public float defaultValue = 0.5f;
    /// <summary>Face morph channels this slider drives: low below 0.5, high above it.</summary>
    public string change_face_part_low = string.Empty;
    public string change_face_part_high = string.Empty;

    [SerializeField] float _value = 0.5f;

    public float sliderValue
    {
        get { return _value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == _value)
            {
                return;
            }
            _value = v;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void Reset()
    {
        sliderValue = defaultValue;
    }
}

/// <summary>
/// A drop-down list. When the selection changes it sends functionName to eventReceiver with the
/// selected item.
/// </summary>
public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";

    [SerializeField] string _selection;

    public string selection
    {
        get { return _selection; }
        set
        {
            if (_selection == value)
            {
                return;
            }
            _selection = value;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

/// <summary>
/// Keeps a UI object over a 3D target: each frame the target's screen point in the game camera is
/// mapped into the UI camera's world, at the UI object's own depth.
/// </summary>
public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public Camera uiCamera;

    void Update()
    {
        if (target == null || gameCamera == null || uiCamera == null)
        {
            return;
        }
        Vector3 screen = gameCamera.WorldToScreenPoint(target.position);
        screen.z = uiCamera.WorldToScreenPoint(transform.position).z;
        transform.position = uiCamera.ScreenToWorldPoint(screen);
    }
}

/// <summary>
/// Lays out its active children in cells, in child order: along x (Horizontal) or down y
/// (Vertical), wrapping after maxPerLine when it is above 0. Set repositionNow to lay out once,
/// at the end of the frame's updates.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Vertical;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z)
                : new Vector3(cellWidth * y, -cellHeight * x, child.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                y++;
            }
        }
    }
}

/// <summary>
/// On a click (the UI camera sends OnClick to the tapped object) sends functionName to target, or
/// to this object when target is not set, with this object as the parameter.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>Hover and press colouring of a button; the scripts only switch it on and off.</summary>
public class UIButtonColor : MonoBehaviour
{
}

/// <summary>
/// Base of the tweens: runs from 0 to 1 over duration seconds of frame time while enabled, then
/// switches itself off.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float elapsed;

    protected abstract void Sample(float t);

    /// <summary>The tween of that kind on go (added if missing), restarted with the new duration.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.elapsed = 0f;
        tween.enabled = true;
        return tween;
    }

    // A duration of 0 or less applies the end value at once.
    protected void StartOrFinish()
    {
        if (duration <= 0f)
        {
            Sample(1f);
            enabled = false;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        Sample(t);
        if (t >= 1f)
        {
            enabled = false;
        }
    }
}

/// <summary>Tweens the widget's colour, or the renderer's material colour when there is no widget.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                return widget.color;
            }
            Renderer r = GetComponent<Renderer>();
            return r != null ? r.material.color : Color.white;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.color = value;
                return;
            }
            Renderer r = GetComponent<Renderer>();
            if (r != null)
            {
                r.material.color = value;
            }
        }
    }

    protected override void Sample(float t)
    {
        value = Color.Lerp(from, to, t);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration);
        tween.from = tween.value;
        tween.to = color;
        tween.StartOrFinish();
        return tween;
    }
}

/// <summary>Tweens the local scale.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.StartOrFinish();
        return tween;
    }
}

public static class NGUITools
{
    /// <summary>
    /// A copy of prefab under parent, at local position zero, no rotation, scale one, on the
    /// parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

/// <summary>
/// The dragged contents of a scroll panel. ResetPosition puts content (the panel's first child
/// when not set) back at the local position it had when the panel started.
/// </summary>
public class DragPanelContents : MonoBehaviour
{
    public Transform content;
    Vector3 startPosition;
    bool recorded;

    void Start()
    {
        Record();
    }

    void Record()
    {
        if (content == null && transform.childCount > 0)
        {
            content = transform.GetChild(0);
        }
        if (content != null && !recorded)
        {
            startPosition = content.localPosition;
            recorded = true;
        }
    }

    public void ResetPosition()
    {
        Record();
        if (content != null)
        {
            content.localPosition = startPosition;
        }
    }
}
