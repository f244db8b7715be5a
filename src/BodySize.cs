/*
 * Builds body measurements for a female or male model at a requested height. The constructor loads
 * fixed baseline figures for the chosen type, then rescales them by the ratio of the requested
 * height to the baseline height. Weight, leg lengths and the remaining measurements each follow a
 * different curve. Any other model type skips both branches and leaves every field at zero.
 */
using UnityEngine;
internal class BodySize
{
    public float s_height;
    public float s_weight;
    public float s_head;
    public float s_shoulder;
    public float s_chest;
    public float s_chest_gap;
    public float s_waist;
    public float s_butt;
    public float s_legup;
    public float s_legdown;
    public float s_legup_width;
    public float s_legdown_width;
    public float s_arm;
    public float s_armup_width;
    public float s_armdown_width;
    public float s_body;
    public float s_foot_angle;

    public BodySize(eModelType modeltype, float height)
    {
   
        if (modeltype == eModelType.Female)
        {

            //女 165 50 60 84 70 35 46 52;
            s_height = 165;
            s_weight = 50;
            s_head = 60;
            s_chest = 84;
            s_waist = 70;
            s_shoulder = 35;
            s_arm = 46;
            s_legup_width = 52;
            // s_chest_gap is set here but never rescaled below, so it keeps this value at every
            // height.
            s_chest_gap = 18;
            s_butt = 88;
          
            s_body = 39.6f;
            s_legup = 37.8f;
            s_legdown = 42.6f;
            s_legdown_width =  31.76f;
            s_armup_width = 22;
            s_armdown_width = 20f;

            // s_foot_angle is likewise never scaled.
            s_foot_angle = 100;

            // value is the scale ratio, so 181.5 gives 1.1, and 165 gives 1 and leaves every
            // baseline unchanged.
            float value = height / s_height;
            float valueoff = value - 1;
            s_height = height;

            // Weight follows 2*value-1 rather than value, so it changes twice as fast: value 1.1
            // gives 50*1.2 = 60. Any height at or below half the baseline (82.5) gives zero or
            // negative weight.
            s_weight *= -1+value * 2;
            s_head *= value;
            s_chest *= value;
            s_waist *= value;
            s_shoulder *= value;
            s_arm *= value;
            s_legup_width *= value;
            s_butt *= value;
            s_body *= value;
            // Leg lengths change by 1.5 times the relative height change: value 1.1 gives
            // 37.8*1.15 = 43.47.
            s_legup *= 1 + valueoff * 1.5f;
            s_legdown *= 1 + valueoff * 1.5f;

            s_legdown_width *= value;
            s_armup_width *= value;
            s_armdown_width *= value;
          

        }
        else if (modeltype == eModelType.Male)
        {
  

            //男 175 70 65 92 82 42 52 54 20
            s_height = 175;
            s_weight = 70;
            s_head = 65;
            s_chest = 92;
            s_waist = 82;
            s_shoulder = 42;
            s_arm = 52;
            s_legup_width = 54;
            s_chest_gap = 20;
            s_butt = 100;
            s_body = 48f;
            s_legup = 50f;
            s_legdown = 45;
            s_legdown_width = 44;
            s_armup_width = 32f;
            s_armdown_width = 25f;

            s_foot_angle = 100; 

            float value = height / s_height;
            float valueoff = value - 1;
            // Multiplying the baseline by height/175 yields the requested height, the same result
            // the female branch gets by direct assignment.
            s_height *= value;
            s_weight *= -1 + value * 2;
            s_head *= value;
            s_chest *= value;
            s_waist *= value;
            s_shoulder *= value;
            s_arm *= value;
            s_legup_width *= value;
            s_butt *= value;
            s_body *= value;
            s_legup *= 1 + valueoff * 1.5f;
            s_legdown *= 1 + valueoff * 1.5f;

            s_legdown_width *= value;
            s_armup_width *= value;
            s_armdown_width *= value;
        }
    }
}
