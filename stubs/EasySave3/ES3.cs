// Stand-in for Easy Save 3's ES3 class: keys kept in JSON files under Application.persistentDataPath,
// each as { "key": { "__type": "...", "value": ... } }, written and read through the ES3Types.
using System.Collections.Generic;
using System.IO;
using ES3Internal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
    const string DefaultFile = "SaveFile.es3";
    static readonly object fileLock = new object();

    public static void Save<T>(string key, T value) => Save(key, value, DefaultFile);

    public static void Save<T>(string key, T value, string filePath)
    {
        string path = FullPath(filePath);
        lock (fileLock)
        {
            JObject file = ReadFile(path) ?? new JObject();
            file[key] = new JObject
            {
                ["__type"] = typeof(T).FullName + "," + typeof(T).Assembly.GetName().Name,
                ["value"] = ES3Writer.Write(value, ES3TypeMgr.GetOrCreateES3Type(typeof(T))),
            };
            File.WriteAllText(path, file.ToString(Formatting.Indented));
        }
    }

    public static T Load<T>(string key) => Load<T>(key, DefaultFile);

    public static T Load<T>(string key, string filePath)
    {
        string path = FullPath(filePath);
        JObject file = ReadFile(path);
        if (file == null) throw new FileNotFoundException("File \"" + path + "\" could not be found.");
        if (!file.TryGetValue(key, out JToken entry))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + path + "\".");
        return (T)ES3Reader.Read(entry["value"], ES3TypeMgr.GetOrCreateES3Type(typeof(T)));
    }

    public static T Load<T>(string key, T defaultValue)
    {
        JObject file = ReadFile(FullPath(DefaultFile));
        if (file == null || !file.ContainsKey(key)) return defaultValue;
        return Load<T>(key, DefaultFile);
    }

    public static bool KeyExists(string key, string filePath) => ReadFile(FullPath(filePath))?.ContainsKey(key) ?? false;

    public static bool FileExists() => File.Exists(FullPath(DefaultFile));

    static string FullPath(string filePath) => Path.Combine(Application.persistentDataPath, filePath);

    static JObject ReadFile(string path)
    {
        lock (fileLock)
        {
            if (!File.Exists(path)) return null;
            using var reader = new JsonTextReader(new StringReader(File.ReadAllText(path))) { DateParseHandling = DateParseHandling.None };
            return JObject.Load(reader);
        }
    }
}
