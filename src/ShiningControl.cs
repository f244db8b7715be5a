using System;
using UnityEngine;

/// <summary>
/// Turns its object to face the main camera every frame.
/// </summary>
public class ShiningControl : MonoBehaviour
{
    // Use this for initialization
    public string shining_name;
    void Start() 
    {
    }
    
    // Update is called once per frame
    void Update() 
    {
        transform.LookAt(Camera.main.transform);
    }
}
/// <summary>
/// Shrinks to zero and back every 2 seconds without end; the random start delay keeps several
/// copies out of step.
/// </summary>
public class ShiningScaleControl : MonoBehaviour
{
    // Use this for initialization
    void Start() 
    {
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", Vector3.zero,
            "easetype", iTween.EaseType.easeInOutSine,
            "looptype", iTween.LoopType.pingPong,
            "time", 2,
            "delay", UnityEngine.Random.Range(0.1f, 2f))
        );
    }
    
    // Update is called once per frame
    void Update() 
    {
    }
}
