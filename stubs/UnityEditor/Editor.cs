// Stand-in for the Unity editor, which can't be had here: the attribute and the asset database
// that src calls.
using System;
using System.IO;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    /// <summary>
    /// The editor runs the static constructor of each class that carries it when it loads the
    /// scripts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializeOnLoadAttribute : Attribute
    {
    }

    public static class AssetDatabase
    {
        /// <summary>
        /// An asset named after the file when the file exists, else null.
        /// </summary>
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object
        {
            if (!File.Exists(assetPath))
            {
                return null;
            }
            T asset = Activator.CreateInstance<T>();
            asset.name = Path.GetFileNameWithoutExtension(assetPath);
            return asset;
        }
    }
}
