/*
 * Wraps calls to a dressing-room web API in Unity coroutines and stores what they return. Each
 * public request coroutine builds a path and runs RunWebAPI with a new WebReturn holder. When
 * content comes back, it maps the JSON into WebAsset.AssetData fields or a Cloth. RunWebAPI signs
 * each request through GetAuthorization, waits up to WWWTimeOut seconds, and fills the holder only
 * when the reply's RetCode is zero. Callers must start these with StartCoroutine on an active
 * instance, since RunWebAPI itself starts nested coroutines.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic; 
using System.Security.Cryptography;

using UnityEngine;

public class WebAccess : MonoBehaviour {

	/// <summary>
	/// Set in the constructor, so it refers to the most recently constructed component.
	/// </summary>
	public static WebAccess Instance; 
	private JSONObject _outJs; 
	/// <summary>
	/// Seconds of accumulated frame time that RunWebAPI waits before giving up.
	/// </summary>
	private float WWWTimeOut = 5f; 

	private string ALRORIO = "ALRORIO"; 
	private string ClientID = "YOUR_CLIENT_ID";
	private string SharedSecret = "YOUR_SHARED_SECRET";
	private string POST = "POST";
	private string GET = "GET";
	private string UserToken = "YOUR_USER_TOKEN";
	private int uid = 74;
	public string BaseUrl = "https://www.dressingroom.example";

	public WebAccess(){
		Instance = this;
	}

	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Returns the SHA-1 digest of the UTF-8 bytes as 40 lowercase hex characters, two per byte.
	/// </summary>
	public string SHA1_Encrypt(string Source_String) {
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArrayResult;
		byte[] ByteArraySourceString = encoding.GetBytes(Source_String);
		SHA1Managed SHA1 = new SHA1Managed();
		string strResult = String.Empty;
		byteArrayResult = SHA1.ComputeHash(ByteArraySourceString);
		foreach(byte b in byteArrayResult)
		{
			strResult += string.Format("{0:x2}", b);
		}
		return strResult;
	}

	/// <summary>
	/// The signed content joins method, path, body, client ID and shared secret with no separators.
	/// The header carries the hex digest, then client ID, user token and uid, separated by colons.
	/// Any nonempty body makes the method POST, and RunWebAPI turns an empty body into "empty", so
	/// requests it sends are always signed as POST.
	/// </summary>
	private string GetAuthorization(string queryString, string jsonBody) {
		// method
		string method = GET; 
		if( jsonBody != null && jsonBody != string.Empty ) {
			method = POST; 
		}

		// content
		string content = method + queryString + jsonBody + ClientID + SharedSecret;
		print("content:  " + method + queryString + jsonBody);

		// sha1 
		string shaString = SHA1_Encrypt(content); 

		// app 
		string authString = ALRORIO + " " + shaString + ":" + ClientID + ":" + UserToken + ":" + uid;
		print ("GetAuthorization:   " + queryString);

		return authString; 
	}

	/// <summary>
	/// Returns false when RetCode is absent or when its numeric value, truncated to int, is not
	/// zero; for example 0.5 truncates to 0 and passes.
	/// </summary>
	private bool CheckReturn(JSONObject js) {
		if (js ["RetCode"] == null || (int)js ["RetCode"].n != 0) {					
			return false;
		}

		return true;
	}

	public IEnumerator GetDressingRoomFaceAndHair() {
		string queryString = "/index.php/home/APIDressingRoomPub/GetFacesAndHairs/devtype/0/modeltype/1";
		WebReturn rt = new WebReturn (); 

		yield return StartCoroutine ( RunWebAPI (queryString, rt, string.Empty) ); 

		// A null content means the request timed out or failed CheckReturn, so the stored data
		// keeps its previous value.
		if (rt.rt_content == null) {
			yield break;
		}
		WebAsset.AssetData.TheFacesAndHairs = JsonMapper.ToObject<WebAsset.FacesAndHairs> ( rt.rt_content );
	}

	public IEnumerator SaveFacePart(string param) {
		string queryString = "/index.php/home/APIDressingRoomPub/SaveFacePart"; 
		WebReturn rt = new WebReturn (); 

		// The reply content is not read here; only the request's side effect on the server
		// matters.
		yield return StartCoroutine (RunWebAPI (queryString, rt, param)); 

	}

	public IEnumerator GetFacePartSelect() {
		string queryString = "/index.php/home/APIDressingRoomPub/GetFacePartSelect";
		WebReturn rt = new WebReturn ();

		yield return StartCoroutine ( RunWebAPI (queryString, rt, string.Empty) ); 

		if (rt.rt_content == null) {
			yield break;
		}
		WebAsset.AssetData.TheFacepartAll = JsonMapper.ToObject<WebAsset.FacepartAll> ( rt.rt_content );
	}

	public IEnumerator GetStatureTipInfo() {
		string queryString = "/index.php/home/APIDressingRoomPub/GetStatureTipInfo";
		WebReturn rt = new WebReturn ();

		yield return StartCoroutine ( RunWebAPI (queryString, rt, string.Empty) ); 

		if (rt.rt_content == null) {
			yield break;
		}
		WebAsset.AssetData.TheStatureTipObjAll =  JsonMapper.ToObject<WebAsset.StatureTipObjAll> ( rt.rt_content );

	}

	/// <summary>
	/// rt serves as the output: rt_content is assigned only after the reply passes CheckReturn. A
	/// body is always sent, even for read requests, and it is the literal "empty" when none is
	/// given.
	/// </summary>
	public IEnumerator RunWebAPI(string queryString, WebReturn rt, string jsonbody) {
		if (jsonbody == null || jsonbody == string.Empty) {
			jsonbody = "empty";
		}

		WWWForm form = new WWWForm ();
		// The three headers are written into the form's header dictionary, which is then handed to
		// WWW with the body.
		var headers = form.headers;
		headers ["Content-Type"] = "application/json";
		headers.Add ("Authorization", GetAuthorization ( queryString, jsonbody ) );
		headers.Add ("API-Version", "1.0");
		// The body goes out as the same UTF-8 bytes that the signature hashed.
		WWW www = new WWW (BaseUrl + queryString, Encoding.UTF8.GetBytes ( jsonbody ), headers);

		// handle timeout 
		float tempTime = 0f; 
		// Waiting stops after WWWTimeOut seconds of frame time, e.g. about 300 frames at 60 fps
		// for 5 seconds; a request still unfinished then is given up without content.
		while (!www.isDone && www.error == null && tempTime < WWWTimeOut) {
			tempTime += Time.deltaTime;
			yield return 0;
		}


		// check false 
		if( !www.isDone ) {
			print ("RunWebAPI www error!!!"); 
			www.Dispose ();
			yield break;
		}

		print (www.text);

		JSONObject js  = new JSONObject(www.text);
		// A missing or nonzero RetCode ends the request without content.
		if (!CheckReturn (js)) {
			www.Dispose ();
			yield break;
		}
		// The content is decoded from the raw response bytes as UTF-8.
		rt.rt_content = Encoding.UTF8.GetString (www.bytes);
		www.Dispose ();
	}

	/// <summary>
	/// Polls every 0.1 seconds until the download finishes, with no time limit, then passes the
	/// texture to the callback.
	/// </summary>
	public IEnumerator GetTexture(string url, System.Action<Texture2D> act) {
		WWW www = new WWW(url); 
		while (!www.isDone) {			
			yield return new WaitForSeconds(0.1f);			
		}
		act( www.texture ); 
	}

	public IEnumerator GetClothInfo(int id, Cloth cloth) {
		string queryString = "/index.php/home/APIDressingRoomPub/GetDressingInfoByID/id/" + id; 
		WebReturn rt = new WebReturn (); 

		yield return StartCoroutine ( RunWebAPI (queryString, rt, string.Empty) ); 

		if (rt.rt_content == null) {
			yield break;
		}
		// Brand, name and price are each read by key and cast to string before being assigned to
		// the Cloth.
		JsonData js = JsonMapper.ToObject (rt.rt_content);
		cloth._brand = (string)js ["pinpai"];
		cloth._name = (string)js ["title"];
		cloth._price = (string)js ["price"];
	}
}
