/*
 * Turns body-shape scale values into percentages on pairs of opposing MegaMorph channels. The
 * channels sit on the object's own morph, and for several setters also on the second morph in
 * _aid_morph. The MegaModifyObject and MegaMorph are found lazily, in Start or in
 * MorphBodySetMesh, whichever runs first. Each setter splits at a scale of 1: above it the second
 * channel of a pair rises and the first is zero, and below it the reverse. Only the waist setter
 * branches on _model_type, and for the male model it also sets the body material's _Lerp.
 */
using UnityEngine;


public class MorphBody : MonoBehaviour
{
    public eModelType _model_type;
    MegaModifyObject _morph_obj;
	MegaMorph _morph;
    /// <summary>
    /// The waist, butt and both leg setters write this morph alongside _morph. They check only
    /// _morph for null, so this must be assigned before they run.
    /// </summary>
    public MegaMorph _aid_morph;

    /// <summary>
    /// Looked up on first use by MorphBodySetWaist; only the male waist path reads it.
    /// </summary>
    Renderer _body_renderer;

	// Use this for initialization
    void Start() 
    {
        // Skipped when MorphBodySetMesh has already run and found the components.
        if(null == _morph_obj)
		{
			_morph_obj = gameObject.GetComponent<MegaModifyObject>();
            _morph = gameObject.GetComponent<MegaMorph>();
		}
    }
	
	// Update is called once per frame
    void Update() 
    {
    }
    /// <summary>
    /// Can be called before Start, so it does the same lazy lookup. Without a MegaModifyObject, the
    /// mesh is ignored.
    /// </summary>
    public void MorphBodySetMesh(Mesh mesh)
    {
		if(null == _morph_obj)
		{
			_morph_obj = gameObject.GetComponent<MegaModifyObject>();
            _morph = gameObject.GetComponent<MegaMorph>();
		}
		if(null != _morph_obj)
		{
            _morph_obj.mesh = mesh;
        }
    }
    /// <summary>
    /// scale minus 0.5 is compared with 0.5, so the split point is a scale of 1. Example: 1.2 gives
    /// morph_scale 0.7 and xiongpang 40; 0.8 gives morph_scale 0.3 and jianbushou 40. A scale of
    /// 0.5 gives 100 on the first channel, and 1.5 gives 100 on the second.
    /// </summary>
    public void MorphBodySetChest(float scale)
    {
        if(null != _morph)
        {
            float morph_scale = scale - 0.5f;
            if(morph_scale >= 0.5f)
            {
                _morph.GetChannel("male_body_jianbushou").Percent = 0;
                _morph.GetChannel("male_body_xiongpang").Percent = (morph_scale - 0.5f) * 200f;
            }
            else
            {
                _morph.GetChannel("male_body_jianbushou").Percent = (0.5f - morph_scale) * 200; 
                _morph.GetChannel("male_body_xiongpang").Percent = 0; 
            }
        }
    }
    /// <summary>
    /// Same split at a scale of 1, with channel names chosen by _model_type. The aid morph gets its
    /// own pair in both cases.
    /// </summary>
    public void MorphBodySetWaist(float scale)
    {
        if(null != _morph)
        {
            if(_body_renderer == null)
            {
                _body_renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            }
            float morph_scale = scale - 0.5f;
            if(morph_scale >= 0.5f)
            {
                if(_model_type == eModelType.Female)
                {
                    _morph.GetChannel("model_female_body_xiyao").Percent = 0;
                    _morph.GetChannel("model_female_body_daduzi").Percent = (morph_scale - 0.5f) * 200f;

                    _aid_morph.GetChannel("qunzimoban001").Percent = 0;
                    _aid_morph.GetChannel("qunzimoban002").Percent = (morph_scale - 0.5f) * 200f;
                }
                else
                {
                    _morph.GetChannel("model_male_yaoshou").Percent = 0;
                    _morph.GetChannel("male_body_yaopang").Percent = (morph_scale - 0.5f) * 200f;
                    // _Lerp rises at one hundredth of the channel's rate. A scale of 1.25 gives
                    // morph_scale 0.75, a channel value of 50 and a _Lerp of 0.5.
                    _body_renderer.material.SetFloat("_Lerp",  (morph_scale - 0.5f) * 2f);

                    _aid_morph.GetChannel("Object_yaoshou").Percent = 0;
                    _aid_morph.GetChannel("Object_yaopang").Percent = (morph_scale - 0.5f) * 200f;
                }

            }
            else
            {
                if(_model_type == eModelType.Female)
                {
                    _morph.GetChannel("model_female_body_xiyao").Percent = (0.5f - morph_scale) * 200; 
                    _morph.GetChannel("model_female_body_daduzi").Percent = 0; 

                    _aid_morph.GetChannel("qunzimoban001").Percent = (0.5f - morph_scale) * 200; 
                    _aid_morph.GetChannel("qunzimoban002").Percent = 0; 
                }
                else
                {
                    _morph.GetChannel("model_male_yaoshou").Percent = (0.5f - morph_scale) * 200; 
                    _morph.GetChannel("male_body_yaopang").Percent = 0; 
                    // At or below the split, the material blend is held at 0.
                    _body_renderer.material.SetFloat("_Lerp" , 0);

                    _aid_morph.GetChannel("Object_yaoshou").Percent = (0.5f - morph_scale) * 200; 
                    _aid_morph.GetChannel("Object_yaopang").Percent = 0; 
                }
            }
        }
    }
    /// <summary>
    /// Uses the same channel names for both model types.
    /// </summary>
    public void MorphBodySetButt(float scale)
    {
        if(null != _morph)
        {
            float morph_scale = scale - 0.5f;
            if(morph_scale >= 0.5f)
            {
                _morph.GetChannel("male_body_tunbushou").Percent = 0;
                _morph.GetChannel("male_body_tunbuda").Percent = (morph_scale - 0.5f) * 200f;

                _aid_morph.GetChannel("Object_kuaizhai").Percent = 0;
                _aid_morph.GetChannel("Object_kuada").Percent = (morph_scale - 0.5f) * 200f;
            }
            else
            {
                _morph.GetChannel("male_body_tunbushou").Percent = (0.5f - morph_scale) * 200; 
                _morph.GetChannel("male_body_tunbuda").Percent = 0; 

                _aid_morph.GetChannel("Object_kuaizhai").Percent = (0.5f - morph_scale) * 200; 
                _aid_morph.GetChannel("Object_kuada").Percent = 0; 
            }
        }
    }

    /// <summary>
    /// Writes only _morph, so _aid_morph is not needed here.
    /// </summary>
    public void MorphBodySetArmUp(float scale)
    {
        if(null != _morph)
        {
            float morph_scale = scale - 0.5f;
            if(morph_scale >= 0.5f)
            {
                _morph.GetChannel("male_body_shangbishou").Percent = 0;
                _morph.GetChannel("male_body_shangbipang").Percent = (morph_scale - 0.5f) * 200f;
            }
            else
            {
                _morph.GetChannel("male_body_shangbishou").Percent = (0.5f - morph_scale) * 200; 
                _morph.GetChannel("male_body_shangbipang").Percent = 0; 
            }
        }
    }
    /// <summary>
    /// Two channel pairs move together from one value.
    /// </summary>
    public void MorphBodySetArmDown(float scale)
    {
        if(null != _morph)
        {
            float morph_scale = scale - 0.5f;
            if(morph_scale >= 0.5f)
            {
                _morph.GetChannel("male_body_xiaobishou").Percent = 0;
                _morph.GetChannel("male_body_xiabipang").Percent = (morph_scale - 0.5f) * 200f;
                _morph.GetChannel("male_body_shoushou").Percent = 0;
                _morph.GetChannel("male_body_shouzhangpang").Percent = (morph_scale - 0.5f) * 200f;
            }
            else
            {
                _morph.GetChannel("male_body_xiaobishou").Percent = (0.5f - morph_scale) * 200; 
                _morph.GetChannel("male_body_xiabipang").Percent = 0; 
                _morph.GetChannel("male_body_shoushou").Percent = (0.5f - morph_scale) * 200; 
                _morph.GetChannel("male_body_shouzhangpang").Percent = 0; 
            }
        }
    }

    public void MorphBodySetLegUp(float scale)
    {
        if(null != _morph)
        {
            float morph_scale = scale - 0.5f;
            if(morph_scale >= 0.5f)
            {
                _morph.GetChannel("male_body_datuishou").Percent = 0;
                _morph.GetChannel("male_body_datuicu").Percent = (morph_scale - 0.5f) * 200f;

                _aid_morph.GetChannel("Object_datuishou").Percent = 0;
                _aid_morph.GetChannel("Object_datuipang").Percent = (morph_scale - 0.5f) * 200f;
            }
            else
            {
                _morph.GetChannel("male_body_datuishou").Percent = (0.5f - morph_scale) * 200; 
                _morph.GetChannel("male_body_datuicu").Percent = 0; 

                _aid_morph.GetChannel("Object_datuishou").Percent = (0.5f - morph_scale) * 200; 
                _aid_morph.GetChannel("Object_datuipang").Percent = 0; 
            }
        }
    }
    /// <summary>
    /// Two pairs on _morph and one on _aid_morph all take the same percentage.
    /// </summary>
    public void MorphBodySetLegDown(float scale)
    {
        if(null != _morph)
        {
            float morph_scale = scale - 0.5f;
            if(morph_scale >= 0.5f)
            {
                _morph.GetChannel("male_body_xiaotuishou").Percent = 0;
                _morph.GetChannel("male_body_xiaotuicu").Percent = (morph_scale - 0.5f) * 200f;
                _morph.GetChannel("male_body_jiaoshou").Percent = 0;
                _morph.GetChannel("male_body_jiaopang").Percent = (morph_scale - 0.5f) * 200f;

                _aid_morph.GetChannel("Object_xiaotuishou").Percent = 0;
                _aid_morph.GetChannel("Object_xiaotuipang").Percent = (morph_scale - 0.5f) * 200f;
            }
            else
            {
                _morph.GetChannel("male_body_xiaotuishou").Percent = (0.5f - morph_scale) * 200; 
                _morph.GetChannel("male_body_xiaotuicu").Percent = 0; 
                _morph.GetChannel("male_body_jiaoshou").Percent = (0.5f - morph_scale) * 200; 
                _morph.GetChannel("male_body_jiaopang").Percent = 0; 

                _aid_morph.GetChannel("Object_xiaotuishou").Percent = (0.5f - morph_scale) * 200; 
                _aid_morph.GetChannel("Object_xiaotuipang").Percent = 0; 
            }
        }
    }
}
