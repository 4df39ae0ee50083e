using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh run of the game through the console start: the run's GV is new, the saved
/// preferences are empty, there is no microphone, and mainScene has run its first frame.
/// </summary>
public abstract class GameTest {

	protected GameTest () {
		typeof(Singleton<GV>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Time.timeScale = 1;
		Engine.quit = false;
		AndroidPopUp.open.Clear();
		Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs"));
		Environment.SetEnvironmentVariable("MIC_WAV", null);
		Program.Launch();
		Engine.Frame();
	}

	protected static GV gv { get { return Singleton<GV>.Instance; } }

	protected static Vector3 At (string name) {
		return GameObject.Find(name).transform.localPosition;
	}

	/// <summary>Gives the microphone a WAV of steady levels, a second each, at 8000 samples a second.</summary>
	protected static void Speak (params float[] levels) {
		var file = new MemoryStream();
		var w = new BinaryWriter(file);
		int bytes = levels.Length * 16000;
		w.Write("RIFF"u8);
		w.Write(36 + bytes);
		w.Write("WAVEfmt "u8);
		w.Write(16);
		w.Write((short)1);
		w.Write((short)1);
		w.Write(8000);
		w.Write(16000);
		w.Write((short)2);
		w.Write((short)16);
		w.Write("data"u8);
		w.Write(bytes);
		foreach(var level in levels.SelectMany(l => Enumerable.Repeat((short)(l * 32767), 8000)))
		{
			w.Write(level);
		}
		string path = Path.GetTempFileName();
		File.WriteAllBytes(path, file.ToArray());
		Environment.SetEnvironmentVariable("MIC_WAV", path);
	}
}
