// Stand-in for the Unity engine, which can't be had here: the components and assets that src
// calls. AudioSource stands in for the sound device by printing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The engine moves its transform by velocity times the frame's time (EngineLoop.Step).
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) && value;
        }
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
            System.Console.WriteLine("Sound: " + gameObject.name + " plays");
        }
    }

    public class Camera : Behaviour
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Sprite : Object
    {
    }
}
