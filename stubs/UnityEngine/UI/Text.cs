// Stand-in for the Unity engine's UI, which can't be had here: the Text that src writes.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}
