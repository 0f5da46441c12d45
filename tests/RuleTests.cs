/*
 * Checks single rules of the drill, radar, dashboard, station stack and game manager, with each
 * test starting a fresh scene through Play.Start so the static frame loop is reset first. Most
 * tests call component methods directly and assert on health, power, distances, text and sprite
 * names. The last two step frames with held buttons instead, to exercise player use and timed
 * fires.
 */
using Drill.Stations;
using Obstacles;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>
    /// The rules that the jobs rest on, where a fault would slip past the job tests.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void TheDrillBreaksAndIgnitesOnlyStationsThatCanStillBreakOrBurn()
        {
            var drill = Start().drill;
            foreach (var station in new Station[] { drill.reactor, drill.lighting, drill.oxygen, drill.steering, drill.cooling })
            {
                // The engine is left out of the array, so after this loop it is expected to be the
                // only station that can still break or burn.
                while (!station.IsCompletelyBroken())
                {
                    station.Break();
                }
                if (station.CanIgnite())
                {
                    station.Ignite();
                }
            }

            // With the other stations used up, BreakStation and IgniteStation can only pick the
            // engine, and one break is expected to leave it at health 2.
            drill.BreakStation();
            Assert.Equal(2, drill.engine.GetCurrentHealth());
            drill.IgniteStation();
            Assert.True(drill.engine.IsIgnited());
            // One ground fire is lit by hand, so IgniteInterior is expected to light the second.
            drill.groundFires[0].Ignite();
            drill.IgniteInterior();
            Assert.True(drill.groundFires[1].IsIgnited());
            // With everything burning, nothing more ignites.
            drill.IgniteStation();
            drill.IgniteInterior();
        }

        [Fact]
        public void BreakingDropsPowerOnlyWhenPowerIsNoLongerBelowHealth()
        {
            var drill = Start().drill;
            // The engine's power 3 is not below its health after a break and is expected to drop
            // to 2, while the lighting's power 1 is expected to stay at 1 after its break.
            drill.engine.SetUsedPower(3);
            drill.lighting.SetUsedPower(1);
            drill.engine.Break();
            drill.lighting.Break();
            Assert.Equal(2, drill.engine.GetCurrentPower());
            Assert.Equal(1, drill.lighting.GetCurrentPower());
        }

        [Fact]
        public void ObstaclesMoveOnlyWithDepthAndHitOnlyOnAStrictCrossingAtLaneZero()
        {
            var radar = Start().obstacleManager;
            radar.CreateObstacle();
            var obstacle = radar.transform.GetChild(0).GetComponent<Obstacle>();
            var lane = obstacle.GetLane();
            // A check at lane 1 with depth 0 is expected to report no hit and leave the new
            // obstacle in its lane at distance -4.
            Assert.Equal(0, radar.GetCollision(1, 0));
            Assert.Equal(lane, obstacle.GetLane());
            Assert.Equal(-4, obstacle.GetDistance());

            // Depth 2 in its own lane and then 6 at lane 0 bring it to distance 0 with no hit, and
            // a further 2 at lane 0 leaves it at distance 1 in lane 0, still returning 0.
            Assert.Equal(0, radar.GetCollision(lane, 2));
            Assert.Equal(0, radar.GetCollision(0, 6));
            Assert.Equal(0, obstacle.GetDistance());
            Assert.Equal(0, radar.GetCollision(0, 2));
            Assert.Equal(0, obstacle.GetLane());
            Assert.Equal(1, obstacle.GetDistance());
        }

        [Fact]
        public void TheDashboardCutsThePaceAndRoundsThePortraitUp()
        {
            var controlPanel = Start().controlPanel;
            var pace = controlPanel.meterValues.pace;
            // 12.3456 is expected to show as 12.3, cut to one decimal, and a negative pace as 0.
            controlPanel.SetPace(12.3456f);
            Assert.Equal("12.3", pace.text);
            controlPanel.SetPace(-2);
            Assert.Equal("0", pace.text);

            var portrait = controlPanel.playerPortraits[0].portrait;
            // Health 0.3 is expected to pick portrait 2, and 0.01 portrait 1.
            controlPanel.SetHealth("Player 1", 0.3f);
            Assert.Equal("Player 1 portrait 2", portrait.GetComponent<SpriteRenderer>().sprite.name);
            controlPanel.SetHealth("Player 1", 0.01f);
            Assert.Equal("Player 1 portrait 1", portrait.GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void TheMostRecentStationIsCurrent()
        {
            var drill = Start().drill;
            // The stack is expected to return the most recently added station still held, and null
            // once it is empty.
            var stack = new Player.StationStack();
            stack.Add(drill.engine);
            stack.Add(drill.lighting);
            Assert.Equal(drill.lighting, stack.Current());
            stack.Remove(drill.lighting);
            Assert.Equal(drill.engine, stack.Current());
            stack.Remove(drill.engine);
            Assert.Null(stack.Current());
        }

        [Fact]
        public void UseExtinguishesFirstLeavesAnOccupiedStationAloneAndStopsWhenThePlayerLeaves()
        {
            var scene = Start();
            var engine = scene.drill.engine;
            var user = scene.players[0];
            engine.Break();
            engine.Ignite();
            // Both players stand near EngineX (-3.5), player one placed first, so only player one
            // is expected to take the engine.
            Place(user, -3.8f);
            Place(scene.players[1], -3.2f);
            // On an engine that is both broken and burning, use is expected to extinguish rather
            // than repair.
            Run(1, "Use1");
            Assert.True(engine.IsExtinguishing());
            Assert.False(engine.IsRepairing());
            Run(1, "Use1", "Use2");
            Assert.True(user.animator.GetBool("Engine"));
            Assert.False(scene.players[1].animator.GetBool("Engine"));

            // Moving the user to the reactor while use is still held is expected to stop
            // extinguishing and clear the Engine animation flag.
            user.transform.position = new Vector3(ReactorX, 0.7f, 0);
            Run(1, "Use1");
            Assert.False(engine.IsExtinguishing());
            Assert.False(user.animator.GetBool("Engine"));
        }

        [Fact]
        public void AHotDrillStartsNoMoreThanMaxFires()
        {
            var scene = Start();
            // Fires are due every 0.1 s and obstacles never, so 60 frames of 1/30 s (2 s) give
            // about 20 chances to ignite, and the count is expected to stop at maxFires.
            scene.gameManager.heating = 100;
            scene.gameManager.fireInterval = 0.1f;
            scene.gameManager.obstacleInterval = float.MaxValue;
            scene.gameManager.breathing = -100;
            Place(scene.players[0], EngineX);
            Press("Use1", "Up1", 1);
            Run(60);
            Assert.Equal(scene.gameManager.maxFires, scene.drill.GetFireCount());
        }
    }
}
