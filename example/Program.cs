/*
 * Runs the built scene as a text-driven loop. Main builds one Scene, and then, for each input
 * line, parses a frame count, passes the remaining words to FrameLoop.Hold, calls FrameLoop.Step
 * that many times and prints what Describe reads back. Describe only reads the scene: dashboard
 * labels, indicator positions and scales, the radar's children, players and stations. It joins all
 * of it into a single line with " | " between parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drill.Stations;
using Obstacles;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays the scene from standard input. Each line, "frames [button ...]", holds the buttons
    /// for that many frames of 1/30 s, then prints a line read from the scene.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The scene is built once, so every input line continues from the state left by the
            // lines before it.
            var scene = Scene.Build();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // A blank line, or one whose first word is not an integer such as "go 30", prints
                // the usage hint and steps no frames. A negative count such as "-3" parses, so the
                // buttons are still held and the scene is still described, but the loop runs zero
                // times.
                if (words.Length == 0 || !int.TryParse(words[0], out var frames))
                {
                    Console.WriteLine("Type: <frames> [button ...], e.g. 30 Right1 Use2");
                    continue;
                }

                // Skip(1) drops the frame count. For "30 Right1 Use2" the buttons Right1 and Use2
                // are held for 30 steps of 1/30 s, one second in all. A line holding only a number
                // passes an empty sequence.
                FrameLoop.Hold(words.Skip(1));
                for (var i = 0; i < frames; i++)
                {
                    FrameLoop.Step(1 / 30f);
                }

                Console.WriteLine(Describe(scene));
            }
        }

        /// <summary>
        /// Gauges are read from where their indicators were moved: depth from the icon's local y,
        /// temperature from the indicator's local y, and oxygen from the indicator's y scale. Each
        /// is printed with two decimals.
        /// </summary>
        private static string Describe(Scene scene)
        {
            var drill = scene.drill;
            var values = scene.controlPanel.meterValues;
            // The status display keeps one warning per line, so the newlines are replaced with ",
            // " to keep the output on one line.
            var parts = new List<string>
            {
                $"time {values.time.text} pace {values.pace.text} integrity {values.integrity.text}",
                $"depth {scene.controlPanel.depthMeter.displayIcon.transform.localPosition.y:F2}",
                $"temperature {drill.temperature.temperatureIndicator.localPosition.y:F2}",
                $"oxygen {drill.oxygen.oxygenIndicator.transform.localScale.y:F2}",
                $"power {drill.GetUsedPower()}/{drill.GetAvailablePower()}",
                "warnings [" + scene.controlPanel.statusDisplay.text.text.Replace("\n", ", ") + "]"
            };

            var radar = scene.obstacleManager.transform;
            var obstacles = new List<string>();
            // Every child of the radar's transform is read as an Obstacle, so only obstacles are
            // expected under it.
            for (var i = 0; i < radar.childCount; i++)
            {
                var obstacle = radar.GetChild(i).GetComponent<Obstacle>();
                obstacles.Add($"lane {obstacle.GetLane()} at {obstacle.GetDistance():F2}");
            }
            parts.Add("obstacles [" + string.Join(", ", obstacles) + "]");

            // Players and control panel portraits are indexed together, so portrait i is taken to
            // belong to player i. Scene builds both arrays in the order 1, 2.
            for (var i = 0; i < scene.players.Length; i++)
            {
                var player = scene.players[i];
                var position = player.transform.position;
                var portrait = scene.controlPanel.playerPortraits[i].portrait.GetComponent<SpriteRenderer>().sprite;
                var station = player.CurrentStation();
                // The tool counts as carried only while its transform's parent is the player's own
                // transform, which is how Player.Use attaches it.
                var item = scene.item.transform.parent == player.transform ? scene.item.gameObject.name : "nothing";
                parts.Add($"{player.playerName} ({position.x:F2}, {position.y:F2}) {portrait?.name} at {(station == null ? "nothing" : station.gameObject.name)} carrying {item}");
            }

            // The fixed stations are listed first, then the ground fires in array order.
            var stations = new List<Station> { drill.reactor, drill.engine, drill.lighting, drill.oxygen, drill.steering, drill.cooling };
            stations.AddRange(drill.groundFires);
            foreach (var station in stations)
            {
                parts.Add($"{station.gameObject.name} power {station.GetCurrentPower()} health {station.GetCurrentHealth()}{(station.IsIgnited() ? " burning" : "")}");
            }

            return string.Join(" | ", parts);
        }
    }
}
