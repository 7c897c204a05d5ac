// The step "listen": what the audio device would be given now (the host stands in for it; nothing is heard). One line
// a sound on an active object that holds a clip: its clip, playing or stopped, volume, pitch when not 1, loop, the
// low-pass cutoff when it has a filter; then the listener's volume.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FolkTale.Player
{
	static class Listen
	{
		public static void Run(TextWriter output)
		{
			List<string> lines = new List<string>();
			foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
			{
				// Sources without a clip, or on an inactive object, are left out.
				if (source.clip == null || !source.gameObject.activeInHierarchy)
					continue;
				string line = "  " + source.clip.name + ": " + (source.isPlaying ? "playing" : "stopped") + ", volume " + Number(source.volume);
				if (source.pitch != 1f)
					line += ", pitch " + Number(source.pitch);
				if (source.loop)
					line += ", loop";
				AudioLowPassFilter filter = source.GetComponent<AudioLowPassFilter>();
				if (filter != null)
					line += ", low-pass " + Number(filter.cutoffFrequency) + " Hz";
				lines.Add(line);
			}
			// Ordinal sorting makes the lines independent of the order FindObjectsOfType returns
			// and of the current culture.
			lines.Sort(StringComparer.Ordinal);
			foreach (string line in lines)
				output.WriteLine(line);
			output.WriteLine("listener volume " + Number(AudioListener.volume));
		}

		static string Number(float value)
		{
			// This gives at most three decimals, an invariant dot and no trailing zeros: 0.5 gives
			// "0.5", 1 gives "1", 0.12345 gives "0.123".
			return value.ToString("0.###", CultureInfo.InvariantCulture);
		}
	}
}
