// Stand-in for the Unity engine: an image asset, known here by its name only.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
