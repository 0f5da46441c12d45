// Stand-in for the Unity engine: a box collider, centred on its position plus offset.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; }
    }
}
