// Stand-in for MiniJSON (the small JSON reader/writer add-on): Json.Deserialize/Serialize handed on
// to System.Text.Json. Objects come back as Dictionary<string,object>, arrays as List<object>,
// whole numbers as long, other numbers as double, then string, bool and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Parses the text; null when it is null or not valid JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				{
					return FromElement(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>Writes dictionaries, lists, strings, numbers, bools and null as JSON text.</summary>
		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					Write(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static object FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						dict[p.Name] = FromElement(p.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(FromElement(item));
					}
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					string raw = e.GetRawText();
					if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l))
					{
						return l;
					}
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		private static void Write(Utf8JsonWriter w, object obj)
		{
			if (obj == null)
			{
				w.WriteNullValue();
			}
			else if (obj is string s)
			{
				w.WriteStringValue(s);
			}
			else if (obj is bool b)
			{
				w.WriteBooleanValue(b);
			}
			else if (obj is char c)
			{
				w.WriteStringValue(c.ToString());
			}
			else if (obj is IDictionary dict)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in dict)
				{
					w.WritePropertyName(entry.Key.ToString());
					Write(w, entry.Value);
				}
				w.WriteEndObject();
			}
			else if (obj is IEnumerable seq)
			{
				w.WriteStartArray();
				foreach (object item in seq)
				{
					Write(w, item);
				}
				w.WriteEndArray();
			}
			else if (obj is float f)
			{
				w.WriteNumberValue((double)f);
			}
			else if (obj is double d)
			{
				w.WriteNumberValue(d);
			}
			else if (obj is decimal m)
			{
				w.WriteNumberValue(m);
			}
			else if (obj is ulong ul)
			{
				w.WriteNumberValue(ul);
			}
			else if (obj is Enum || obj is sbyte || obj is byte || obj is short || obj is ushort || obj is int || obj is uint || obj is long)
			{
				w.WriteNumberValue(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
			}
			else
			{
				w.WriteStringValue(obj.ToString());
			}
		}
	}
}
