// Stand-in for the Unity engine: a sound asset, known here by its name only.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
