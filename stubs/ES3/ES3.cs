// Stand-in for Easy Save 3 (ES3): each save file is a JSON object of keys to values, written and
// read through Newtonsoft.Json; a relative path lies under Application.persistentDataPath.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
    static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    });

    static string FullPath(string filePath) => Path.Combine(Application.persistentDataPath, filePath);

    static JObject ReadFile(string filePath)
        => File.Exists(FullPath(filePath)) ? JObject.Parse(File.ReadAllText(FullPath(filePath))) : new JObject();

    public static void Save<T>(string key, T value, string filePath)
    {
        var file = ReadFile(filePath);
        file[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
        Directory.CreateDirectory(Path.GetDirectoryName(FullPath(filePath)));
        File.WriteAllText(FullPath(filePath), file.ToString());
    }

    /// <summary>The saved value, or defaultValue when the file or the key is missing.</summary>
    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        var token = ReadFile(filePath)[key];
        return token == null ? defaultValue : token.ToObject<T>(serializer);
    }

    public static bool FileExists(string filePath) => File.Exists(FullPath(filePath));
}

public class ES3Settings
{
    public static ES3Settings defaultSettings = new ES3Settings();

    /// <summary>The file used when a call names none.</summary>
    public string path = "SaveFile.es3";
}
