// Stand-in for the Unity engine: a UI label. The text is kept for the host to read.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}
