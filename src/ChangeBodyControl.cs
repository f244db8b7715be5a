/*
 * Lets the user spin the model by dragging with the left mouse button, and reshapes body, face and
 * clothing from a slider. Update tracks a drag that begins above the bottom fifth of the screen
 * and turns the transform about its Y axis. OnChangeBody, raised by a UISlider, starts a coroutine
 * that, once the frame ends, drives the cloth material and three MegaMorph objects from the slider
 * value.
 */
using UnityEngine;
using System.Collections;

public class ChangeBodyControl : MonoBehaviour
{
    public MegaMorph _cur_body_morph;
    public MegaMorph _cur_face_morph;
    public MegaMorph _cur_cloth_morph;
    Transform _cur_body_trans;

    private Vector3 _pre_mouse_position;
    private bool _enter_rotate;

    public Renderer _cloth_renderer;
    void Start()
    {
        _cur_body_trans = transform;
        
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Screen y grows upward, so presses in the bottom fifth don't start a rotation, for
            // example below 216 on a 1080-pixel screen.
            if (Input.mousePosition.y > Screen.height * 1.0f / 5.0f)
            {
                _enter_rotate = true;
                _pre_mouse_position = Input.mousePosition;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            _enter_rotate = false;
        }
        if (Input.GetMouseButton(0) && _enter_rotate)
        {
            Vector3 tDif = Input.mousePosition - _pre_mouse_position;
            Vector3 tEuler = _cur_body_trans.localEulerAngles;
            // Turn is proportional to horizontal mouse travel since the last frame; dragging right
            // turns the model negatively around Y.
            tEuler += new Vector3(0, -tDif.x * 10 * Time.deltaTime, 0);
            // Wrapping x into (-180, 180) before clamping keeps small negative tilts, which Unity
            // reports as e.g. 355, at -5 instead of snapping them to 10.
            while (tEuler.x >= 180f)
            {
                tEuler.x -= 360f;
            }
            tEuler.x = Mathf.Clamp(tEuler.x, -10, 10);
            _cur_body_trans.localEulerAngles = tEuler;
            _pre_mouse_position = Input.mousePosition;
        }
    }

    IEnumerator LaterChangeBody(float sliderValue)
    {
        yield return new WaitForEndOfFrame();
        _cloth_renderer.material.SetFloat("_Lerp", sliderValue);
        // The slider's 0 to 1 range splits at 0.5. Above it, one channel per morph rises from 0 to
        // 100 (0.75 gives 50). Below it, the other channel rises (0.2 gives 60). The opposite
        // channel is zeroed, so only one is active at a time.
        if (sliderValue >= 0.5f)
        {
            //胖
            _cur_body_morph.GetChannel("model_female_body_shou").Percent = 0;
            _cur_body_morph.GetChannel("model_female_body_pang").Percent = (sliderValue - 0.5f) * 200;

            _cur_face_morph.GetChannel("model_female_face_shou").Percent = 0;
            _cur_face_morph.GetChannel("model_female_face_pang").Percent = (sliderValue - 0.5f) * 200;

            _cur_cloth_morph.GetChannel("yiruyi_3#sou").Percent = 0;
            _cur_cloth_morph.GetChannel("yiruyi_3#pang").Percent = (sliderValue - 0.5f) * 200;
        }
        else
        {
            //瘦
            _cur_body_morph.GetChannel("model_female_body_shou").Percent = (0.5f - sliderValue) * 200;
            _cur_body_morph.GetChannel("model_female_body_pang").Percent = 0;

            _cur_face_morph.GetChannel("model_female_face_shou").Percent = (0.5f - sliderValue) * 200;
            _cur_face_morph.GetChannel("model_female_face_pang").Percent = 0;

            _cur_cloth_morph.GetChannel("yiruyi_3#sou").Percent = (0.5f - sliderValue) * 200;
            _cur_cloth_morph.GetChannel("yiruyi_3#pang").Percent = 0;
        }
    }

    void OnChangeBody(GameObject sender)
    {
        UISlider tSlider = sender.GetComponent<UISlider>();
        // The slider value is read now and passed in, so the coroutine applies the value from the
        // moment of the event.
        StartCoroutine("LaterChangeBody",tSlider.sliderValue);
    }
}
