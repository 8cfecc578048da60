// Stand-in for the MMT movie-texture plug-in: plays an Ogg/Theora file from the cache folder by the clock
// (frame rate from the Theora header, duration from the last granule position); nothing is drawn.
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace MMT
{
	public class MobileMovieTexture : MonoBehaviour
	{
		// A file name inside Application.temporaryCachePath.
		public string Path;

		bool playing;
		double position, length;

		public bool pause { get; set; }
		public bool isPlaying { get { return playing; } }
		public double duration { get { return length; } }

		public double playPosition
		{
			get { return position; }
			set { position = Math.Max(0, Math.Min(value, length)); }
		}

		public void Play()
		{
			if (playing) return;
			string file = System.IO.Path.Combine(Application.temporaryCachePath, Path ?? "");
			double fps;
			try
			{
				length = ReadTheora(File.ReadAllBytes(file), out fps);
			}
			catch (Exception e)
			{
				Debug.LogError("MobileMovieTexture: can't play " + Path + ": " + e.Message);
				return;
			}
			position = 0;
			playing = true;
			Player.Log("movie: " + Path + " (" + length.ToString("F2") + " s)");
		}

		public void Stop()
		{
			playing = false;
			position = 0;
		}

		void Update()
		{
			if (!playing || pause) return;
			position += Time.deltaTime;
			if (position >= length)
			{
				position = length;
				playing = false;
			}
		}

		// Returns the duration in seconds of the Theora stream of an Ogg file; fps gets its frame rate.
		internal static double ReadTheora(byte[] ogg, out double fps)
		{
			int serial = 0, shift = 0;
			bool found = false, newGranule = false;
			long granule = -1;
			fps = 0;
			for (int at = 0; at + 27 <= ogg.Length;)
			{
				if (Encoding.ASCII.GetString(ogg, at, 4) != "OggS") throw new InvalidDataException("no Ogg page at byte " + at);
				long gp = BitConverter.ToInt64(ogg, at + 6);
				int pageSerial = BitConverter.ToInt32(ogg, at + 14), segments = ogg[at + 26], data = at + 27 + segments, size = 0;
				for (int i = 0; i < segments; i++) size += ogg[at + 27 + i];
				if (data + size > ogg.Length) throw new InvalidDataException("truncated Ogg page at byte " + at);
				if (!found && (ogg[at + 5] & 2) != 0 && size >= 42 && ogg[data] == 0x80 && Encoding.ASCII.GetString(ogg, data + 1, 6) == "theora")
				{
					found = true;
					serial = pageSerial;
					newGranule = ogg[data + 7] > 3 || ogg[data + 7] == 3 && (ogg[data + 8] > 2 || ogg[data + 8] == 2 && ogg[data + 9] >= 1);
					fps = (double)BigEndian(ogg, data + 22) / BigEndian(ogg, data + 26);
					shift = (ogg[data + 40] & 3) << 3 | ogg[data + 41] >> 5;
				}
				else if (found && pageSerial == serial && gp != -1) granule = gp;
				at = data + size;
			}
			if (!found || fps <= 0) throw new InvalidDataException("no Theora stream");
			if (granule < 0) return 0;
			// From 3.2.1 on the granule counts frames; before, it numbers them from 0.
			long frames = (granule >> shift) + (granule & ((1L << shift) - 1)) + (newGranule ? 0 : 1);
			return frames / fps;
		}

		static uint BigEndian(byte[] b, int at)
		{
			return (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]);
		}
	}
}
