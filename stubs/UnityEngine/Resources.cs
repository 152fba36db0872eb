// Stand-in for UnityEngine.Resources and TextAsset. Text assets are read from Resources/<path>.txt beside
// the program; the art is not here, so any other asset type answers a blank placeholder named after the
// path (a component type comes on its own placeholder GameObject, as a prefab would).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data = new byte[0];

        public TextAsset() { }
        internal TextAsset(byte[] data) { this.data = data; }

        public string text
        {
            get
            {
                int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, bom, data.Length - bom);
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            Object o;
            if (loaded.TryGetValue(key, out o) && o != null) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                o = File.Exists(file) ? new TextAsset(File.ReadAllBytes(file)) : null;
            else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                o = new GameObject(path, typeof(Transform), true).AddComponent(systemTypeInstance);
            else
                o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            if (o == null) return null;
            o.name = path;
            return loaded[key] = o;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in new List<KeyValuePair<string, Object>>(loaded))
                if (ReferenceEquals(kv.Value, assetToUnload)) loaded.Remove(kv.Key);
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        internal static void Drop() { loaded.Clear(); }
    }
}
