// Replacement for the Spriter importer plug-in (SpriterDotNet's Unity part), which no registry
// serves: the importer and its default content loader, with the members that src calls.
using System;
using System.IO;
using System.Xml.Linq;
using SpriterDotNet;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SpriterDotNetUnity
{
    public static class SpriterImporter
    {
        /// <summary>
        /// Raised for each entity of an imported file, with the GameObject made for it.
        /// </summary>
        public static event Action<SpriterEntity, GameObject> EntityImported;

        /// <summary>
        /// Loads each image file that an import names.
        /// </summary>
        public static IContentLoader ContentLoader = new DefaultContentLoader();

        /// <summary>
        /// Imports a Spriter .scml file: loads each file of its folders through ContentLoader,
        /// its path taken relative to the .scml file's folder, then makes a GameObject named
        /// after each entity and raises EntityImported.
        /// </summary>
        public static void Import(string scmlPath)
        {
            XDocument scml = XDocument.Load(scmlPath);
            string folder = Path.GetDirectoryName(scmlPath);
            foreach (XElement file in scml.Root.Elements("folder").Elements("file"))
            {
                ContentLoader.Load<Sprite>(Path.Combine(folder, (string)file.Attribute("name")));
            }
            foreach (XElement element in scml.Root.Elements("entity"))
            {
                SpriterEntity entity = new SpriterEntity { Name = (string)element.Attribute("name") };
                GameObject go = new GameObject(entity.Name);
                if (null != EntityImported)
                {
                    EntityImported(entity, go);
                }
            }
        }
    }

    /// <summary>
    /// Loads an asset through the editor's asset database.
    /// </summary>
    public class DefaultContentLoader : IContentLoader
    {
        public virtual T Load<T>(string path) where T : Object
        {
            return AssetDatabase.LoadAssetAtPath<T>(path);
        }
    }
}
