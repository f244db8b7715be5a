using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in's scene and the scripts' statics are shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DressingRoom.Tests
{
	/// <summary>
	/// The start's scene and web service on player/data, with what the scripts log.
	/// </summary>
	public class HostFixture : IDisposable
	{
		public readonly Host Host;
		readonly List<string> _log = new List<string>();

		public HostFixture()
		{
			Application.logMessageReceived += OnLog;
			Host = new Host(DataDir());
		}

		public static string DataDir([CallerFilePath] string here = "")
		{
			return Path.Combine(Path.GetDirectoryName(here), "..", "player", "data");
		}

		void OnLog(string message, string stack, LogType type)
		{
			lock (_log) _log.Add(message);
		}

		// Sends the lines as the host does, then lets the loads they start finish.
		public void Send(params string[] lines)
		{
			foreach (string line in lines) Host.Send(line);
			Host.Wait(0.5f);
		}

		// The last line logged that starts with the prefix, without it; null when there is none.
		public string Last(string prefix)
		{
			lock (_log)
			{
				string line = _log.LastOrDefault(l => l.StartsWith(prefix));
				return line == null ? null : line.Substring(prefix.Length);
			}
		}

		public int Count(string prefix)
		{
			lock (_log) return _log.Count(l => l.StartsWith(prefix));
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
			Host.Dispose();
		}

		public static string Cloth(int id, string file, int clothtype, int layer, int istop, int modeltype = 1)
		{
			return "{\"id\":" + id + ",\"url\":\"$BASE/files/" + file + "\",\"clothtype\":" + clothtype + ",\"modeltype\":" + modeltype
				+ ",\"layer\":" + layer + ",\"istop\":" + istop + ",\"autoskintype\":0}";
		}
	}
}
