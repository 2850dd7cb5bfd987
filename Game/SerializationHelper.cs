using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keeps an object in PlayerPrefs as JSON text under a key; public fields, lists, arrays and
/// key/value pairs come back as they were saved.
/// </summary>
public class SerializationHelper
{
	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	/// <summary>
	/// Returns null when nothing is stored under the key.
	/// </summary>
	public static T LoadPref<T>(string key) where T : class
	{
		if (!PlayerPrefs.HasKey(key)) return null;
		return JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key), options);
	}

	public static void SavePref<T>(string key, T obj)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(obj, options));
	}
}
