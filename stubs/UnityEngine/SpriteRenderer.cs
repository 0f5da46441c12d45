// Stand-in for the Unity engine: draws a sprite. Nothing is drawn here; the sprite and whether it
// shows are kept for the host to read.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public bool enabled { get; set; } = true;
    }
}
