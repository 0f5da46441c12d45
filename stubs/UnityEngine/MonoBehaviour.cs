// Stand-in for the Unity engine: a script. The FrameLoop sends it Start, Update and the trigger
// messages by name.
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
    }
}
