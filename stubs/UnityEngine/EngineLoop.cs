// Stand-in for the Unity engine, which can't be had here: the host's side of the engine, the
// scene and one frame step, for the example and the tests to play the engine.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every component of the objects in the scene, in the order they were added.
        /// </summary>
        internal static readonly List<Component> scene = new List<Component>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        /// <summary>
        /// Runs one frame: Awake, then OnEnable, of each component not yet awake, in the order
        /// they were added; Start of each enabled behaviour not yet started; Update of each enabled
        /// behaviour; each Rigidbody2D moves its transform by its velocity times deltaTime; OnGUI;
        /// then destroyed objects leave the scene.
        /// </summary>
        public static void Step(float deltaTime)
        {
            for (int i = 0; i < scene.Count; i++)
            {
                if (scene[i] is MonoBehaviour behaviour && !behaviour.awake)
                {
                    behaviour.awake = true;
                    Call(behaviour, "Awake");
                    if (behaviour.enabled)
                    {
                        Call(behaviour, "OnEnable");
                    }
                }
            }
            for (int i = 0; i < scene.Count; i++)
            {
                if (scene[i] is MonoBehaviour behaviour && behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            CallOnStarted("Update");
            foreach (Component component in scene)
            {
                if (component is Rigidbody2D body)
                {
                    Vector3 position = body.transform.position;
                    body.transform.position = new Vector3(position.x + body.velocity.x * deltaTime,
                        position.y + body.velocity.y * deltaTime, position.z);
                }
            }
            CallOnStarted("OnGUI");
            foreach (GameObject gameObject in destroyed)
            {
                Remove(gameObject.transform);
            }
            destroyed.Clear();
        }

        /// <summary>
        /// Empties the scene and the held input, so that a new scene can be built.
        /// </summary>
        public static void Reset()
        {
            scene.Clear();
            destroyed.Clear();
            Input.axes.Clear();
        }

        private static void CallOnStarted(string method)
        {
            for (int i = 0; i < scene.Count; i++)
            {
                if (scene[i] is MonoBehaviour behaviour && behaviour.enabled && behaviour.started)
                {
                    Call(behaviour, method);
                }
            }
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (null != info)
            {
                info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        private static void Remove(Transform transform)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Remove(transform.GetChild(i));
            }
            scene.RemoveAll(component => component.gameObject == transform.gameObject);
        }
    }
}
