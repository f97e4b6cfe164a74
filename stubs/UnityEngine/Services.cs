// Stand-in for the Unity engine, which can't be had here: Resources, Input and Debug as src
// calls them.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Loads the file at that path, without its extension, from the Resources folder in the
        /// output folder: a .prefab file gives a GameObject outside the scene, named after the
        /// file; any other file gives a TextAsset holding its text; no file gives null.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            if (0 == files.Length)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(files[0]);
            if (".prefab" == Path.GetExtension(files[0]))
            {
                return new GameObject(name, false);
            }
            return new TextAsset(File.ReadAllText(files[0])) { name = name };
        }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// Holds an axis at a value until it is set again; the host feeds the input this way.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static float GetAxis(string axisName)
        {
            return GetAxisRaw(axisName);
        }

        public static float GetAxisRaw(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            System.Console.WriteLine("Error: " + message);
        }
    }
}
