using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Builds the example's scene and steps its frames with held buttons, as the example does.
    /// </summary>
    public static class Play
    {
        public const float ReactorX = -5, EngineX = -3.5f, LightingX = -2, OxygenX = -0.5f, SteeringX = 1, CoolingX = 2.5f, WrenchX = 3.5f, GroundFireX = 4.5f;

        public static Scene Start()
        {
            FrameLoop.Reset();
            var scene = Scene.Build();
            Run(2);
            return scene;
        }

        public static void Run(int frames, params string[] buttons)
        {
            FrameLoop.Hold(buttons);
            for (var i = 0; i < frames; i++)
            {
                FrameLoop.Step(1 / 30f);
            }
        }

        /// <summary>
        /// Puts the player on the floor at x, where it could have walked.
        /// </summary>
        public static void Place(Player.Player player, float x)
        {
            player.transform.position = new Vector3(x, 0.7f, 0);
            Run(1);
        }

        /// <summary>
        /// Holds use at the player's station and presses the button the given number of times.
        /// </summary>
        public static void Press(string use, string button, int times)
        {
            Run(1, use);
            for (var i = 0; i < times; i++)
            {
                Run(1, use, button);
                Run(1, use);
            }
            Run(1);
        }
    }
}
