using System;
using System.Collections.Generic;

/// <summary>The clip names of the system voices: each EAudioVoice member's name is its clip's.</summary>
public static class AcAudioVoice
{
	private static Dictionary<EAudioVoice, string> s_names = null;

	/// <summary>Builds the name table once.</summary>
	public static void Initialize()
	{
		if (s_names != null)
		{
			return;
		}
		s_names = new Dictionary<EAudioVoice, string>();
		foreach (EAudioVoice voice in Enum.GetValues(typeof(EAudioVoice)))
		{
			s_names[voice] = voice.ToString();
		}
	}

	public static string GetText(EAudioVoice aVoice)
	{
		Initialize();
		string name;
		return s_names.TryGetValue(aVoice, out name) ? name : aVoice.ToString();
	}
}
