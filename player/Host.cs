using System;
using UnityEngine;

/// <summary>
/// The host app's side: starts the web service stand-in on the data folder, builds the scene, and
/// sends it commands one a line as UnitySendMessage would ("OBJECT METHOD [PARAM]"), plus
/// "wait SECONDS" to let simulated time pass and "tap X Y" to tap the screen.
/// $BASE in a line stands for the service's URL and $DATA for the data folder.
/// </summary>
public class Host : IDisposable
{
    public readonly DressingRoomWebService Service;
    public readonly string BaseUrl;
    public readonly string DataDir;

    public Host(string data_dir)
    {
        DataDir = System.IO.Path.GetFullPath(data_dir);
        Service = new DressingRoomWebService(DataDir, 0);
        BaseUrl = Service.Start();
        Scene.Build(BaseUrl);
        Wait(1);
    }

    public void Send(string line)
    {
        line = line.Trim().Replace("$BASE", BaseUrl).Replace("$DATA", DataDir);
        if (line == string.Empty || line.StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + line);
        string[] words = line.Split(new char[] { ' ' }, 3);
        if (words[0] == "wait")
        {
            Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
        }
        else if (words[0] == "tap")
        {
            EngineLoop.Tap(float.Parse(words[1]), float.Parse(words[2]));
        }
        else
        {
            GameObject target = GameObject.Find(words[0]);
            if (target == null)
            {
                Debug.LogError("no object " + words[0]);
                return;
            }
            target.SendMessage(words[1], words.Length > 2 ? words[2] : string.Empty);
            EngineLoop.Frame();
        }
    }

    /// <summary>
    /// Lets the loads in flight finish (garments are fitted on worker threads in real time), then
    /// lets simulated time pass.
    /// </summary>
    public void Wait(float seconds)
    {
        EngineLoop.RunUntil(() => !WaitingControl._is_busy && !LoadResource._is_processing
            && (LoadResource.Instance == null || LoadResource.Instance.GetProcessingClothId().Count == 0), 60);
        EngineLoop.RunFor(seconds);
    }

    public void Dispose()
    {
        Service.Stop();
    }
}
