// Stand-in for the Unity engine: a 2D collider. The FrameLoop compares colliders as boxes.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Vector2 offset { get; set; }
    }
}
