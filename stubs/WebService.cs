// Stand-in for the dressing room's web service: answers the APIDressingRoomPub paths that WebAccess
// calls from the JSON files in a data folder, keeps what SaveFacePart posts, takes the screenshot
// upload (multipart field "fileUpload", read by Microsoft.AspNetCore.WebUtilities) and serves the
// data folder's files, on 127.0.0.1 only.

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

public class DressingRoomWebService
{
    const string ApiPrefix = "/index.php/home/APIDressingRoomPub/";
    const string FilesPrefix = "/files/";

    static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    readonly string _data_dir;
    int _port;
    string _base_url;
    HttpListener _listener;
    Thread _thread;
    int _upload_count;

    /// <summary>
    /// Bodies posted to SaveFacePart, in the order they arrived.
    /// </summary>
    public List<string> SavedFaceParts { get; } = new List<string>();

    public DressingRoomWebService(string data_dir, int port)
    {
        _data_dir = Path.GetFullPath(data_dir);
        _port = port;
    }

    /// <summary>
    /// Starts listening and serving on a background thread; returns the base URL
    /// "http://127.0.0.1:PORT". Port 0 picks a free port.
    /// </summary>
    public string Start()
    {
        // HttpListener cannot bind port 0, so a free port is found first; another process may
        // take it in between, hence the few retries.
        for (int attempt = 0; ; attempt++)
        {
            int port = _port != 0 ? _port : FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try
            {
                listener.Start();
            }
            catch (HttpListenerException)
            {
                listener.Close();
                if (_port != 0 || attempt >= 4)
                {
                    throw;
                }
                continue;
            }
            _listener = listener;
            _port = port;
            break;
        }
        _base_url = "http://127.0.0.1:" + _port;
        _thread = new Thread(Serve);
        _thread.IsBackground = true;
        _thread.Name = "DressingRoomWebService";
        _thread.Start();
        return _base_url;
    }

    public void Stop()
    {
        if (_listener == null)
        {
            return;
        }
        _listener.Close();
        _thread.Join();
        _listener = null;
        _thread = null;
    }

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception)
            {
                // Close() makes GetContext throw; that ends the loop.
                return;
            }
            try
            {
                Handle(context);
            }
            catch (Exception e)
            {
                try
                {
                    Reply(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                }
                catch (Exception)
                {
                }
            }
        }
    }

    void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        string path = request.Url.AbsolutePath;
        byte[] body = ReadBody(request);

        if (path == ApiPrefix + "GetFacesAndHairs/devtype/0/modeltype/1")
        {
            JsonNode data = ReadJson("faces_and_hairs.json");
            if (data == null)
            {
                NotFound(response);
                return;
            }
            MakeUrlsAbsolute(data["Faces"] as JsonArray);
            MakeUrlsAbsolute(data["Hairs"] as JsonArray);
            ReplyJson(response, data);
        }
        else if (path == ApiPrefix + "GetFacePartSelect")
        {
            ReplyFile(response, "facepart_select.json", "application/json; charset=utf-8");
        }
        else if (path == ApiPrefix + "GetStatureTipInfo")
        {
            ReplyFile(response, "stature_tips.json", "application/json; charset=utf-8");
        }
        else if (path.StartsWith(ApiPrefix + "GetDressingInfoByID/id/"))
        {
            string id = path.Substring((ApiPrefix + "GetDressingInfoByID/id/").Length);
            JsonNode all = ReadJson("dressing_info.json");
            JsonObject entry = all?[id] as JsonObject;
            if (entry == null)
            {
                ReplyJson(response, new JsonObject { ["RetCode"] = 1 });
                return;
            }
            JsonObject answer = (JsonObject)entry.DeepClone();
            answer["RetCode"] = 0;
            ReplyJson(response, answer);
        }
        else if (path == ApiPrefix + "SaveFacePart")
        {
            lock (SavedFaceParts)
            {
                SavedFaceParts.Add(Encoding.UTF8.GetString(body));
            }
            ReplyJson(response, new JsonObject { ["RetCode"] = 0 });
        }
        else if (path == "/upload" && request.HttpMethod == "POST")
        {
            Upload(request, response, body);
        }
        else if (path.StartsWith(FilesPrefix) && request.HttpMethod == "GET")
        {
            string relative = Uri.UnescapeDataString(path.Substring(FilesPrefix.Length));
            ReplyFile(response, relative, "application/octet-stream");
        }
        else
        {
            NotFound(response);
        }
    }

    /// <summary>
    /// Saves the "fileUpload" part of a multipart/form-data body as uploads/ss_N.ext and answers
    /// {"url": ...} pointing at it.
    /// </summary>
    void Upload(HttpListenerRequest request, HttpListenerResponse response, byte[] body)
    {
        MediaTypeHeaderValue content_type;
        if (!MediaTypeHeaderValue.TryParse(request.ContentType, out content_type)
            || !content_type.MediaType.Equals("multipart/form-data", StringComparison.OrdinalIgnoreCase))
        {
            Reply(response, 400, "text/plain", Encoding.UTF8.GetBytes("not multipart/form-data"));
            return;
        }
        MultipartReader reader = new MultipartReader(HeaderUtilities.RemoveQuotes(content_type.Boundary).Value, new MemoryStream(body));
        MultipartSection section;
        while ((section = reader.ReadNextSectionAsync().GetAwaiter().GetResult()) != null)
        {
            ContentDispositionHeaderValue disposition = section.GetContentDispositionHeader();
            if (disposition != null && HeaderUtilities.RemoveQuotes(disposition.Name).Value == "fileUpload")
            {
                string extension = Path.GetExtension(HeaderUtilities.RemoveQuotes(disposition.FileName).Value ?? string.Empty);
                if (extension == string.Empty)
                {
                    extension = ".jpg";
                }
                MemoryStream data = new MemoryStream();
                section.Body.CopyTo(data);
                ReplyJson(response, new JsonObject { ["url"] = SaveUpload(data.ToArray(), extension) });
                return;
            }
        }
        Reply(response, 400, "text/plain", Encoding.UTF8.GetBytes("no fileUpload part"));
    }

    string SaveUpload(byte[] data, string extension)
    {
        string dir = Path.Combine(_data_dir, "uploads");
        Directory.CreateDirectory(dir);
        string name;
        do
        {
            _upload_count++;
            name = "ss_" + _upload_count + extension;
        }
        while (File.Exists(Path.Combine(dir, name)));
        File.WriteAllBytes(Path.Combine(dir, name), data);
        return _base_url + FilesPrefix + "uploads/" + name;
    }

    /// <summary>
    /// Turns each item's "src" and "img" that is not already an http(s) URL into a URL on this
    /// service, so the data files need no port.
    /// </summary>
    void MakeUrlsAbsolute(JsonArray items)
    {
        if (items == null)
        {
            return;
        }
        foreach (JsonNode item in items)
        {
            foreach (string key in new[] { "src", "img" })
            {
                string value = item?[key]?.GetValue<string>();
                if (!string.IsNullOrEmpty(value) && !value.StartsWith("http"))
                {
                    item[key] = _base_url + "/" + value.TrimStart('/');
                }
            }
        }
    }

    /// <summary>
    /// Full path of a file in the data folder, or null if it is missing or outside the folder.
    /// </summary>
    string DataPath(string relative)
    {
        string full = Path.GetFullPath(Path.Combine(_data_dir, relative));
        if (!full.StartsWith(_data_dir + Path.DirectorySeparatorChar) || !File.Exists(full))
        {
            return null;
        }
        return full;
    }

    JsonNode ReadJson(string name)
    {
        string full = DataPath(name);
        return full == null ? null : JsonNode.Parse(File.ReadAllText(full));
    }

    static byte[] ReadBody(HttpListenerRequest request)
    {
        if (!request.HasEntityBody)
        {
            return new byte[0];
        }
        using (MemoryStream buffer = new MemoryStream())
        {
            request.InputStream.CopyTo(buffer);
            return buffer.ToArray();
        }
    }

    void ReplyFile(HttpListenerResponse response, string relative, string content_type)
    {
        string full = DataPath(relative);
        if (full == null)
        {
            NotFound(response);
            return;
        }
        Reply(response, 200, content_type, File.ReadAllBytes(full));
    }

    static void ReplyJson(HttpListenerResponse response, JsonNode json)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(json.ToJsonString(JsonOptions));
        Reply(response, 200, "application/json; charset=utf-8", bytes);
    }

    static void NotFound(HttpListenerResponse response)
    {
        Reply(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
    }

    static void Reply(HttpListenerResponse response, int status, string content_type, byte[] bytes)
    {
        response.StatusCode = status;
        response.ContentType = content_type;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }
}
