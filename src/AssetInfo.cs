/*
 * Describes one downloadable asset parsed from a JSON object, and fetches its main or image bytes
 * as a Unity coroutine. GetAssetByte picks the url by load type. On iPhone it reads that url as a
 * local path. On Android outside demo mode it reads a cached copy under
 * persistentDataPath/filecache. Otherwise it downloads with WWW under a timeout. Bytes land in
 * file_source or imgfile_source, and a failure sets isOK to false, so callers check isOK once the
 * coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class AssetInfo
{
	public eAssetType atype;
	public int id;
	public string url;
	public byte[] file_source;
	public string imgurl;
	public byte[] imgfile_source;

	public bool isOK=true;
	public float WWWTimeOut=10f;

	private AssetInfo()
	{
		
	}

	/// <summary>
	/// A missing "type" defaults to Cloth, and "src" wins over "url". A missing "imgurl" becomes
	/// empty, which GetAssetByte treats as a failure for image loads.
	/// </summary>
	public AssetInfo(JSONObject jd)
	{			
		if (jd["type"] == null)
		{
			atype = eAssetType.Cloth;
		}
		else
		{
			atype = (eAssetType)Utils.GetInt(jd["type"].n);			
		}

		id = Utils.GetInt(jd["id"].n);

		if (jd["imgurl"] == null)
		{
			imgurl=string.Empty;
		}
		else
		{
			imgurl=jd["imgurl"].str;
		}


		if (jd["src"] != null)
		{
			url = jd["src"].str;
		}
		else
		{
			url = jd["url"].str;
		}
	

	}

	
		
	/// <summary>
	/// Write errors are swallowed, so a failed cache write leaves the download itself usable; the
	/// partly written file is removed.
	/// </summary>
	public static void WriteBytesToFile(string fullFilePath, byte[] bytes)
	{		
		FileStream fs=null;
		try
		{
			fs=File.Create (fullFilePath);
			fs.Write (bytes, 0, bytes.Length);
			fs.Close();
		}
		catch(Exception)
		{
			// A partly written file would later read as a cache hit.
			if(fs!=null)
			{
				fs.Close();
				File.Delete(fullFilePath);
			}
		}
		finally
		{
			if(fs!=null)
				fs.Close();
		}
	}


	/// <summary>
	/// Returns null on any open or read error instead of throwing, so callers test the result for
	/// null.
	/// </summary>
	public static byte[] GetBytesFromFile(string fullFilePath)
	{
		Debug.Log ("GetBytesFromFile:"+fullFilePath);
		FileStream fs=null;
		try
		{
			fs = File.OpenRead(fullFilePath); 
			byte[] bytes = new byte[fs.Length]; 
			fs.Read(bytes, 0, System.Convert.ToInt32(fs.Length)); 
			fs.Close();
			return bytes;	
		}
		catch(Exception)
		{
		return null;
		}
		finally
		{
			if(fs!=null)
				fs.Close();
		}
	}


	public IEnumerator GetAssetByte(eAssetLoadType type)
	{	
		string url = string.Empty;
		if (type == eAssetLoadType.url)
		{
			url = this.url;
		}
		else if (type == eAssetLoadType.imgurl)
		{
			url = this.imgurl;
		}
		else
		{
			Debug.Log ("read file failed: type is wrong");
			this.isOK=false;
			yield return false;
			yield break;
		}

		// The same empty check covers both load types.
		if (url == null || url==string.Empty)
		{
			Debug.Log ("read file failed: url is empty");
			this.isOK=false;
			yield return false;
			yield break;
		}

		// On iPhone there is no download or cache; the url is opened as a file path.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{

			byte[] content=GetBytesFromFile(url);
			if (type == eAssetLoadType.url)
			{
				file_source=content;
			}
			else
			{
				imgfile_source=content;
			}
			if(content==null)
			{
				Debug.Log ("read file failed!");
				this.isOK=false;
				yield break;
			}

		}
		else
		{
			// The cache key is the whole url, escaped into one file name, so two urls ending in the
			// same name keep their own cache files.
			string filename=Uri.EscapeDataString(url);
			// Only Android outside demo mode reads the cache, although every Android download is
			// written to it.
			if(Application.platform==RuntimePlatform.Android&&!BodyControl.g_is_demo&&File.Exists (Application.persistentDataPath+"/filecache/"+filename))
			{
				byte[] content=GetBytesFromFile(Application.persistentDataPath+"/filecache/"+filename);
				if (type == eAssetLoadType.url)
				{
					file_source=content;
				}
				else
				{
					imgfile_source=content;
				}
				if(content==null)
				{
					Debug.Log ("read file failed!");
					this.isOK=false;
					yield break;
				}
			}
			else
			{
				WWW www = new WWW(url);

				float tempTime = 0;
				// Polls once per frame, adding frame time, until the request finishes, reports an
				// error, or WWWTimeOut seconds (10 by default) have passed.
				while (!www.isDone && www.error == null && tempTime < WWWTimeOut)
				{
					tempTime += Time.deltaTime;
					yield return 0;
				}

				if (tempTime >= WWWTimeOut)     //timeout
				{
					Debug.Log ("www timeout!");
					www.Dispose ();
					this.isOK = false;

					yield break;
				}

				if (www.error != null && www.error != string.Empty)
				{
					Debug.Log (www.error);
					www.Dispose();
					this.isOK=false;
					yield break;

				}

				if (type == eAssetLoadType.url)
				{
					file_source=www.bytes;
				}
				else if (type == eAssetLoadType.imgurl)
				{
					imgfile_source=www.bytes ;
				}

				if(Application.platform==RuntimePlatform.Android)		//only store for Android platform
				{
					System.IO.DirectoryInfo dir=	new System.IO.DirectoryInfo(Application.persistentDataPath+"/filecache/");
					if(!dir.Exists)
					{
						dir.Create();
					}
					System.IO.DirectoryInfo dir_temp=	new System.IO.DirectoryInfo(Application.persistentDataPath+"/filecache/");
					// When the cache holds more than 100 files, the whole directory is deleted and
					// recreated, so the new file starts a fresh cache.
					if(dir_temp!=null)
					if(dir_temp.GetFiles().Length>100)		//clear cache directories
					{

						dir_temp.Delete(true);
						dir_temp.Create();
					}

					WriteBytesToFile(Application.persistentDataPath+"/filecache/"+filename, www.bytes);			//store file in local
				}
				// Disposed only after its bytes are assigned and cached.
				www.Dispose();
			}

			
		}

		
	}

}
