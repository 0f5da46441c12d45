// Stand-in for the Unity engine: a body that the FrameLoop moves by its velocity and gravity.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public float gravityScale { get; set; } = 1;
    }
}
