// Stand-in for the Windows Phone platform: the app's isolated-storage settings, one store shared by both
// pages. The phone loads it from its storage folder when the app starts and saves it when the app ends.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly string file;

        internal IsolatedStorageSettings(string folder)
        {
            file = Path.Combine(folder, "__ApplicationSettings");
            if (File.Exists(file))
            {
                foreach (KeyValuePair<string, JsonNode> entry in JsonNode.Parse(File.ReadAllText(file)).AsObject())
                {
                    values[entry.Key] = entry.Value["value"].Deserialize(Type.GetType((string)entry.Value["type"]));
                }
            }
        }

        public static IsolatedStorageSettings ApplicationSettings { get; internal set; }

        public bool TryGetValue<T>(string key, out T value)
        {
            object stored;
            if (values.TryGetValue(key, out stored) && stored is T)
            {
                value = (T)stored;
                return true;
            }
            value = default(T);
            return false;
        }

        /// <summary>
        /// Throws when the key is there already.
        /// </summary>
        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public bool Remove(string key)
        {
            return values.Remove(key);
        }

        /// <summary>
        /// Each value is kept with its type's name, so that it comes back as the same type.
        /// </summary>
        public void Save()
        {
            JsonObject saved = new JsonObject();
            foreach (KeyValuePair<string, object> entry in values)
            {
                saved[entry.Key] = new JsonObject
                {
                    ["type"] = entry.Value.GetType().AssemblyQualifiedName,
                    ["value"] = JsonSerializer.SerializeToNode(entry.Value, entry.Value.GetType())
                };
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, saved.ToJsonString());
        }
    }
}
