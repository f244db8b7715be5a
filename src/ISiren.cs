/*
 * Bridges a host native app or web page and the Unity dressing-room scene. Host calls arrive on
 * ISiren's public methods, most with a JSON string parameter, and are parsed and passed to
 * LoadResource, ClothManager and BodyControl. Results and events go back through ISirenCallObjC,
 * which picks by platform: an iOS native call, the Android current activity, or a web-player
 * ExternalCall. Update ignores input for half a second after start or QuitUnity, then announces
 * visibility once and reports short taps. Screenshot requests set flags that LateUpdate turns into
 * coroutines, which read the rendered frame, encode it as JPEG, and then upload it or write it to
 * disk.
 */
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections;
public class ISiren : MonoBehaviour
{
	
	public static ISiren Instance;
	public int _shot_width = 960;
	public int _shot_height = 640;
	private GameObject _all_model;
	private BodyControl _body_control;
	
	/// <summary>
	/// Set by TakeScreenShot and TakeScreenShotAndroid and cleared by LateUpdate, so each request
	/// starts at most one capture coroutine. Several requests in the same frame become one capture.
	/// </summary>
	private bool _take_screen_shot = false;
	private bool _take_android_screen_shot = false;
	/// <summary>
	/// Time and pointer position of the last press. Update compares them on release to tell a tap
	/// from a hold or a drag.
	/// </summary>
	private float _presstime = 0;
    private Vector3 _presspos = Vector3.zero;
	/// <summary>
	/// Kept as a field, but rebuilt for every capture.
	/// </summary>
	ImageEncoder.JPGEncoder _jpg_encoder;
	private int _ssid = 1;
	/// <summary>
	/// Upload target for ScreenshotEncode. TakeScreenShot replaces it whenever it receives a
	/// non-empty string.
	/// </summary>
	private string _screenshot_url = "http://192.168.1.207/mall/index.php/home/DressingRoom/UploadCover";
	/// <summary>
	/// Full file path for the next Android capture, built by TakeScreenShotAndroid from
	/// persistentDataPath and the given name.
	/// </summary>
	private string _android_ss_path = string.Empty;

	/// <summary>
	/// Unity constructs MonoBehaviours itself, so Instance points to the ISiren most recently
	/// constructed, and it is set before Start runs.
	/// </summary>
	public ISiren() {
		Instance = this;
	}

    /// <summary>
    /// These are static, so they are shared by all instances. _unity_quit starts true so the first
    /// frame after the countdown sends OnUnityShow, and _unity_quit_time is the countdown in
    /// seconds during which Update does nothing else. QuitUnity resets both to these starting
    /// values.
    /// </summary>
    private static bool _unity_quit = true;
    private static float _unity_quit_time = 0.5f;
	// Use this for initialization
	void Start () {
		// Both lookups need scene objects with exactly these names, and BodyControl must carry a
		// BodyControl component. Otherwise the later body calls dereference null.
		_all_model = GameObject.Find("AllModel");
		_body_control = GameObject.Find("BodyControl").GetComponent<BodyControl>();
		
		// Deletes every PlayerPrefs key on each start, so nothing stored there survives a launch.
		PlayerPrefs.DeleteAll();
	}
	
	// Update is called once per frame
	void Update () {
        // Example: with 0.5 s left at 60 fps (about 0.0167 s per frame), roughly 30 frames return
        // here before any input handling.
        if (_unity_quit_time > 0)
        {
            _unity_quit_time -= Time.deltaTime;
            return;
        }

        // The flag is cleared before the call, so the host gets exactly one OnUnityShow per start
        // or QuitUnity.
        if (_unity_quit)
        {
            _unity_quit = false;
            ISirenCallObjC.OnUnityShow();
        }

        if (Input.GetMouseButtonDown(0))
        {
            _presstime = Time.time;
            _presspos = Input.mousePosition;
        }
        // A release counts as a tap only if it comes less than 0.5 s after the press and less than
        // 40 pixels from it. For example, a press at (100,100) and a release 0.3 s later at
        // (120,130) moves about 36 pixels and is reported. A 50-pixel move or a 0.6 s hold is not
        // reported. The coordinates sent are screen pixels truncated to int.
        if (Input.GetMouseButtonUp(0))
        {
            if (Time.time - _presstime < 0.5f)
            {
                if ((Input.mousePosition - _presspos).magnitude < 40)
                {
                    ISirenCallObjC.OnScreenTap((int)Input.mousePosition.x, (int)Input.mousePosition.y);
                }
            }
        }
	}

	public void CleanCache()
	{
		// Deletes the whole filecache folder under persistentDataPath, including its contents. It
		// does this only if the folder exists and only in Android or iPhone players; on other
		// platforms the method does nothing.
		DirectoryInfo dif = new DirectoryInfo(Application.persistentDataPath+"/filecache/");
		if (dif.Exists)
		{
			if (Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.IPhonePlayer)
			{
				dif.Delete(true);
			}
		}
	}
	
	public void QuitUnity()
	{
        // Restarts Update's half-second countdown and its one-time OnUnityShow. It then stops the
        // scene through SetUnityState and hides every loaded cloth.
        _unity_quit = true;
        _unity_quit_time = 0.5f;
        SetUnityState("true"); // 重要
		foreach (KeyValuePair<int, Cloth> cv in ClothManager._clothes)
		{
			cv.Value.Hide();
		}
	}
	
	public void SetUnityState(string param)
	{
		print ("Unity3d: SetUnityState:"+param);
		// Only the exact strings "true" and "false" are acted on. "true" stops the scene,
		// deactivates the model root and calls CleanHiddenAsset; "false" resumes the scene,
		// reactivates the root and shows the current body. Any other value is only logged.
		if (param == "true")
		{
			GlobalActions.SetUnityStop(true);
			_all_model.SetActive(false);
			LoadResource.Instance.CleanHiddenAsset();
		}
		else if (param == "false")
		{
			GlobalActions.SetUnityStop(false);
			_all_model.SetActive(true);
            BodyControl.Instance._cur_body.ShowBody(true);
		}
	}

	public void Clean()
	{
		LoadResource.Instance.CleanHidden();
	}
	
	public void AddClothList(string param)
	{
		print ("Unity3d: AddClothList:"+param);

        // Expects {"count": n, "1": "...", ..., "n": "..."}, where each numbered field is a JSON
        // string that itself holds one cloth object with an id. For example, a count of 2 reads
        // keys "1" and "2".
        JSONObject jd = new JSONObject(param);
        int clothcount = (int)jd["count"].n;
        // Every id is registered as processing in this first pass, before the second pass starts
        // any load. OnAddClothDone checks that processing set and holds back its web-player
        // callback while the set is non-empty.
        for (int i =0 ; i < clothcount;i++)
        {
            JSONObject tmp = new JSONObject(jd[(i + 1).ToString()].str);
            int id = (int)tmp["id"].n;
            LoadResource.Instance.GetProcessingClothId().Add(id);
        }

        for (int i = 0; i < clothcount; i++)
        {
            JSONObject tmp = new JSONObject(jd[(i + 1).ToString()].str);
            // Each entry is tagged with the cloth asset type before LoadCloth receives it as a
            // JSON string.
            tmp.AddField("type", (int)eAssetType.Cloth);
            LoadResource.Instance.LoadCloth(tmp.ToString());
        }
	}
	public void AddCloth(string param)
	{
		print ("Unity3d: AddCloth:"+param);
		JSONObject jd = new JSONObject(param);

		// The id is marked processing first. Unlike in AddClothList, the object goes to LoadCloth
		// without a type field added.
		int id = (int)jd["id"].n;
        LoadResource.Instance.GetProcessingClothId().Add(id);
        
        LoadResource.Instance.LoadCloth(jd.ToString());
	}
	
	public void RemoveCloth(string param)
	{
		print ("Unity3d: RemoveCloth:"+param);
		JSONObject jd = new JSONObject(param);
		LoadResource.Instance.RemoveCloth((int)jd["id"].n);
	}
	
	public void RemoveAllCloth()
	{
		print ("Unity3d: RemoveAllCloth:");
		ClothManager.UnDressAll();
	}
	
	public void GetClothColorList(string param)
	{
		print ("Unity3d: GetClothColorList");
		JSONObject jd = new JSONObject(param);
		// Only the id is parsed here. ISirenCallObjC.OnGetClothColorList looks up the cloth and
		// sends its colors to the host.
		ISirenCallObjC.OnGetClothColorList((int)jd["id"].n);
	}

	public void ChangeClothColor(string param)
	{
		print ("Unity3d: ChangeClothColor:"+param);
		
		JSONObject jd = new JSONObject(param);
		ClothManager.ChangeClothColor((int)jd["id"].n, jd["color_name"].str);
	}
	
	public void GetClothList()
	{
		print ("Unity3d: GetClothList");
		
		// GetClothList and GetClothListFailed send the same current id list and differ only in the
		// flag value.
		ISirenCallObjC.OnAddClothDone(ClothManager.GetClothIdList(),eClothChangeType.Query);
	}
    public void GetClothListFailed()
    {
        print("Unity3d: GetClothList Failed");
        ISirenCallObjC.OnAddClothDone(ClothManager.GetClothIdList(), eClothChangeType.Failed);
    }
	public void ChangeModel(string param)
	{
		print ("Unity3d: ChangeModel:"+param);
		
		JSONObject jd = new JSONObject(param);

         print("ChangeModel_begin");
        // Only the Female and Male type values switch the model. Any other value is only logged.
        if ((int)jd["type"].n == (int)eModelType.Female)
        {
			LoadResource.Instance.ShowModel(eModelType.Female);
        }
        else if ((int)jd["type"].n == (int)eModelType.Male)
        {
			LoadResource.Instance.ShowModel(eModelType.Male);
        }
		print("ChangeModel_over");
	}

	public void ChangeFace(string param)
	{
		print ("Unity3d: ChangeFace:"+param);
		JSONObject jd = new JSONObject(param);
		// ChangeFace, ChangeHair, ChangeNail and ChangeStage all follow one pattern: the host JSON
		// is tagged with its asset type and passed as a string to the matching LoadResource
		// loader.
		jd.AddField("type", (int)eAssetType.Face);
		LoadResource.Instance.LoadFace(jd.ToString());
	}

    public void ChangeHair(string param)
    {
        print("Unity3d: ChangeHair:" + param);
        JSONObject jd = new JSONObject(param);
        jd.AddField("type", (int)eAssetType.Hair);
        LoadResource.Instance.LoadHair(jd.ToString());
    }
	public void ChangeNail(string param)
	{
		print("Unity3d: ChangeNail:" + param);
		JSONObject jd = new JSONObject(param);
		jd.AddField("type", (int)eAssetType.Nail);
		LoadResource.Instance.LoadNail(jd.ToString());
	}
	public void ChangeStage(string param)
	{			
		print ("Unity3d: ChangeStage:"+param);
		JSONObject jd = new JSONObject(param);
		jd.AddField("type", (int)eAssetType.Stage);
		LoadResource.Instance.LoadStage(jd.ToString());
	}
	
	public void SetStature(string param)
	{
		print ("Unity3d: SetStature:"+param);
		
		JSONObject jd = new JSONObject(param);
        BodyControl.Instance.HideStatureTip();
        // A payload with a single field is applied instantly; two or more fields pass
        // instant=false to every setter below. For example, {"height":"170"} applies at once,
        // while {"height":"170","waist":"60"} does not.
        bool instant = true;
        if (jd.Count > 1)
        {
            instant = false;
        }
		// Each measurement arrives as a string. A missing field, an empty string or exactly "0"
		// leaves that measurement unchanged. Any other text goes to float.Parse, which throws on
		// non-numeric text and so skips the remaining setters and the OnStatureChanged reply.
		if (jd["height"] != null && jd["height"].str != string.Empty && jd["height"].str != "0")
		{
			_body_control._cur_body.SetHeight(float.Parse(jd["height"].str),instant);
		}
		if (jd["weight"] != null && jd["weight"].str != string.Empty && jd["weight"].str != "0")
		{
			_body_control._cur_body.SetWeight(float.Parse(jd["weight"].str),instant);
		}
		if (jd["shoulder"] != null && jd["shoulder"].str != string.Empty && jd["shoulder"].str != "0")
		{
			_body_control._cur_body.SetShoulder(float.Parse(jd["shoulder"].str),instant);
		}
		if (jd["chest"] != null && jd["chest"].str != string.Empty && jd["chest"].str != "0")
		{
			_body_control._cur_body.SetChest(float.Parse(jd["chest"].str),instant);
		}
		if (jd["chestgap"] != null && jd["chestgap"].str != string.Empty && jd["chestgap"].str != "0")
		{
			_body_control._cur_body.SetChestGap(float.Parse(jd["chestgap"].str),instant);
		}
		if (jd["waist"] != null && jd["waist"].str != string.Empty && jd["waist"].str != "0")
		{
			_body_control._cur_body.SetWaist(float.Parse(jd["waist"].str),instant);
		}
		if (jd["butt"] != null && jd["butt"].str != string.Empty && jd["butt"].str != "0")
		{
			_body_control._cur_body.SetButt(float.Parse(jd["butt"].str),instant);
		}
		
		if (jd["leguplength"] != null && jd["leguplength"].str != string.Empty && jd["leguplength"].str != "0")
		{
			_body_control._cur_body.SetLegupLength(float.Parse(jd["leguplength"].str),instant);
		}
		if (jd["legdownlength"] != null && jd["legdownlength"].str != string.Empty && jd["legdownlength"].str != "0")
		{
			_body_control._cur_body.SetLegdownLength(float.Parse(jd["legdownlength"].str),instant);
		}
		if (jd["armlength"] != null && jd["armlength"].str != string.Empty && jd["armlength"].str != "0")
		{
			_body_control._cur_body.SetArmLength(float.Parse(jd["armlength"].str),instant);
		}
		if (jd["legup"] != null && jd["legup"].str != string.Empty && jd["legup"].str != "0")
		{
			_body_control._cur_body.SetLegUp(float.Parse(jd["legup"].str),instant);
		}
		if (jd["legdown"] != null && jd["legdown"].str != string.Empty && jd["legdown"].str != "0")
		{
			_body_control._cur_body.SetLegDown(float.Parse(jd["legdown"].str),instant);
		}
		if (jd["armup"] != null && jd["armup"].str != string.Empty && jd["armup"].str != "0")
		{
			_body_control._cur_body.SetArmUp(float.Parse(jd["armup"].str),instant);
		}
		if (jd["armdown"] != null && jd["armdown"].str != string.Empty && jd["armdown"].str != "0")
		{
			_body_control._cur_body.SetArmDown(float.Parse(jd["armdown"].str),instant);
		}
		if (jd["bodylength"] != null && jd["bodylength"].str != string.Empty && jd["bodylength"].str != "0")
		{
			_body_control._cur_body.SetBodyLength(float.Parse(jd["bodylength"].str),instant);
		}
		if (jd["head"] != null && jd["head"].str != string.Empty && jd["head"].str != "0")
		{
			_body_control._cur_body.SetHead(float.Parse(jd["head"].str),instant);
		}
		// footangle has no "0" check, so a zero foot angle is applied instead of being skipped.
		if (jd["footangle"] != null && jd["footangle"].str != string.Empty)
		{
			_body_control._cur_body.SetFootAngle(float.Parse(jd["footangle"].str),instant);
		}
		// Replies with the body's full current stature, whether or not any field was applied.
		ISirenCallObjC.OnStatureChanged();
	}
	
	public void GetStature()
	{
		print ("Unity3d: GetStature");
		ISirenCallObjC.OnStatureChanged();
	}
	
	public void TakeScreenShot(string param)
	{
		print ("Unity3d: TakeScreenShot:"+param);
		// An empty param keeps the previous upload URL. The capture itself waits for LateUpdate.
		if (param != string.Empty)
		{
			_screenshot_url = param;
		}
		_take_screen_shot = true;
	}

    public void TakeScreenShotIOS(string savePath)
    {
        // The screenshot file is written after this call returns, so WaitForFile polls for it
        // under persistentDataPath.
        Application.CaptureScreenshot(savePath);
        StartCoroutine(WaitForFile(Application.persistentDataPath+"/"+savePath));
    }

	public void TakeScreenShotAndroid(string saveName)
	{
		_android_ss_path = Application.persistentDataPath+"/"+saveName;
		_take_android_screen_shot = true;
	}

	IEnumerator WaitForFile(string file) {
		// Polls about every 0.2 s for roughly 5 s in total. It reports "1" if the file appears and
		// "0" if time runs out.
		float t = 5.0f;
		while (!File.Exists(file) && t > 0)
		{
			yield return new WaitForSeconds(0.2f);
			t-=0.2f;
		}
		if (t <= 0)
		{
			Debug.Log("TakeScreenShotIOS Time out:"+file);
			ISirenCallObjC.OnTakeScreenShotDone("0");
		}
		else
		{
			ISirenCallObjC.OnTakeScreenShotDone("1");
		}
	}

	void LateUpdate()
	{
		// Capture coroutines start here, and each then waits for end of frame so ReadPixels sees
		// the fully rendered frame.
		if (_take_screen_shot)
		{
			_take_screen_shot = false;
			StartCoroutine(ScreenshotEncode());
		}

		if (_take_android_screen_shot)
		{
			_take_android_screen_shot = false;
			StartCoroutine(ScreenshotEncodeAndroid());
		}
	}
	IEnumerator ScreenshotEncode() {

		// ReadPixels must run after rendering has finished, which WaitForEndOfFrame guarantees.
		yield return new WaitForEndOfFrame();

		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();

		// Waits one frame between reading the pixels and encoding them, which spreads the work
		// over two frames.
		yield return 0;
		_jpg_encoder = new ImageEncoder.JPGEncoder(texture, 100.0f);
		byte[] bytes = _jpg_encoder.GetBytes();

		WWWForm form = new WWWForm();
		// The waiting indicator stays visible during the whole upload. The JPEG goes in a
		// multipart form field named fileUpload.
		WaitingControl.Instance.SetWaitingShow(true);
		form.AddBinaryData("fileUpload", bytes, "ss.jpg", "application/octet-stream");
		WWW w = new WWW (_screenshot_url, form);
		yield return w;
		string saveurl = string.Empty;
		JSONObject jd = new JSONObject (w.text);
		// The reply is expected to be JSON with a url field. If that field is absent, the host
		// receives an empty string.
		if (jd!= null && jd["url"] != null)
		{
			saveurl = jd["url"].str;
		}
		WaitingControl.Instance.SetWaitingShow(false);
		// Textures are not freed by garbage collection alone, so the capture texture is destroyed
		// explicitly.
		Destroy (texture);
		print("ready ISirenCallObjC.OnTakeScreenShotDone:"+saveurl);
		ISirenCallObjC.OnTakeScreenShotDone (saveurl);
	}

	IEnumerator ScreenshotEncodeAndroid() {
		yield return new WaitForEndOfFrame();
		
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		
		yield return 0;
		_jpg_encoder = new ImageEncoder.JPGEncoder(texture, 100.0f);
		byte[] bytes = _jpg_encoder.GetBytes();

		// Writes the JPEG to the path chosen by TakeScreenShotAndroid and sends that path, not a
		// URL, to the host.
		File.WriteAllBytes (_android_ss_path, bytes);
		
		Destroy (texture);

		Debug.Log (_android_ss_path);

		ISirenCallObjC.OnTakeScreenShotDone (_android_ss_path);
	}

	public void SetQualityLevel(string level)
	{
		print ("Unity3d: SetQualityLevel:"+level);
		// level must be an integer string; int.Parse throws on anything else.
		QualitySettings.SetQualityLevel(int.Parse(level));
	}

	public void SetSkinColor(string index)
	{
		// index is parsed twice, once for the log and once for the call.
		print ("Unity3d: SetSkinColor:"+int.Parse(index));
		_body_control._cur_body.SetSkinColor(int.Parse(index));
	}

	public void ChangeNextPose()
	{	print ("Unity3d: ChangeNextPose");
		// ChangeNextPose and NextAnim do the same thing.
		_body_control._cur_body.ChangeNextPose();
	}

	public void SetBackGroundBlur(string param)
	{
		print ("Unity3d: SetBackGroundBlur:"+param);
		_body_control.SetCameraBlurValue(int.Parse(param));
	}

	public void SetRunMode(string param)
	{
		print ("Unity3d: SetRunMode:"+param);
		_body_control.SetRunMode(int.Parse(param));
	}
	
	public void ZoomIn(string param)
	{
		print ("Unity3d: ZoomIn:"+param);
		
		JSONObject jd = new JSONObject(param);
		
		int x = (int)jd["x"].n;
		int y = (int)jd["y"].n;

		// Coordinates arrive as JSON numbers, are truncated to int, and are sent to the
		// dressing-room UI by message name as a Vector3 with z = 0. That UI needs a ZoomIn method
		// taking one argument, or Unity reports a missing receiver.
		_body_control._dressing_room_ui.SendMessage("ZoomIn",new Vector3(x,y,0));
	}
	
	public void ZoomOut()
	{
		print ("Unity3d: ZoomOut");
		
		_body_control._dressing_room_ui.SendMessage("ZoomOut");
	}

	public void MoveSide(string param)
	{
		print ("Unity3d: MoveSide:"+param);
		
		// param is passed on as raw text, without parsing.
		_body_control._dressing_room_ui.SendMessage("MoveSide",param);
	}

	public void GoTShow()
	{
		print ("Unity3d: GoTShow");
		
		// GoTShow(true) starts the show on the current body and GoTShow(false) in StopTShow stops
		// it.
		_body_control._cur_body.GoTShow(true);
	}
	
	public void StopTShow()
	{
		print ("Unity3d: StopTShow");
		
		_body_control._cur_body.GoTShow(false);
	}
	
	public void NextAnim()
	{
		print ("Unity3d: NextAnim");
		_body_control._cur_body.ChangeNextPose();
	}
	
	public void StartTurnAround(string speed)
	{
		print ("Unity3d: StartTurnAround");
		// speed must be an integer string for int.Parse.
		_body_control._cur_body.StartTurnAround(int.Parse(speed));
	}
	
	public void StopTurnAround()
	{
		print ("Unity3d: StopTurnAround");
		_body_control._cur_body.StopTurnAround();
	}

	public void SetTShowImage(string param)
	{
		print ("Unity3d: SetTShowImage");
		_body_control.SetTShowImage(param);
	}

}

/// <summary>
/// Sends every outbound notice the same way. Each method builds its payload, logs it and branches
/// on Application.platform: iOS calls the linked native function, Android calls the same-named
/// method on the UnityPlayer current activity, web players use ExternalCall, and any other platform
/// only logs.
/// </summary>
public class ISirenCallObjC
{
	
	/// <summary>
	/// "__Internal" binds to a function linked into the iOS app itself. The JSON is handed over as
	/// a char array.
	/// </summary>
	[DllImport("__Internal")] private static extern void _OnAddClothDone(char[] ids);
	public static void OnAddClothDone(int[] ids,eClothChangeType type) 
	{
		// A _clean_cloth_count of -1 turns this check off. Otherwise hidden assets are cleaned
		// first once more clothes are loaded than that count; for example, a count of 10 with 11
		// clothes triggers cleaning.
		if (LoadResource.Instance._clean_cloth_count != -1 &&
		    ClothManager._clothes.Count > LoadResource.Instance._clean_cloth_count)
		{
			LoadResource.Instance.CleanHiddenAsset();
		}

		// Only the web-player branch uses this flag: its reply is held back while any cloth id is
		// still marked processing.
		bool isProcessing = false;
		if (LoadResource.Instance.GetProcessingClothId().Count > 0)
		{
			isProcessing = true;
		}

		string iresult = string.Empty;
		JSONObject jd = new JSONObject();
		// The payload is {"flag": type, "ids": "[...]"}. The id array is written with JsonWriter
		// and then added as a string, so the host receives text it must parse again. For example,
		// ids 3 and 7 give "ids": "[3,7]".
		jd.AddField("flag", (int)type);
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		JsonWriter jw = new JsonWriter (sb);
		jw.WriteArrayStart ();
		foreach (int each in ids)
		{
			jw.Write (each);
		}
		jw.WriteArrayEnd ();
		jd.AddField ("ids", sb.ToString());
		iresult = jd.ToString();
		
		Debug.Log("Unity3d: OnAddClothDone:"+iresult);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_OnAddClothDone(iresult.ToCharArray());
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OnAddClothDone",iresult);
		}
		else if (Application.platform == RuntimePlatform.OSXWebPlayer
		         || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			if (!isProcessing)
			{
				Application.ExternalCall("OnAddClothDone",iresult);
			}
		}
	}

	[DllImport("__Internal")] private static extern void _OnGetClothColorList(char[] colors);
	public static void OnGetClothColorList(int id) 
	{
		string iresult = string.Empty;
		// Builds one flat array: the cloth id first, then every color string from every
		// ClothColorControl under the cloth. An unknown id, or a cloth without color controls,
		// yields just [id].
		JsonWriter jw = new JsonWriter ();
		jw.WriteArrayStart ();
		jw.Write (id);
		if (ClothManager._clothes.ContainsKey(id))
		{
			Cloth cloth = ClothManager._clothes[id];
			ClothColorControl[] ccs = cloth.GetGameObject().GetComponentsInChildren<ClothColorControl>();
			if (ccs.Length > 0)
			{
				foreach(ClothColorControl cc in ccs)
				{
					foreach(Color color in cc._colors)
					{
						string scolor = ClothColorControl.ColorToString(color);
						jw.Write(scolor);
					}
				}
			}
		}
		jw.WriteArrayEnd();
		iresult = jw.ToString();
		
		Debug.Log ("OnGetClothColorList retrn Json:"+iresult);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_OnGetClothColorList(iresult.ToCharArray());
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OnGetClothColorList",iresult);
		}
		else if (Application.platform == RuntimePlatform.OSXWebPlayer
		         || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Application.ExternalCall("OnGetClothColorList",iresult);
		}
	}
	
	[DllImport("__Internal")] private static extern void _OnUnityInitDone();
	public static void OnUnityInitDone() 
	{
		Debug.Log ("OnUnityInitDone");
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			_OnUnityInitDone();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// Notices without a payload still pass an empty string as their argument on Android
			// and web players.
			jo.Call("OnUnityInitDone",string.Empty);
		}
		else if (Application.platform == RuntimePlatform.OSXWebPlayer
		         || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Application.ExternalCall("OnUnityInitDone",string.Empty);	
		}
	}
	
	[DllImport("__Internal")] private static extern void _OnUnityShow();
	public static void OnUnityShow(){
		Debug.Log ("OnUnityShow");
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			_OnUnityShow();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OnUnityShow",string.Empty);
		}
		else if (Application.platform == RuntimePlatform.OSXWebPlayer
		         || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Application.ExternalCall("OnUnityShow",string.Empty);	
		}
	}
	
	[DllImport("__Internal")] private static extern void _OnChangeModelDone();
	public static void OnChangeModelDone(){
		Debug.Log ("OnChangeModelDone");
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			_OnChangeModelDone();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OnChangeModelDone",string.Empty);
		}
		else if (Application.platform == RuntimePlatform.OSXWebPlayer
		         || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Application.ExternalCall("OnChangeModelDone",string.Empty);	
		}
	}
	
	[DllImport("__Internal")] private static extern void _OnTakeScreenShotDone();
	public static void OnTakeScreenShotDone(string saveurl){
        Debug.Log("OnTakeScreenShotDone:" + saveurl);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _OnTakeScreenShotDone();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Android gets {"url": saveurl} built with JsonData; the web players get the same
            // shape built with JSONObject.
            string iresult = string.Empty;
            JsonData jd = new JsonData();
            jd["url"] = saveurl;
            iresult = jd.ToJson();

            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("OnTakeScreenShotDone", iresult);
        }
        else if (Application.platform == RuntimePlatform.OSXWebPlayer
                     || Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            string iresult = string.Empty;
            JSONObject jd = new JSONObject();
            jd.AddField("url", saveurl);
            iresult = jd.ToString();
            Application.ExternalCall("OnTakeScreenShotDone", iresult);
        }
	}
	
	[DllImport("__Internal")] private static extern void _OnStatureChanged(char[] sizes);
	public static void OnStatureChanged(){
        Debug.Log("OnStatureChanged");
		// Reads the stature string from the current body at send time, so the reply holds the
		// values the body has at that moment.
		string iresult = BodyControl.Instance._cur_body.GetStature();
        Debug.Log(iresult);
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			_OnStatureChanged(iresult.ToCharArray());
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OnStatureChanged",iresult);
		}
		else if (Application.platform == RuntimePlatform.OSXWebPlayer
		         || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Application.ExternalCall("OnStatureChanged",iresult);
		}
	}

	[DllImport("__Internal")] private static extern void _OnChangeAssetDone(char[] type);
	public static void OnChangeAssetDone(int type) 
	{
		string iresult = string.Empty;
		JSONObject jd = new JSONObject();
		// type is the caller's asset type number, sent as {"type": n}.
		jd.AddField("type", type);
		iresult = jd.ToString();
		
		Debug.Log("Unity3d: OnChangeAssetDone:"+iresult);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_OnChangeAssetDone(iresult.ToCharArray());
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OnChangeAssetDone",iresult);
		}
		else if (Application.platform == RuntimePlatform.OSXWebPlayer
		         || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Application.ExternalCall("OnChangeAssetDone",iresult);
		}
	}

	[DllImport("__Internal")] private static extern void _OnScreenTap(char[] position);
	public static void OnScreenTap(int positionx, int positiony) 
	{
		string iresult = string.Empty;
		// The x and y come from Update's tap detection and are screen pixels, with Unity's origin
		// at the bottom-left.
		JSONObject jd = new JSONObject();
		jd.AddField("x",positionx);
		jd.AddField("y",positiony);
		iresult = jd.ToString();
		
		Debug.Log("Unity3d: OnScreenTap:"+iresult);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_OnScreenTap(iresult.ToCharArray());
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OnScreenTap",iresult);
		}
		else if (Application.platform == RuntimePlatform.OSXWebPlayer
		         || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Application.ExternalCall("OnScreenTap",iresult);	
		}
	}

	[DllImport("__Internal")] private static extern void _OnTShowOver();
	public static void OnTShowOver()
	{
		Debug.Log("OnTShowOver");
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			_OnTShowOver();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OnTShowOver",string.Empty);
		}
		else if (Application.platform == RuntimePlatform.OSXWebPlayer
		         || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Application.ExternalCall("OnTShowOver",string.Empty);	
		}
	}
}
