// Stand-in for the Unity engine: the frame's time. The FrameLoop sets deltaTime to the step's time
// scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1;
    }
}
