// Stand-in for Easy Save 2 (the save-system add-on): values are written as JSON (System.Text.Json)
// either into PlayerPrefs (UnityEngine.PlayerPrefs, one key per identifier) or into files under
// Application.persistentDataPath. An identifier "file?tag=name" names a value inside a file; a plain
// identifier is a file of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public class ES2Settings
{
	public enum SaveLocation
	{
		File,
		PlayerPrefs,
	}

	public enum ES2FileMode
	{
		Create,
		Write,
	}

	public SaveLocation saveLocation = SaveLocation.File;
	public ES2FileMode fileMode = ES2FileMode.Write;
}

public class ES2
{
	/// <summary>Named by the game's battle list panels (an alias only).</summary>
	public class SliderEx
	{
	}

	/// <summary>
	/// Values are stored as JSON text through System.Text.Json, public fields included, unlike Easy
	/// Save 2, which writes its own binary format; only what System.Text.Json can write and read
	/// back loads again.
	/// </summary>
	private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

	public static void Save<T>(T data, string identifier)
	{
		Save<T>(data, identifier, new ES2Settings());
	}

	public static void Save<T>(T data, string identifier, ES2Settings settings)
	{
		Write(identifier, settings, JsonSerializer.SerializeToNode(data, s_options));
	}

	public static T Load<T>(string identifier)
	{
		return Load<T>(identifier, new ES2Settings());
	}

	/// <summary>The value saved under the identifier; throws when there is none or it is not a T.</summary>
	public static T Load<T>(string identifier, ES2Settings settings)
	{
		JsonNode node = Read(identifier, settings);
		return node == null ? default(T) : node.Deserialize<T>(s_options);
	}

	public static List<T> LoadList<T>(string identifier)
	{
		return Load<List<T>>(identifier);
	}

	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier)
	{
		return Load<Dictionary<TKey, TValue>>(identifier);
	}

	public static bool Exists(string identifier)
	{
		return Exists(identifier, new ES2Settings());
	}

	public static bool Exists(string identifier, ES2Settings settings)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		if (settings.saveLocation == ES2Settings.SaveLocation.PlayerPrefs)
		{
			return PlayerPrefs.HasKey(identifier);
		}
		if (!File.Exists(PathOf(file)))
		{
			return false;
		}
		return tag == null || ReadFile(file).ContainsKey(tag);
	}

	public static void Delete(string identifier)
	{
		Delete(identifier, new ES2Settings());
	}

	public static void Delete(string identifier, ES2Settings settings)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		if (settings.saveLocation == ES2Settings.SaveLocation.PlayerPrefs)
		{
			PlayerPrefs.DeleteKey(identifier);
			PlayerPrefs.Save();
			return;
		}
		string path = PathOf(file);
		if (!File.Exists(path))
		{
			return;
		}
		if (tag == null)
		{
			File.Delete(path);
			return;
		}
		JsonObject all = ReadFile(file);
		all.Remove(tag);
		File.WriteAllText(path, all.ToJsonString());
	}

	private static void Write(string identifier, ES2Settings settings, JsonNode value)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		string text = value == null ? "null" : value.ToJsonString();
		if (settings.saveLocation == ES2Settings.SaveLocation.PlayerPrefs)
		{
			PlayerPrefs.SetString(identifier, text);
			PlayerPrefs.Save();
			return;
		}
		JsonObject all = File.Exists(PathOf(file)) ? ReadFile(file) : new JsonObject();
		all[tag ?? ""] = value == null ? null : JsonNode.Parse(text);
		string path = PathOf(file);
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir))
		{
			Directory.CreateDirectory(dir);
		}
		File.WriteAllText(path, all.ToJsonString());
	}

	private static JsonNode Read(string identifier, ES2Settings settings)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		if (settings.saveLocation == ES2Settings.SaveLocation.PlayerPrefs)
		{
			if (!PlayerPrefs.HasKey(identifier))
			{
				throw new KeyNotFoundException("ES2: nothing saved under " + identifier);
			}
			return JsonNode.Parse(PlayerPrefs.GetString(identifier));
		}
		if (!File.Exists(PathOf(file)))
		{
			throw new FileNotFoundException("ES2: nothing saved under " + identifier, PathOf(file));
		}
		JsonNode node;
		if (!ReadFile(file).TryGetPropertyValue(tag ?? "", out node))
		{
			throw new KeyNotFoundException("ES2: nothing saved under " + identifier);
		}
		return node;
	}

	private static JsonObject ReadFile(string file)
	{
		return (JsonObject)JsonNode.Parse(File.ReadAllText(PathOf(file)));
	}

	private static void Split(string identifier, out string file, out string tag)
	{
		int q = identifier.IndexOf('?');
		if (q < 0)
		{
			file = identifier;
			tag = null;
			return;
		}
		file = identifier.Substring(0, q);
		tag = null;
		foreach (string part in identifier.Substring(q + 1).Split('&'))
		{
			if (part.StartsWith("tag=", StringComparison.Ordinal))
			{
				tag = part.Substring(4);
			}
		}
	}

	private static string PathOf(string file)
	{
		return Path.IsPathRooted(file) ? file : Path.Combine(Application.persistentDataPath, file);
	}
}
