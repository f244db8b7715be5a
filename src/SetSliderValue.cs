using UnityEngine;

/// <summary>
/// Shows the parent slider's value with two decimals, writing the label only when the text differs.
/// </summary>
public class SetSliderValue : MonoBehaviour
{
    UISlider _slider;
    UILabel _label;
    // Use this for initialization
    void Start()
    {
        _slider = transform.parent.GetComponent<UISlider>();
        _label = GetComponent<UILabel>();
    }
    
    // Update is called once per frame
    void Update()
    {
        if(_slider.sliderValue.ToString("f2") != _label.text)
        {
            _label.text = _slider.sliderValue.ToString("f2");
        }
    }
}
