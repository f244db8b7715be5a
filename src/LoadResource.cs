/*
 * Loads clothing, hair, face, nail and stage assets described by JSON strings and hands the built
 * objects to ClothManager and BodyControl, one load at a time. Each Load* entry point starts a
 * coroutine that parses the JSON into an AssetInfo, waits on the static _is_processing flag, gets
 * the bytes (from Resources in demo mode, otherwise through AssetInfo.GetAssetByte), AES-decrypts
 * them, builds an AssetBundle and instantiates its main asset at zero scale. NotifyInitDone files
 * the object into ClothManager's per-type dictionaries by id; for cloth and hair, NotifyUI waits
 * for _cloth_init_done before restoring the scale and dressing it. Failures go through
 * AddAssetFailed, which releases the flag and reports back via ISirenCallObjC. Helper methods also
 * drive ISiren with fixed JSON, and Start can schedule one of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadResource : MonoBehaviour
{
	/// <summary>
	/// Starts true. NotifyInitDone sets it false just before AddAutoSkinMesh, and the Cloth's
	/// _on_init_done callback (OnClothInitDone) sets it back. NotifyUI polls it. There is one flag
	/// for the whole loader, not one per cloth.
	/// </summary>
	private bool _cloth_init_done = true;
    
    /// <summary>
    /// Static and assigned in Start, so it is null until the first LoadResource has started.
    /// </summary>
    public static BodyControl _body_control;
	/// <summary>
	/// Static, so every loader sees one busy flag. LoadAsset, LoadImageStage and LaterShowModel
	/// wait on it; NotifyInitDone and AddAssetFailed clear it.
	/// </summary>
	public static bool _is_processing = false;

	/// <summary>
	/// Parent object found by name in Start. Cloth, auto-skinned hair and type 5 assets are
	/// reparented under it with their local position and rotation reset.
	/// </summary>
	private GameObject _all_clothes;
	
	/// <summary>
	/// Root found by name in Start. Outside demo mode, LoadAsset reads its x and z position to
	/// decide when a cloth may proceed.
	/// </summary>
	private GameObject _all_model;

	/// <summary>
	/// When true, Start calls TestWWW after one second.
	/// </summary>
	public bool _testwww;
	
	/// <summary>
	/// 1 appends "_mid" and 2 appends "_low" to every asset url in LoadAsset; any other value
	/// leaves the url unchanged.
	/// </summary>
	public int _quality = 0;
	
	public int _clean_cloth_count = -1;
	
	/// <summary>
	/// Prefab instantiated for each stage image; the texture goes onto the first Renderer found in
	/// its children.
	/// </summary>
	public GameObject EmptyStageObject;
	
	/// <summary>
	/// Ids that CleanHiddenAsset must not destroy. AddAssetFailed and NotifyUI remove ids from it,
	/// and GetProcessingClothId hands out this same list object, so callers can add ids.
	/// </summary>
	private List<int> _processing_ids = new List<int>();
	
	/// <summary>
	/// Set in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static LoadResource Instance = null;
	
	// Use this for initialization
	void Start () 
	{
	   	// Each Find needs an active scene object with exactly this name. If BodyControl is absent,
	   	// Find returns null and the GetComponent call throws.
	   	_body_control = GameObject.Find("BodyControl").GetComponent<BodyControl>();
		_all_clothes = GameObject.Find("Clothes");
		_all_model = GameObject.Find("AllModel");
        Instance =  this;
        if (_testwww)
        {
            // Invoke looks the method up by its string name, so renaming TestWWW makes this call
            // find nothing.
            Invoke("TestWWW", 1.0f);
        }
        
        
	}
	
	void Update () 
	{
	}
    
    void LaterTestBug()
    {
        // Each cloth entry is itself a JSON object written as a string, so its quotes are escaped
        // once more for embedding inside the outer JSON.
        string s1 = "{\\\"id\\\":13,\\\"url\\\":\\\"file://D:/svn/assetbundles/female/cloth/brand_a/Upper/weiyi/brand_a_weiyi_web.bytes\\\",\\\"layer\\\":200,\\\"clothtype\\\":0,\\\"modeltype\\\":1,\\\"footangle\\\":0,\\\"istop\\\":1,\\\"autoskintype\\\":1}";
        string s2 = "{\\\"id\\\":65,\\\"url\\\":\\\"file://D:/svn/assetbundles/female/cloth/brand_b/Shoe/RJ866-10D/brand_b_RJ866-10D_web.bytes\\\",\\\"layer\\\":0,\\\"clothtype\\\":3,\\\"modeltype\\\":1,\\\"footangle\\\":45,\\\"istop\\\":0,\\\"autoskintype\\\":0}";
        // The outer object maps "1", "2" and so on to those entry strings and gives their number
        // in "count". This is the shape AddClothList receives here.
        string s3 = "{\"1\": \"" + s1 +  "\",\"2\": \"" + s2 + "\",\"count\": 2}";
        ISiren.Instance.AddClothList(s3);
    }
    
    void LaterTestMan()
    {
        // Sends a single cloth description straight to AddCloth, with the same fields that
        // NotifyInitDone later reads (clothtype, modeltype, layer, istop, autoskintype, footangle,
        // retainunderware).
        ISiren.Instance.AddCloth("{\"autoskintype\":1,\"layer\":0,\"id\":13,\"name\":\"皮鞋\",\"footangle\":5,\"retainunderware\":0,\"modeltype\":2,\"istop\":1,\"clothtype\":3,\"url\":\"file://D:/svn/assetbundles/male/cloth/brand_c/Shoe/2561101-01/1.bytes\"}");
    }
    
    IEnumerator TestChangeMan()
    {
        // Waits one second, then requests model type 1 and calls GoTShow.
        yield return new WaitForSeconds(1.0f);
            ISiren.Instance.ChangeModel("{\"type\":1}");
            ISiren.Instance.GoTShow();
    }
    
    public void TestWWW()
    {
		// Runs only outside demo mode. It sets the T-show image and starts TestChangeMan by name.
		if(BodyControl.g_is_demo==false)
		{
	        ISiren.Instance.SetTShowImage("D:/svn/dev/Siren/Assets/Meshs/Other/scene_Ttai_d.png");
	        StartCoroutine("TestChangeMan");
		}
    }
    
    void LaterChangeModeMale()
    {
        ISiren.Instance.ChangeModel("{\"type\":2}");
    }
    
    void LaterChangeModeFemale()
    {
        ISiren.Instance.ChangeModel("{\"type\":1}");
    }
    
    void ChangeClothMale()
    {
        // Only the inner cloth object joData11 is sent; it goes to AddCloth as a single entry.
        JsonData joData00 = new JsonData();
        joData00["count"] = 1;
        JsonData joData11 = new JsonData();
        joData11["id"] = 121;
        joData11["clothtype"] = 4;
        joData11["modeltype"] = 2;
        joData11["name"] = "Test";
        joData11["url"] = "file://D:/svn/Assetbundles/male/cloth/brand_d/peishi/46120311/brand_d_46120311_web.bytes";
        joData11["layer"] = 71;
        joData11["istop"] = 1;
        joData11["retainunderware"] = 0;
        joData00["1"] = joData11.ToJson();

        ISiren.Instance.AddCloth(joData11.ToJson());

    }
    
    void LaterClean()
    {
        ISiren.Instance.Clean();
    }
    
    void ChangeClothList2()
    {
        // Builds one cloth entry with clothtype 2, modeltype 1 and layer 200 and sends it to
        // AddCloth. ChangeClothList3 differs only in its id (122) and url.
        JsonData joData = new JsonData();
        joData["count"] = 1;
        JsonData joData1 = new JsonData();
        joData1["id"] = 121;
        joData1["clothtype"] = 2;
        joData1["modeltype"] = 1;
        joData1["name"] = "Test";
        
        joData1["url"] = "file://D:/svn/Assetbundles/female/cloth/brand_a/Suit/QP0002/brand_a_QP0002_web.bytes";
        
        joData1["layer"] = 200;
        joData1["istop"] = 1;
        joData1["retainunderware"] = 0;
        joData["1"] = joData1.ToJson();
       
       
        ISiren.Instance.AddCloth(joData1.ToJson());
    }


    void ChangeClothList3()
    {
        JsonData joData = new JsonData();
        joData["count"] = 1;
        JsonData joData1 = new JsonData();
        joData1["id"] = 122;
        joData1["clothtype"] = 2;
        joData1["modeltype"] = 1;
        joData1["name"] = "Test";
        
        joData1["url"] = "file://D:/svn/Assetbundles/female/cloth/brand_a/Suit/27/brand_a_27_web.bytes";
        
        joData1["layer"] = 200;
        joData1["istop"] = 1;
        joData1["retainunderware"] = 0;
        joData["1"] = joData1.ToJson();
       
       
        ISiren.Instance.AddCloth(joData1.ToJson());
    }
    
    void LaterTakeSS()
    {
        // An empty string is passed as the screenshot argument.
        ISiren.Instance.TakeScreenShot(string.Empty);
    }
    
    void LaterSetFace()
    {
        ISiren.Instance.ChangeFace("{\"id\":1,\"name\":\"脸1\",\"url\":\"file://D:/svn/assetbundles/female/face/face003/model_female_face003_web.bytes\"}");
    }

    void LaterSetStateTrue()
    {
        // The state is passed as the string "true", not as a bool.
        ISiren.Instance.SetUnityState("true");
    }

    void LaterSetStateFalse()
    {
        ISiren.Instance.SetUnityState("false");
    }

    void TestSetStature()
    {
        JsonData joData = new JsonData();

        // The stature value is sent as a string inside the JSON ("45.0"), not as a number.
        ISiren.Instance.SetStature("{\"head\":\"45.0\"}");
    }


    void TestGetColor()
    {
        ISiren.Instance.GetClothColorList("{\"id\":1}");
    }

    /// <summary>
    /// Does nothing for an unknown id. UnDressCloth receives the stored Cloth, but this method
    /// leaves its entry in ClothManager._clothes.
    /// </summary>
    public void RemoveCloth(int id)
     {
        if(ClothManager._clothes.ContainsKey(id))
        {
            ClothManager.UnDressCloth(ClothManager._clothes[id]);
        }
    }

    /// <summary>
    /// Destroys every cloth that is not visible and whose id is not in _processing_ids, then
    /// removes those entries from ClothManager._clothes.
    /// </summary>
    public void CleanHiddenAsset()
    {
        print("CleanHiddenAsset!!");
        // Keys are collected first and removed in a second loop, because removing from a
        // Dictionary while enumerating it makes the enumeration throw InvalidOperationException.
        List<int> cleanDoneList = new List<int>();
        foreach (KeyValuePair<int, Cloth> kv in ClothManager._clothes)
        {
            if (!kv.Value.IsVisible()&&!_processing_ids.Contains(kv.Value._id))
            {
	            kv.Value.Destroy();
                cleanDoneList.Add(kv.Key);
            }
        }
        foreach(int key in cleanDoneList)
        {
            ClothManager._clothes.Remove(key);
        }
        // Runs after the destroyed objects are gone, so that the assets they referenced can be
        // released by Unity.
        Resources.UnloadUnusedAssets();
    }
        
    /// <summary>
    /// Like CleanHiddenAsset, but ignores _processing_ids, so an invisible cloth that is still in
    /// progress is destroyed too. It also removes stage assets whose own GameObject is inactive.
    /// Hair and the other asset dictionaries are left alone.
    /// </summary>
    public void CleanHidden()
    {
        print("CleanHidden!!");
        List<int> cleanDoneList = new List<int>();
        foreach (KeyValuePair<int, Cloth> kv in ClothManager._clothes)
        {
            if (!kv.Value.IsVisible())
            {
                kv.Value.Destroy();
                cleanDoneList.Add(kv.Key);
            }
        }
        foreach(int key in cleanDoneList)
        {
            ClothManager._clothes.Remove(key);
        }
        
        // A fresh list keeps the stage keys apart from the cloth keys removed above.
        cleanDoneList = new List<int>();
        foreach (KeyValuePair<int, Asset> kv in ClothManager._stage_assets)
        {
            // activeSelf checks only the object's own flag, so a stage object that is active under
            // an inactive parent is kept.
            if(!kv.Value.GetGameObject().activeSelf)
            {
                kv.Value.Destroy();
                cleanDoneList.Add(kv.Key);
            }
        }
        foreach(int key in cleanDoneList)
        {
            ClothManager._stage_assets.Remove(key);
        }    
        Resources.UnloadUnusedAssets();
    }

	/////////////////////////////////////////
	/// 外部调用加载
	/// ///////////////////////////////////////
	
    /// <summary>
    /// 加载衣服
    /// </summary>
    public void LoadCloth(string param)
    {
        // LoadCloth, LoadFace, LoadHair and LoadNail all start the same coroutine. LoadAsset
        // branches on the asset type parsed from param, not on which entry point was called.
        StartCoroutine("LoadAsset", param);
    }
    
    public void LoadFace(string param)
    {
        StartCoroutine("LoadAsset", param);
    }
    
    public void LoadHair(string param)
    {
        StartCoroutine("LoadAsset", param);
    }
    
    public void LoadNail(string param)
    {
        StartCoroutine("LoadAsset", param);
    }
    
    public void LoadStage(string param)
    {
        // Waits its turn on _is_processing as LoadAsset does.
        StartCoroutine("LoadImageStage", param);
    }
    
    /// <summary>
    /// 选择模型
    /// </summary>
    public void ShowModel(eModelType type)
    {
        // Defers the switch until no load holds _is_processing.
        StartCoroutine("LaterShowModel", type);
    }
    
    /// <summary>
    /// Polls every 0.1 s. It never sets _is_processing itself, so a queued load may claim the flag
    /// right after the model changes.
    /// </summary>
    public IEnumerator LaterShowModel(eModelType type)
    {
        while(_is_processing)
        {
            yield return new WaitForSeconds(0.1f);
        }
        _body_control.ShowModel(type);

    }
	
	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<int> GetProcessingClothId()
	{
		return _processing_ids;
	}
	/// <summary>
	/// The shared failure path: releases the busy flag, hides the waiting indicator and drops the
	/// id from _processing_ids. A cloth failure reports the current cloth id list with
	/// eClothChangeType.Failed; any other type reports -1 to OnChangeAssetDone.
	/// </summary>
	void AddAssetFailed(AssetInfo ai)
	{
		_is_processing = false;
		WaitingControl.Instance.SetWaitingShow(false);
		if(_processing_ids.Contains(ai.id))
		{
       		_processing_ids.Remove(ai.id);
		}
		if(ai.atype == eAssetType.Cloth)
		{
		    ISirenCallObjC.OnAddClothDone(ClothManager.GetClothIdList(), eClothChangeType.Failed);
		}
		else
		{
			ISirenCallObjC.OnChangeAssetDone(-1);
		}
		
		
	}
	
    /// <summary>
    /// Returns false after AddAssetFailed has already released the busy flag, so callers must stop
    /// at once instead of continuing the load.
    /// </summary>
    private bool CheckAssetInfo(AssetInfo ai)
	{
		if(ai.isOK == false)
		{
			AddAssetFailed(ai);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Treats the downloaded bytes as an encoded image, not as an encrypted bundle. The JSON is
	/// parsed before waiting for the busy flag.
	/// </summary>
	IEnumerator LoadImageStage(string param)
	{
        JSONObject jd = new JSONObject(param);
        AssetInfo ai = new AssetInfo(jd);

        // Claims the busy flag and the waiting indicator that NotifyInitDone or AddAssetFailed
        // release.
        while (_is_processing)
        {
            yield return new WaitForSeconds(0.1f);
        }
        _is_processing = true;
        WaitingControl.Instance.SetWaitingShow(true);

        // Waits for the whole download coroutine. ai.isOK and ai.file_source are read from it
        // afterwards.
        yield return StartCoroutine(ai.GetAssetByte(eAssetLoadType.url));

        if(CheckAssetInfo(ai) == false)
		{
			yield break;
		}

        // The 0x0 texture is resized by LoadImage to the dimensions of the decoded image.
        Texture2D load_texture = new Texture2D(0, 0);
        load_texture.LoadImage(ai.file_source);
        //create empty stage
        GameObject emptyStage = Instantiate(EmptyStageObject) as GameObject;
        Renderer r = emptyStage.GetComponentInChildren<Renderer>();
        r.material.mainTexture = load_texture;
		
		// Started without waiting. The param JSON needs a "type" that is neither cloth nor hair,
		// or NotifyInitDone would handle the stage object as a cloth.
		StartCoroutine(NotifyInitDone(emptyStage, param, true, null));
		yield break;
	}
    /// <summary>
    /// The url is rewritten before the coroutine waits for the busy flag. Then the coroutine claims
    /// the flag, reuses an already-loaded asset with the same id or else fetches, decrypts and
    /// instantiates a new one, and passes it to NotifyInitDone.
    /// </summary>
    public IEnumerator LoadAsset(string param)
    {
        JSONObject jd = new JSONObject(param);
        AssetInfo ai = new AssetInfo(jd);
		// In demo mode a platform suffix is appended first and the quality suffix after it. For
		// example, url "x" on Android with _quality 1 becomes "x_android_mid".
		if(BodyControl.g_is_demo==true)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				ai.url = ai.url + "_ios" ;
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				ai.url = ai.url + "_android" ;
			}
			else
			{
				ai.url = ai.url + "_web" ;
			}
			// For non-cloth assets in demo mode, the first strOld.Length (12) characters are taken
			// to be "assetbundles", and g_demo_other_path is inserted after them. For example,
			// "assetbundles/face/f_web" with path "P" becomes "assetbundlesP/face/f_web". A url
			// shorter than 12 characters makes Substring throw.
			if(ai.atype != eAssetType.Cloth)
			{ 
				string strOld = "assetbundles";//url里的
				ai.url = strOld + BodyControl.g_demo_other_path + ai.url.Substring(strOld.Length, ai.url.Length - strOld.Length);
			}
		}
        if (_quality == 1)
        {
            ai.url += "_mid";
        }
        else if (_quality == 2)
        {
            ai.url += "_low";
        }


        while (_is_processing)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Claimed here. Every later exit must go through NotifyInitDone or AddAssetFailed to
        // release it.
        _is_processing = true;

        WaitingControl.Instance.SetWaitingShow(true);

        // Outside demo mode, a cloth waits until the model root lies within ±500 on both x and z
        // and the current body reports ready. The busy flag stays held during this wait, so other
        // loads queue behind it.
        while ((BodyControl.g_is_demo==false) && (ai.atype == eAssetType.Cloth) && (
            _all_model.transform.position.x < -500 || _all_model.transform.position.x > 500
            || _all_model.transform.position.z < -500 || _all_model.transform.position.z > 500
            ||  !BodyControl.Instance._cur_body._is_body_ready))
        {
            yield return new WaitForSeconds(0.1f);
        }

        // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds. For example,
        // 25,000,000 ticks logs as 2500 ms.
        long begintick = System.DateTime.Now.Ticks;

        long begintick_save = begintick;
        bool is_exist = false;
        // An id that is already loaded is not fetched again. Its stored object goes to
        // NotifyInitDone with isnew false, and for a cloth the stored thumbnail goes too.
        // NotifyInitDone is started without waiting.
        if (ai.atype == eAssetType.Cloth)
        {
            if (ClothManager._clothes.ContainsKey(ai.id))
            {
                //变换
                StartCoroutine(NotifyInitDone(ClothManager._clothes[ai.id].GetGameObject(), param, false, ClothManager._clothes[ai.id]._thumbnail));
                is_exist = true;
            }
        }
        else if(ai.atype == eAssetType.Hair)
        {
            if (ClothManager._hair_assets.ContainsKey(ai.id))
            {
                //变换
                StartCoroutine(NotifyInitDone(ClothManager.GetHairs()[ai.id].GetGameObject(), param, false, null));
                is_exist = true;
            }           
        }
        else 
        {
            if (ClothManager.GetOtherAssets(ai.atype).ContainsKey(ai.id))
            {
                //变换
                StartCoroutine(NotifyInitDone(ClothManager.GetOtherAssets(ai.atype)[ai.id].GetGameObject(), param, false, null));
                is_exist = true;
            }
        }
        
        Texture2D load_texture = null;
        if (!is_exist)
        {
            //通过ab包集合获取AB
            byte[] file_source = null;
			if(BodyControl.g_is_demo==true)
			{
				// In demo mode the bundle bytes come from a TextAsset in Resources at the
				// rewritten url. If nothing is found there, the load fails.
				TextAsset ta = Resources.Load(ai.url) as TextAsset;
				if(ta==null)
				{ 
			        Debug.Log("error import: " + ai.url);
			        AddAssetFailed(ai);
			        yield break;
				}
    		    file_source = ta.bytes;
			}
			else
			{
				yield return StartCoroutine(ai.GetAssetByte(eAssetLoadType.url));
				if (CheckAssetInfo(ai) == false)
				{
					yield break;
				}
                file_source = ai.file_source;
			}
			// Stage bytes are an image and skip decryption and bundle creation.
			if (ai.atype == eAssetType.Stage)
			{
			    //create empty stage
			    GameObject emptyStage = Instantiate(EmptyStageObject) as GameObject;
			    Renderer r = emptyStage.GetComponentInChildren<Renderer>();
			    load_texture = new Texture2D(0, 0);
        		load_texture.LoadImage(file_source);
			    r.material.mainTexture = load_texture;
				
		        StartCoroutine(NotifyInitDone(emptyStage, param, true, null));
			}
			else
			{
        		Debug.Log("--------------------------Load:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms --------------------------------");
		        begintick = System.DateTime.Now.Ticks;

			    //解密 ab
			    byte[] content = AESEncript.Decrypt(file_source, AESEncript.g_encript_key, AESEncript.g_encript_iv);
        		Debug.Log("--------------------------Decrypt:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms --------------------------------");
		        begintick = System.DateTime.Now.Ticks;

			    // Bundle creation is asynchronous. The loop below sums Time.deltaTime once per
			    // frame ("yield return 0" waits one frame), so a WWWTimeOut of 10 at 60 fps allows
			    // about 600 frames.
			    AssetBundleCreateRequest req = AssetBundle.CreateFromMemory(content);
        
			    float tempTime = 0.0f;
			    while (!req.isDone && tempTime < ai.WWWTimeOut)
			    {
			        tempTime += Time.deltaTime;
			        yield return 0;
			    }

			    if (tempTime >= ai.WWWTimeOut)
			    {
					
			        print("AssetBundleCreateRequest timeout!");
                    AddAssetFailed(ai);
			        yield break;
			    }

        		Debug.Log("--------------------------Create AB:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms --------------------------------");
		        begintick = System.DateTime.Now.Ticks;
            
			    AssetBundle bundle = req.assetBundle;
                Texture2D img_texture = null;
			    // The "as" cast gives null when the bundle's main asset is not a GameObject.
			    GameObject new_asset = Instantiate(bundle.mainAsset) as GameObject;
				// Only on Android in landscape, materials using the two named unlit shaders are
				// replaced. The new ones are copies of BodyControl's normal_n or normal_n_2; each
				// keeps its old main texture and gets a white _MainColor.
				if (Application.platform == RuntimePlatform.Android&&Screen.width > Screen.height)
				{
				    Renderer[] renderers = new_asset.GetComponentsInChildren<Renderer>();
				    foreach (Renderer renderer in renderers)
				    {
				        if (renderer.material.shader.name == "Unlit/Tex color(remain n)" || 
				        renderer.material.shader.name == "Unlit/Tex color Body(remain n)(add color and contrast)")
				        {
				            Texture preTex = renderer.material.mainTexture;
				            renderer.material = new Material(BodyControl.Instance.normal_n);
				            renderer.material.mainTexture = preTex;
				            renderer.material.SetColor("_MainColor", Color.white);
				        }
				        else if (renderer.material.shader.name == "Unlit/Tex color(remain n) 2 Side")
				        {
				            Texture preTex = renderer.material.mainTexture;
				            renderer.material = new Material(BodyControl.Instance.normal_n_2);
				            renderer.material.mainTexture = preTex;
				            renderer.material.SetColor("_MainColor", Color.white);
				        }
				    }
				}
				
			    // GetComponentsInChildren includes the root itself. A child tagged "Color" must be
			    // named "<number>|<colour>", since both parts are parsed; a name with no '|' makes
			    // the indexing throw. The colours are kept in hierarchy order.
			    Transform[] childs = new_asset.transform.GetComponentsInChildren<Transform>();
			    List<Color> colors = new List<Color>();
			    foreach (Transform child in childs)
			    {
			        if (child.tag == "Color")
			        {
			            string name = child.name;
			            int index = int.Parse(name.Split('|')[0]);
			            colors.Add(ClothColorControl.StringToColor(name.Split('|')[1]));
			        }
			    }

			    // ClothColorControl is added only when at least one Color child exists.
			    if (colors.Count > 0)
			    {
			        ClothColorControl ccc = new_asset.AddComponent<ClothColorControl>();
			        ccc._colors = colors.ToArray();
			    }

			    // Each child tagged "Offset" adds its own OffsetFollow to the root, copying that
			    // child's local position and rotation.
			    foreach (Transform child in childs)
			    {
			        if (child.tag == "Offset")
			        {
			            OffsetFollow of = new_asset.AddComponent<OffsetFollow>();
			            of._offset = child.localPosition;
			            of._follow_rotation = child.localEulerAngles;
			        }
			    }
			    //hack 先隐藏所有物体
			    eClothType ctype = eClothType.Upper;
			    if (ai.atype == eAssetType.Cloth)
			    {
			        ctype = (eClothType)Utils.GetInt(jd["clothtype"]);
			    }

			    // Zero scale keeps the object unseen until NotifyUI sets it back to one.
			    new_asset.transform.localScale = Vector3.zero;

			    // Passing false frees the bundle's data but keeps the already instantiated object
			    // and its assets.
			    bundle.Unload(false);
        		Debug.Log("--------------------------Instantiate new asset Done:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms --------------------------------");
                begintick = System.DateTime.Now.Ticks;

                // Waited on, so for a cloth the total time logged below includes the NotifyUI wait
                // for auto-skinning.
                yield return StartCoroutine(NotifyInitDone(new_asset, param, true, img_texture));

        		Debug.Log("--------------------------Total Cost:" + (System.DateTime.Now.Ticks - begintick_save) / 10000.0f + "ms --------------------------------");
			}
        }
    }

	/// <summary>
	/// Assigned to each new Cloth's and hair's _on_init_done; it releases NotifyUI's wait.
	/// </summary>
	void OnClothInitDone()
	{
		_cloth_init_done = true;
	}
    /// <summary>
    /// Releases the busy flag first, so the next queued load can start while this one may still be
    /// waiting on auto-skinning. param is parsed again here. If "modeltype" is present and differs
    /// from the current body, a newly built object is destroyed and the load is reported as failed.
    /// </summary>
    public IEnumerator NotifyInitDone(GameObject new_gameobject, string param, bool isnew, Texture2D img)
    {
        long begintick = System.DateTime.Now.Ticks;
        _is_processing = false;
        JSONObject jd = new JSONObject(param);
        AssetInfo ai = new AssetInfo(jd);
        string name = jd["name"] == null ? string.Empty : jd["name"].str;

        if (jd["modeltype"] != null)
        {
            eModelType obj_type = (eModelType)Utils.GetInt(jd["modeltype"].n);
            if (_body_control._cur_body._model_type != obj_type)
            {
                Debug.Log("NotifyInitDone Not Match Body Type");
                if (isnew)
                {
                    Destroy(new_gameobject);
                }
                AddAssetFailed(ai);
                yield break;
            }
        }

        // A missing "type" is handled as a cloth.
        if (jd["type"] == null || Utils.GetInt(jd["type"].n) == (int)eAssetType.Cloth)
        {
            //判断衣服为长裙/裤类型还是otherclothes
            eAutoSkinMeshType astype = jd["autoskintype"] == null ? eAutoSkinMeshType.Body : (eAutoSkinMeshType)Utils.GetInt(jd["autoskintype"].n);

            bool retainunderware = jd["retainunderware"] == null ? false : Utils.GetInt(jd["retainunderware"].n) == 1;
            // clothtype, modeltype and istop are read without a null check, so cloth JSON must
            // contain all three.
            eClothType type = (eClothType)Utils.GetInt(jd["clothtype"].n);
            eModelType model_type = (eModelType)Utils.GetInt(jd["modeltype"].n);

            List<int> autoskin_mesh_list = new List<int>();
            // Indices of the meshes to auto-skin. For example, BodyPlusUpper gives [0, 2], and
            // BodyPlusHead adds 3 only for a Female model. An unmatched type leaves the list
            // empty, and a shoe always ends with an empty list.
            switch(astype)
            {
                case eAutoSkinMeshType.Body:
                    autoskin_mesh_list.Add(0);
                    break;
                case eAutoSkinMeshType.BodyPlusUnder:
                    autoskin_mesh_list.Add(0);
                    autoskin_mesh_list.Add(1);
                    break;
                case eAutoSkinMeshType.BodyPlusUpper:
                    autoskin_mesh_list.Add(0);
                    autoskin_mesh_list.Add(2);
                    break;
                case eAutoSkinMeshType.BodyPlusUnderPlusUpper:
                    autoskin_mesh_list.Add(0);
                    autoskin_mesh_list.Add(1);
                    autoskin_mesh_list.Add(2);
                    break;
                case eAutoSkinMeshType.BodyPlusHead:
                    autoskin_mesh_list.Add(0);
				    if (model_type == eModelType.Female)
				    {
				        autoskin_mesh_list.Add(3);
				    }
                    break;
            }
            if(type == eClothType.Shoe)
            {
                autoskin_mesh_list.Clear();
            }
            int layer = Utils.GetInt(jd["layer"]);
            // An accessory with a layer in 71–80, 91–100 or 201–300 keeps its own parent and
            // transform. Every other cloth is parented under _all_clothes with its local transform
            // reset. For example, an accessory at layer 95 stays put, and one at layer 150 is
            // reparented.
            if (type != eClothType.Accessories ||
                ((layer < 201 || layer > 300)
                        && (layer < 91 || layer > 100)
                        && (layer < 71 || layer > 80)))
            {
                new_gameobject.transform.parent = _all_clothes.transform;

                new_gameobject.transform.localPosition = Vector3.zero;
                new_gameobject.transform.localRotation = Quaternion.identity;
            }
            eClothIsTop istop = (eClothIsTop)Utils.GetInt(jd["istop"].n);
            Cloth new_cloth;
            // Only an unknown id gets a new Cloth. The init flag is cleared before
            // AddAutoSkinMesh, which triggers the callback that sets it back. A known id reuses
            // the stored Cloth.
            if (!ClothManager._clothes.ContainsKey(ai.id))
            {
                _cloth_init_done = false;
                new_cloth = new Cloth(ai.id, name, ai.url, 
                    type, model_type, layer, istop, new_gameobject, autoskin_mesh_list, astype, retainunderware, img);

                new_cloth._on_init_done = OnClothInitDone;
                

				if(jd["footangle"] != null)
				{
                	new_cloth._footangle = Utils.GetInt(jd["footangle"].n);	
				}
	    		Debug.Log("==========================Before AddAutoSkinMesh:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms ==================================");
                begintick = System.DateTime.Now.Ticks;
                
                new_cloth.AddAutoSkinMesh();
	    		Debug.Log("==========================AddAutoSkinMesh:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms ==================================");
                begintick = System.DateTime.Now.Ticks;
                
                ClothManager._clothes.Add(ai.id, new_cloth);
            }
            else
            {
                new_cloth = ClothManager._clothes[ai.id];
            }

            if (jd["color_name"] != null)
            {
                // The colour is applied by the JSON "id" field, not by ai.id.
                ClothManager.ChangeClothColor(Utils.GetInt(jd["id"].n), jd["color_name"].str);
            }
            // Waited on, so the cloth is dressed before NotifyInitDone finishes.
            yield return StartCoroutine(NotifyUI(new_cloth));           
        }
        else if(Utils.GetInt(jd["type"].n) == (int)eAssetType.Hair)
        {
            // Hair is reparented and auto-skinned only when "hair_autoskin" is 1.
            bool need_autoskin = false;
            if (jd["hair_autoskin"] != null && Utils.GetInt(jd["hair_autoskin"].n) == 1)
            {
                need_autoskin = true;
            }
            if (need_autoskin)
            {
                new_gameobject.transform.parent = _all_clothes.transform;
                new_gameobject.transform.localPosition = Vector3.zero;
                new_gameobject.transform.localRotation = Quaternion.identity;
            }

            Cloth new_hair;

            if (!ClothManager._hair_assets.ContainsKey(ai.id))
            {
                List<int> autoskin_mesh_list = new List<int>();
                autoskin_mesh_list.Add(0);
                if (need_autoskin)
                {
                    autoskin_mesh_list.Add(3);
                }
                // Hair is stored as a Cloth of type Upper with layer 10000 and Top. Its mesh list
                // is [0], or [0, 3] when auto-skinned, and it uses the current body's model type.
                new_hair = new Cloth(ai.id, name, ai.url,
                    eClothType.Upper, BodyControl.Instance._cur_body._model_type, 10000, eClothIsTop.Top,
                    new_gameobject, autoskin_mesh_list, eAutoSkinMeshType.BodyPlusHead, false, null);

                new_hair._on_init_done = OnClothInitDone;

                // Setting _type to Hair makes NotifyUI call SetHair instead of DressCloth.
                new_hair._type = eAssetType.Hair;
                if (need_autoskin)
                {
                    _cloth_init_done = false;
                    new_hair.AddAutoSkinMesh();
                }
                else
                {
                    // Without auto-skinning no callback will arrive, so the flag is set here so
                    // NotifyUI does not wait.
                    _cloth_init_done = true;
                }
    		Debug.Log("NotifyInitDone After AddAutoSkinMesh(Hair):" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms ~~~~~~~~~~~~~~~~~~~~~~~~");
                ClothManager._hair_assets.Add(ai.id, new_hair);
            }
            else
            {
                new_hair = ClothManager._hair_assets[ai.id];
            }

            // Started by name and not waited on, unlike the cloth branch.
            StartCoroutine("NotifyUI", new_hair);
        }
        else
        {
            if(jd["type"] == null)
            {
                print("Error! asset type missing");
            }

            // Face, nail, stage and other assets have their renderers enabled here, and they skip
            // NotifyUI.
            Renderer[] new_renderers = new_gameobject.GetComponentsInChildren<Renderer>();
            foreach(Renderer r in new_renderers)
            {
                 r.enabled = true;
            }


            Asset new_asset;
            if (!ClothManager.GetOtherAssets(ai.atype).ContainsKey(ai.id))
            {
		        new_asset = new Asset(ai.id, name, ai.url, ai.atype, new_gameobject);
                ClothManager.GetOtherAssets(ai.atype).Add(ai.id, new_asset);

                //资产为外挂型A物件，包括表，手机，围脖
                if(Utils.GetInt(jd["type"].n) == 5)
                {
                    new_gameobject.transform.parent = _all_clothes.transform;
                    new_gameobject.transform.localPosition = Vector3.zero;
                    new_gameobject.transform.localRotation = Quaternion.identity;
                }
                
            }
            else
            {
                new_asset = ClothManager.GetOtherAssets(ai.atype)[ai.id];
            }
            bool is_hide_hair = false;
            if (jd["hide_hair"] != null && Utils.GetInt(jd["hide_hair"].n) == 1)
            {
                is_hide_hair = true;
            }

            //根据不同资产类型做相应处理
            switch (ai.atype)
            {
                // A Model asset is registered and nothing more. Face and stage also report
                // completion through OnChangeAssetDone; nail does not.
                case eAssetType.Model:
                    break;
                case eAssetType.Face:
                    _body_control._cur_body.SetFace(new_gameobject, is_hide_hair);
					ISirenCallObjC.OnChangeAssetDone((int)eAssetType.Face);
                    break;        
                case eAssetType.Nail:
                    _body_control._cur_body.SetNail(new_gameobject);
                    break;       
                case eAssetType.Stage:
                    _body_control.SetStage(new_gameobject);
					ISirenCallObjC.OnChangeAssetDone((int)eAssetType.Stage);
                    break;
            }

            // The indicator is hidden here because this branch never goes through NotifyUI.
            WaitingControl.Instance.SetWaitingShow(false);
        }
    }
    
    IEnumerator NotifyUI(Cloth new_cloth)
    {
            long begintick = System.DateTime.Now.Ticks;
        // Polls the shared init flag every 0.1 s until AddAutoSkinMesh's callback, or the hair
        // branch, sets it.
        while(!_cloth_init_done)
        {
            //等待衣服加载完成
            yield return new WaitForSeconds(0.1f);
        }
    		Debug.Log("==========================WaitAutoSkinMesh:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms ==================================");
            begintick = System.DateTime.Now.Ticks;
        
        WaitingControl.Instance.SetWaitingShow(false);
    		Debug.Log("==========================SetWaitingShow:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms ==================================");
            begintick = System.DateTime.Now.Ticks;
        // The scale is restored only if it is still zero, so a reused cloth keeps whatever scale
        // it already has.
        if (new_cloth.GetGameObject().transform.localScale == Vector3.zero)
        {
            new_cloth.GetGameObject().transform.localScale = Vector3.one;
        }
    		Debug.Log("==========================Set Scale:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms ==================================");
            begintick = System.DateTime.Now.Ticks;

        // Hair goes to the body's SetHair; every other cloth is dressed through ClothManager.
        if (new_cloth._type == eAssetType.Hair)
        {
            _body_control._cur_body.SetHair(new_cloth);
        }
        else
        {
            ClothManager.DressCloth(new_cloth);
        }
    		Debug.Log("==========================CutMesh:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms ==================================");
            begintick = System.DateTime.Now.Ticks;
         // The final step: the id leaves _processing_ids, which makes the cloth eligible for
         // CleanHiddenAsset again.
         if (_processing_ids.Contains(new_cloth._id))
        {
            _processing_ids.Remove(new_cloth._id);
        }
    		Debug.Log("==========================Remove:" + (System.DateTime.Now.Ticks - begintick) / 10000.0f + "ms ==================================");
    }
}
