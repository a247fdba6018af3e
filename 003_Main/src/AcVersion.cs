using System.Collections.Generic;
using UnityEngine;

/// <summary>The application version, as sent to the server at sign-in.</summary>
public static class AcVersion
{
	/// <summary>
	/// The numbers of the application version ("1.2.3" gives 1, 2, 3); a part that is not a
	/// number counts as 0.
	/// </summary>
	public static List<int> getVersion()
	{
		List<int> version = new List<int>();
		string text = Application.version;
		if (string.IsNullOrEmpty(text))
		{
			return version;
		}
		foreach (string part in text.Split('.'))
		{
			int number;
			version.Add(int.TryParse(part, out number) ? number : 0);
		}
		return version;
	}
}
