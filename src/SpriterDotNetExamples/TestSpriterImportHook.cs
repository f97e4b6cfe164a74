/*
 * When the Unity editor loads, registers a handler that logs each imported Spriter entity's name
 * and installs a content loader that logs every asset path.
 */
using System;
using System.Diagnostics;
using SpriterDotNet;
using SpriterDotNetUnity;
using UnityEditor;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace SpriterDotNetExamples
{
    [InitializeOnLoad]
    class TestSpriterImportHook
    {
        static TestSpriterImportHook()
        {
            SpriterImporter.EntityImported += SpriterImporter_EntityImported;
            // Replaces the importer's loader, so it loads assets through the logging subclass
            // below.
            SpriterImporter.ContentLoader = new CustomContentLoader();
        }

        static void SpriterImporter_EntityImported(SpriterEntity entity, GameObject go)
        {
            Debug.Log("Imported Entity: " + entity.Name);
        }
    }

    // Prints a message when a Unity Object is loaded.
    class CustomContentLoader : DefaultContentLoader
    {
        /// <summary>
        /// Logs the path, then returns the base loader's result for it unchanged.
        /// </summary>
        public override T Load<T>(string path)
        {
            Debug.Log("CustomContentLoader.Load " + path);
            return base.Load<T>(path);
        }
    }
}
