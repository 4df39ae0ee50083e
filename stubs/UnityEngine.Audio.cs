// Stand-in for the Unity engine's microphone and audio (namespace UnityEngine). The microphone is a
// device, so it plays the 16-bit PCM WAV file that the setting MIC_WAV names as if it were spoken
// into it from Microphone.Start until Microphone.End. Without the setting there is no microphone.
using System;
using System.IO;
using System.Text;

namespace UnityEngine {

	public static class Microphone {

		static string wav { get { return Environment.GetEnvironmentVariable("MIC_WAV"); } }

		public static string[] devices {
			get { return wav == null ? new string[0] : new[] { wav }; }
		}

		public static AudioClip Start (string deviceName, bool loop, int lengthSec, int frequency) {
			return new AudioClip(File.ReadAllBytes(deviceName), lengthSec * frequency, frequency);
		}

		public static void End (string deviceName) {
			AudioClip.recording = null;
		}

		/// <summary>The samples recorded since Start, by the frame clock whatever the timeScale,
		/// wrapping at the clip's end.</summary>
		public static int GetPosition (string deviceName) {
			var clip = AudioClip.recording;
			return (int)((Time.unscaledTime - clip.start) * clip.frequency) % clip.samples;
		}
	}

	public class AudioClip {

		internal static AudioClip recording;
		internal readonly int samples, frequency;
		internal readonly float start;
		readonly float[] wav;
		readonly int wavRate;

		internal AudioClip (byte[] file, int samples, int frequency) {
			this.samples = samples;
			this.frequency = frequency;
			start = Time.unscaledTime;
			recording = this;
			int channels = 1;
			for(int pos = 12; pos + 8 <= file.Length; )
			{
				string id = Encoding.ASCII.GetString(file, pos, 4);
				int size = BitConverter.ToInt32(file, pos + 4);
				if(id == "fmt ")
				{
					channels = BitConverter.ToInt16(file, pos + 10);
					wavRate = BitConverter.ToInt32(file, pos + 12);
				}
				else if(id == "data")
				{
					wav = new float[Math.Min(size, file.Length - pos - 8) / 2 / channels];
					for(int i = 0; i < wav.Length; i++)
					{
						wav[i] = BitConverter.ToInt16(file, pos + 8 + i * 2 * channels) / 32768f;
					}
				}
				// Chunks are padded to an even size.
				pos += 8 + size + (size & 1);
			}
		}

		/// <summary>The file's first channel from offsetSamples on, taken by time where its rate
		/// differs, and silence after it ends.</summary>
		public bool GetData (float[] data, int offsetSamples) {
			for(int i = 0; i < data.Length; i++)
			{
				long at = (long)((offsetSamples + i) % samples) * wavRate / frequency;
				data[i] = at < wav.Length ? wav[at] : 0;
			}
			return true;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
	}
}
