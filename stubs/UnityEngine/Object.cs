// Stand-in for the Unity engine, which can't be had here: the object model that src calls
// (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform), keeping Unity's own rules
// where the scripts rest on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Puts a copy named "name(Clone)" into the scene at the given place. The copy takes the
        /// original's tag; the prefabs in this project are blank and hold no components to copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Takes a GameObject and its children out of the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            EngineLoop.destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private readonly bool _inScene;

        /// <summary>
        /// Creates an object in the scene, holding a Transform.
        /// </summary>
        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            _inScene = inScene;
            transform = AddComponent<Transform>();
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            _components.Add(component);
            if (_inScene)
            {
                EngineLoop.scene.Add(component);
            }
            return component;
        }

        /// <summary>
        /// The object's first component of type T, or null when it has none.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in _components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The object in the scene with that name, or null when there is none.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (Component component in EngineLoop.scene)
            {
                if (component is Transform && component.gameObject.name == name)
                {
                    return component.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// The engine calls its Awake, OnEnable, Start, Update and OnGUI methods (EngineLoop.Step).
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;
    }

    /// <summary>
    /// Holds a world position and rotation; a child's position does not follow its parent's.
    /// </summary>
    public class Transform : Component
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = new Quaternion { eulerAngles = value }; }
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (null != _parent)
                {
                    _parent._children.Remove(this);
                }
                _parent = value;
                if (null != value)
                {
                    value._children.Add(this);
                }
            }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            return _children[index];
        }
    }
}
