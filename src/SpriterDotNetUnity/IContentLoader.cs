/*
 * Abstracts loading a Unity Object of type T from a path.
 */
using UnityEngine;

namespace SpriterDotNetUnity
{
    public interface IContentLoader
    {
        T Load<T>(string path) where T : Object;
    }
}
