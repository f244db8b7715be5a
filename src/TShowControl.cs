/*
 * Runs a timed show: StartTShow puts the camera on its first path clip, slides the door in from
 * local x -200 to 50, and restarts the show audio. Update then chains the CameraPath clips through
 * the step counter, starting NextAnim each time a clip stops, and after the third clip calls
 * OnAnimOver once. MoveCamera is a separate scripted sequence of four tweened camera shots that
 * reaches OnAnimOver through its last tween's completion callback.
 */
using UnityEngine;
using System.Collections;

public class TShowControl : MonoBehaviour {

    public static TShowControl Instance;

    /// <summary>
    /// Each constructed component overwrites the static Instance, so it refers to the latest one.
    /// </summary>
    public TShowControl()
    {
        Instance = this;
    }


    public AudioClip[] _audios;
    public int _audio_index;
    /// <summary>
    /// Step counter for the CameraPath clips; Update advances it while it is 3 or less. It starts
    /// past the last clip, so nothing plays until StartTShow.
    /// </summary>
    int _camera_step = 4;

    public Transform _camera;
    public Animation _camera_anim;

    // Use this for initialization
    void Start()
    {
    }

    public AudioSource _tshow_audio;

    public GameObject _door;

    public void StartTShow()
    {
        _camera_step = 1;
        _camera.camera.fieldOfView = 50;
        _camera_anim.Play("CameraPath1");
        // Stopping the door's tweens first keeps an earlier, still-running MoveTo from acting on
        // the door after the position is reset.
        iTween.Stop(_door);
        _door.transform.localPosition = new Vector3(-200, _door.transform.localPosition.y, _door.transform.localPosition.z);
        iTween.MoveTo(_door, iTween.Hash("x", 50, "time", 1.5f, "easetype", iTween.EaseType.easeInOutSine, "delay", 0.2f, "islocal", true));
        PlaySound();
    }

    

    /// <summary>
    /// The ContextMenu attribute lets this run from the component's inspector menu. The source
    /// drops from local y 5 to 1 over two seconds, and a second tween, delayed twelve seconds,
    /// raises it back to 5.
    /// </summary>
    [ContextMenu("TestSound")]
    void PlaySound()
    {
        _tshow_audio.Stop();
        _tshow_audio.Play();
        _tshow_audio.transform.localPosition = new Vector3(0, 5, 0);
        iTween.MoveTo(_tshow_audio.gameObject, iTween.Hash("position", new Vector3(0, 1, 0), "time", 2, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(_tshow_audio.gameObject, iTween.Hash("position", new Vector3(0, 5, 0), "time", 2, "islocal", true, "delay", 12, "easetype", iTween.EaseType.linear));
        // The index wraps: with three clips it runs 0, 1, 2, 0; with an empty array it stays 0.
        _audio_index++;
        if (_audio_index >= _audios.Length)
            _audio_index = 0;
    }

    /// <summary>
    /// Four shots, each set to an absolute start pose, tweened, and waited out for the same time: 3
    /// + 1.5 + 4.5 + 5.8 = 14.8 seconds in all.
    /// </summary>
    IEnumerator MoveCamera()
    {
        float time = 0f;
        iTween.EaseType etype = iTween.EaseType.easeInOutSine;
        time = 3;
        _camera.position = new Vector3(-180, 73, 140);
        _camera.localEulerAngles = new Vector3(5, 155, 0);
        iTween.MoveTo(_camera.gameObject, iTween.Hash(
                                            "z", 220,
                                            "time", time,
                                            "easetype", iTween.EaseType.linear));

            yield return new WaitForSeconds(time);
        iTween.Stop(_camera.gameObject);

        time = 1.5f;
        _camera.position = new Vector3(100, 25, 45);
        _camera.localEulerAngles = new Vector3(0, 214, 0);
        iTween.MoveTo(_camera.gameObject, iTween.Hash("x", 100,
                                        "y", 80,
                                        "z", 250,
                                        "time", time,
                                        "easetype", iTween.EaseType.linear
                                             ));
            iTween.RotateTo(_camera.gameObject, iTween.Hash(
                                            "x", 0,
                                            "y", 210,
                                            "time", time,
                                            "easetype", etype));
            yield return new WaitForSeconds(time);

            time = 4.5f;
            _camera.position = new Vector3(115, 43, 250);
            _camera.localEulerAngles = new Vector3(-5, 200, 0);
            iTween.MoveTo(_camera.gameObject, iTween.Hash("x", -120,
                                            "y", 43,
                                            "z", 250,
                                            "time", time,
                                            "easetype", etype));
            iTween.RotateTo(_camera.gameObject, iTween.Hash(
                                            "y", 160,
                                            "time", time,
                                            "easetype", etype));
            yield return new WaitForSeconds(time);

            time = 5.8f;
            _camera.position = new Vector3(186, 220, 260);
            _camera.localEulerAngles = new Vector3(13f, 210, 0);
            iTween.MoveTo(_camera.gameObject, iTween.Hash(
                                            "y", 150,
                                            "z", 130,
                                            "time", time,
                                            "easetype", etype,
                                            "oncomplete", "OnAnimOver",
                                            "oncompletetarget", gameObject
                                            ));
            yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// Reached from Update after the third clip and from MoveCamera's last tween; it only calls
    /// GoTShow(false) on the current body.
    /// </summary>
    void OnAnimOver()
    {
        BodyControl.Instance._cur_body.GoTShow(false);
    }


    /// <summary>
    /// Trace: when step 1 ends, step becomes 2 and CameraPath2 plays; when step 2 ends, the field
    /// of view is set to 50, step becomes 3 and CameraPath3 plays.
    /// </summary>
    IEnumerator NextAnim()
    {
        yield return new WaitForEndOfFrame();
        if (_camera_step == 2)
        {
            _camera.camera.fieldOfView = 50;
        }
        _camera_step++;
        _camera_anim.Play("CameraPath" + _camera_step);
    }

   
    // Update is called once per frame
	void Update () 
    {
        // When step 3 has ended, OnAnimOver runs once: step moves past 3 until StartTShow resets it.
        if (_camera_anim.isPlaying == false && _camera_step <= 3)
        {
            if (_camera_step == 3)
            {
                _camera_step++;
                OnAnimOver();
            }
            else
            {
                StartCoroutine(NextAnim());
            }
        }
	}
}
