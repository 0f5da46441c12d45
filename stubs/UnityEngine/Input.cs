// Stand-in for the Unity engine: the buttons that the host holds, through FrameLoop.Hold.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetButton(string buttonName)
        {
            return FrameLoop.held.Contains(buttonName);
        }

        /// <summary>
        /// True on the first frame that the button is held.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            return FrameLoop.pressed.Contains(buttonName);
        }
    }
}
