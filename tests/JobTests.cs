using System;
using System.IO;
using System.Linq;
using Drill.Stations;
using Example;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>
    /// One test a job, through the example's scene as the game joins it.
    /// </summary>
    public class JobTests
    {
        private static float Depth(Scene scene)
        {
            return -scene.controlPanel.depthMeter.displayIcon.transform.localPosition.y;
        }

        private static string Warnings(Scene scene)
        {
            return scene.controlPanel.statusDisplay.text.text;
        }

        private static string Portrait(Scene scene, int player)
        {
            return scene.controlPanel.playerPortraits[player].portrait.GetComponent<SpriteRenderer>().sprite.name;
        }

        [Fact]
        public void PlayersWalkAndJumpOnlyFromTheFloorAndNotUnderARoof()
        {
            var scene = Start();
            var player = scene.players[0];
            var body = player.GetComponent<Rigidbody2D>();
            Run(30, "Right1");
            Assert.InRange(player.transform.position.x, -3.8f, -3.6f);
            Assert.Equal(0.7f, player.transform.position.y, 2);

            Run(1, "Up1");
            Run(1);
            Run(1, "Up1");
            Assert.Equal(player.jumpSpeed, body.velocity.y);
            Run(20);
            Run(1, "Up1");
            Assert.True(body.velocity.y < player.jumpSpeed - 1);

            // Lifted off the floor and set back within the coyote time, the player stays grounded.
            Run(60);
            var x = player.transform.position.x;
            player.transform.position = new Vector3(x, 2, 0);
            Run(1);
            Place(player, x);
            Run(5);
            Run(1, "Up1");
            Assert.Equal(player.jumpSpeed, body.velocity.y);

            Run(60);
            scene.ceiling.transform.position = new Vector3(0, 1.95f, 0);
            Run(2);
            Run(1, "Up1");
            Assert.True(body.velocity.y <= 0);
            // So does a head that loses the roof and finds it again within the coyote time.
            scene.ceiling.transform.position = new Vector3(0, 3.5f, 0);
            Run(1);
            scene.ceiling.transform.position = new Vector3(0, 1.95f, 0);
            Run(6);
            Run(1, "Up1");
            Assert.True(body.velocity.y <= 0);
        }

        [Fact]
        public void RaisingTheEnginesPowerDigs()
        {
            var scene = Start();
            Place(scene.players[0], EngineX);
            Run(10);
            Assert.Equal(0, Depth(scene));
            Press("Use1", "Up1", 3);
            Run(30);
            Assert.True(Depth(scene) > 0);
            Assert.Equal("3", scene.controlPanel.meterValues.pace.text);
        }

        [Fact]
        public void StationsShareTheReactorsSparePower()
        {
            var scene = Start();
            var drill = scene.drill;
            Place(scene.players[0], EngineX);
            Press("Use1", "Up1", 3);
            Place(scene.players[0], OxygenX);
            Press("Use1", "Up1", 3);
            Assert.Equal(3, drill.engine.GetCurrentPower());
            Assert.Equal(2, drill.oxygen.GetCurrentPower());
            Assert.DoesNotContain("LowPower", Warnings(scene));

            drill.reactor.Break();
            drill.reactor.Break();
            Run(1);
            Assert.Equal(3, drill.GetUsedPower());
            Assert.Contains("LowPower", Warnings(scene));
        }

        private static int FramesToRepairTheEngine(int light)
        {
            var scene = Start();
            Place(scene.players[1], LightingX);
            Press("Use2", "Up2", light);
            scene.drill.engine.Break();
            Place(scene.players[0], EngineX);
            var frames = 0;
            for (Run(1, "Use1"); scene.drill.engine.IsRepairing(); frames++)
            {
                Run(1, "Use1");
            }

            return frames;
        }

        [Fact]
        public void LightMakesRepairsFaster()
        {
            Assert.True(FramesToRepairTheEngine(2) < FramesToRepairTheEngine(0) * 0.6);
        }

        [Fact]
        public void OxygenFallsWithoutTheOxygenStationAndRisesWithIt()
        {
            var scene = Start();
            var indicator = scene.drill.oxygen.oxygenIndicator.transform;
            Run(300);
            Assert.True(indicator.localScale.y < 0.5f);
            Assert.Contains("LowOxygen", Warnings(scene));

            Place(scene.players[0], OxygenX);
            Press("Use1", "Up1", 3);
            var level = indicator.localScale.y;
            Run(30);
            Assert.True(indicator.localScale.y > level);
        }

        [Fact]
        public void DiggingHeatsPumpingCoolsAndAHotDrillBurns()
        {
            var scene = Start();
            scene.gameManager.obstacleInterval = float.MaxValue;
            scene.gameManager.breathing = -100;
            var gauge = scene.drill.temperature.temperatureIndicator;
            Place(scene.players[0], EngineX);
            Press("Use1", "Up1", 3);
            Run(60);
            var heat = gauge.localPosition.y;
            Assert.True(heat > 0);

            Place(scene.players[1], CoolingX);
            Run(30, "Use2");
            Assert.True(gauge.localPosition.y < heat);
            Assert.True(scene.drill.cooling.GetComponent<AudioSource>().isPlaying);

            Run(300);
            Assert.Contains("HighTemperature", Warnings(scene));
            Assert.True(scene.drill.GetFireCount() > 0);
        }

        [Fact]
        public void SteeringShiftsObstaclesAndAHitBreaksAStation()
        {
            var scene = Start();
            var drill = scene.drill;
            var radar = scene.obstacleManager.transform;
            Place(scene.players[0], EngineX);
            Press("Use1", "Up1", 3);
            Place(scene.players[1], SteeringX);
            Run(1, "Use2");
            while (radar.childCount == 0)
            {
                Run(1, "Use2");
            }

            var obstacle = radar.GetChild(0).GetComponent<Obstacles.Obstacle>();
            var lane = obstacle.GetLane();
            Run(1, "Use2", "Right2");
            Run(1, "Use2");
            Assert.Equal(lane - 1, obstacle.GetLane());
            for (lane = obstacle.GetLane(); lane != 0; lane = obstacle.GetLane())
            {
                Run(1, "Use2", lane > 0 ? "Right2" : "Left2");
                Run(1, "Use2");
            }

            var stations = new Station[] { drill.reactor, drill.engine, drill.lighting, drill.oxygen, drill.steering, drill.cooling };
            while (obstacle.GetDistance() < 0)
            {
                Run(1, "Use2");
            }

            Assert.Equal("" + (10 - obstacle.GetWeight()), scene.controlPanel.meterValues.integrity.text);
            Assert.Equal(19, stations.Sum(station => station.GetCurrentHealth()));
        }

        [Fact]
        public void HoldingUseRepairsAndReleasingEarlyLosesTheGain()
        {
            var scene = Start();
            var engine = scene.drill.engine;
            engine.Break();
            engine.Break();
            Place(scene.players[0], EngineX);
            Run(40, "Use1");
            Assert.Equal(2, engine.GetCurrentHealth());
            Run(1);
            Assert.Equal(1, engine.GetCurrentHealth());

            Run(70, "Use1");
            Assert.Equal(3, engine.GetCurrentHealth());
            Assert.False(engine.IsBroken());
        }

        [Fact]
        public void HoldingUsePutsOutAStationAndAGroundFire()
        {
            var scene = Start();
            var engine = scene.drill.engine;
            var groundFire = scene.drill.groundFires[0];
            engine.Ignite();
            groundFire.Ignite();
            Run(40);
            Assert.Equal(2, engine.GetCurrentHealth());

            Place(scene.players[0], EngineX);
            Place(scene.players[1], GroundFireX);
            Run(65, "Use1", "Use2");
            Assert.False(engine.IsIgnited());
            Assert.False(groundFire.IsIgnited());
            Assert.Equal(3, engine.GetCurrentHealth());
            Assert.Equal(0, scene.drill.GetFireCount());
        }

        [Fact]
        public void StandingInFireLowersHealthAndPortrait()
        {
            var scene = Start();
            Assert.Equal("Player 1 portrait 4", Portrait(scene, 0));
            scene.drill.engine.Ignite();
            Place(scene.players[0], EngineX);
            Run(90);
            Assert.Equal("Player 1 portrait 3", Portrait(scene, 0));
            Assert.Equal("Player 2 portrait 4", Portrait(scene, 1));
        }

        [Fact]
        public void ItemsArePickedUpAndDroppedAndStrengthenRepairs()
        {
            var scene = Start();
            var carrier = scene.players[1];
            var wrench = scene.item.transform;
            Place(carrier, WrenchX);
            Run(1, "Use2");
            Assert.Equal(carrier.transform, wrench.parent);
            Place(carrier, 7.5f);
            Run(1);
            Run(1, "Use2");
            Assert.Null(wrench.parent);
            Assert.Equal(7.5f, wrench.position.x, 1);

            Run(1);
            Run(1, "Use2");
            scene.drill.engine.Break();
            scene.drill.cooling.Break();
            Place(scene.players[0], EngineX);
            Place(carrier, CoolingX);
            Run(20, "Use1", "Use2");
            Assert.True(scene.drill.engine.IsBroken());
            Assert.False(scene.drill.cooling.IsBroken());
        }

        [Fact]
        public void DashboardShowsTimeAndWarnings()
        {
            var scene = Start();
            scene.gameManager.enabled = false;
            Run(30 * 61);
            Assert.Equal("01 : 01", scene.controlPanel.meterValues.time.text);

            var display = scene.controlPanel.statusDisplay;
            scene.controlPanel.WarningLowOxygen(true);
            scene.controlPanel.WarningLowPower(true);
            scene.controlPanel.WarningLowOxygen(true);
            Assert.Equal("LowOxygen\nLowPower", display.text.text);
            scene.controlPanel.WarningLowOxygen(false);
            scene.controlPanel.WarningHighTemperature(false);
            Assert.Equal("LowPower", display.text.text);
        }

        private static string Output(Action action)
        {
            var original = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }

            return output.ToString();
        }

        private static string PlayToTheEnd(Scene scene)
        {
            return Output(() =>
            {
                for (var frames = 0; Time.timeScale > 0 && frames < 300; frames++)
                {
                    Run(1);
                }
            });
        }

        [Fact]
        public void ReachingTheTargetDepthWinsAndRunningOutOfIntegrityOrOxygenLoses()
        {
            var scene = Start();
            scene.gameManager.targetDepth = 0.5f;
            Place(scene.players[0], EngineX);
            Press("Use1", "Up1", 3);
            Assert.Contains("wins", PlayToTheEnd(scene));
            var time = scene.controlPanel.meterValues.time.text;
            Run(60);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(time, scene.controlPanel.meterValues.time.text);

            scene = Start();
            scene.gameManager.integrity = 0;
            Assert.Contains("fell apart", PlayToTheEnd(scene));

            scene = Start();
            scene.gameManager.breathing = 30;
            Assert.Contains("oxygen", PlayToTheEnd(scene));
        }

        [Fact]
        public void TheProgramPlaysTypedLinesAndPrintsStatusLines()
        {
            FrameLoop.Reset();
            var input = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "../../../../example/play.txt"));
            Console.SetIn(new StringReader(string.Join("\n", input)));
            var lines = Output(Program.Main).Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(input.Length, lines.Length);
            Assert.StartsWith("time 00 : 04 pace 3 integrity 10", lines.Last());
            Assert.Contains("Player 1 (-4.00, 0.70) Player 1 portrait 4 at Engine", lines.Last());
        }
    }
}
