/*
 * Drives one game loop per frame over the drill, dashboard and radar it is given. Start must run
 * before the first Update, because it calls drill.Initialize and seeds the oxygen, temperature and
 * integrity display. Each Update then runs in a fixed order: power and its warning, light-based
 * repair and extinguish factors, digging and obstacle spawning, collisions, oxygen, heat and
 * fires, and the end checks. Depth, oxygen, temperature and the timers live in private fields
 * here, and once the over flag is set every later Update returns at once.
 */
using Drill.ControlPanel;
using Obstacles;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Runs the game: it digs with the engine's strength, spawns obstacles on the radar and takes
    /// hits off the integrity, balances oxygen and heat, starts fires when the drill is hot, shows
    /// it all on the dashboard, and ends the game.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public Drill.Drill drill;
        public ControlPanel controlPanel;
        public ObstacleManger obstacleManager;

        /// <summary>
        /// The low power warning shows while available power is at or below lowPower.
        /// </summary>
        [Header("Power and light")]
        public int lowPower;
        /// <summary>
        /// How much each unit of light speeds up repairs and extinguishing.
        /// </summary>
        public float lightFactor;

        [Header("Digging")]
        public float depthFactor;
        /// <summary>
        /// Depth divided by targetDepth is what the depth meter receives, and reaching targetDepth
        /// wins the game.
        /// </summary>
        public float targetDepth;
        /// <summary>
        /// An obstacle spawns each time this much depth has been dug.
        /// </summary>
        public float obstacleInterval;
        public int integrity;
        public int lowIntegrity;

        [Header("Oxygen")]
        public float maxOxygen;
        public float lowOxygen;
        /// <summary>
        /// Oxygen the crew uses per second.
        /// </summary>
        public float breathing;

        [Header("Heat")]
        public float heating;
        public float cooling;
        public float maxTemperature;
        public float highTemperature;
        public float fireInterval;
        public int maxFires;

        private float depth;
        /// <summary>
        /// Depth dug since the last obstacle spawned.
        /// </summary>
        private float obstacleDepth;
        private float oxygen;
        private float temperature;
        /// <summary>
        /// Hot time gathered toward the next fire.
        /// </summary>
        private float fireTime;
        private bool over;
        private readonly System.Random random = new System.Random();

        private void Start()
        {
            // The drill is initialized before anything else reads from it.
            drill.Initialize();
            oxygen = maxOxygen;
            temperature = 0;
            // Shows the starting integrity before the first Update.
            controlPanel.SetIntegrity(integrity);
        }

        private void Update()
        {
            if (over)
            {
                return;
            }

            drill.UpdatePower();
            controlPanel.WarningLowPower(drill.GetAvailablePower() <= lowPower);

            var light = drill.GetLightLevel();
            // The light level drives both factors in opposite directions. With light 2 and
            // lightFactor 0.5 the repair factor is 2 and the extinguish factor is 0.5. With light
            // 0 both are 1.
            drill.SetRepairTimeFactor(1 + light * lightFactor);
            drill.SetExtinguishTimeFactor(1 / (1 + light * lightFactor));

            var strength = drill.GetEngineStrength();
            // Engine strength 3, depthFactor 1 and a frame of 1/30 s dig 0.1 units.
            var dug = strength * depthFactor * Time.deltaTime;
            depth += dug;
            controlPanel.SetDepth(depth / targetDepth);
            controlPanel.SetPace(strength * depthFactor);

            obstacleDepth += dug;
            // A while loop is used so that one frame crossing several intervals spawns an obstacle
            // for each. The remainder is kept: 4.95 plus 0.1 spawns one obstacle and leaves 0.05.
            while (obstacleDepth >= obstacleInterval)
            {
                obstacleDepth -= obstacleInterval;
                obstacleManager.CreateObstacle();
            }

            // The collision check receives the steering movement and this frame's dug depth. A
            // positive result is taken off integrity and breaks a station.
            var hit = obstacleManager.GetCollision(drill.GetSteeringMovement(), dug);
            if (hit > 0)
            {
                integrity -= hit;
                controlPanel.SetIntegrity(integrity);
                drill.BreakStation();
            }
            controlPanel.WarningLowIntegrity(integrity <= lowIntegrity);

            oxygen += (drill.GetOxygenProduction() - drill.GetOxygenConsumption() - breathing) * Time.deltaTime;
            // Oxygen is clamped to 0..maxOxygen, so the drill receives a level between 0 and 1.
            oxygen = Mathf.Clamp(oxygen, 0, maxOxygen);
            drill.SetOxygenLevel(oxygen / maxOxygen);
            controlPanel.WarningLowOxygen(oxygen <= lowOxygen);

            // Heat rises with engine strength and falls with coolant flow. With strength 3,
            // heating 1 and no flow it rises 3 per second and reaches 20 from 0 in about 6.7 s.
            temperature += (strength * heating - drill.GetCoolantFlow() * cooling) * Time.deltaTime;
            temperature = Mathf.Clamp(temperature, 0, maxTemperature);
            drill.SetTemperature(temperature / maxTemperature);
            controlPanel.WarningHighTemperature(temperature >= highTemperature);
            // Fires can start only while the temperature is at or above highTemperature.
            if (temperature >= highTemperature)
            {
                StartFires();
            }

            // The win is checked first, so a frame that reaches the target depth and also empties
            // integrity or oxygen counts as a win.
            if (depth >= targetDepth)
            {
                End("The drill reached its target depth: the crew wins.");
            }
            else if (integrity <= 0)
            {
                End("The drill fell apart: the crew loses.");
            }
            else if (oxygen <= 0)
            {
                End("The drill ran out of oxygen: the crew loses.");
            }
        }

        /// <summary>
        /// While the drill is hot, one fire starts every fireInterval seconds, on a station or
        /// the floor, until maxFires burn.
        /// </summary>
        private void StartFires()
        {
            // fireTime grows only while hot and is not reset when the drill cools, so partial time
            // carries into the next hot spell. Subtracting the interval rather than zeroing keeps
            // any overshoot.
            fireTime += Time.deltaTime;
            if (fireTime < fireInterval)
            {
                return;
            }

            fireTime -= fireInterval;
            // At maxFires the interval is still used up but nothing ignites.
            if (drill.GetFireCount() < maxFires)
            {
                // Each fire has an even chance of starting on a station or on the floor.
                if (random.Next(2) == 0)
                {
                    drill.IgniteStation();
                }
                else
                {
                    drill.IgniteInterior();
                }
            }
        }

        private void End(string message)
        {
            Debug.Log(message);
            // Setting timeScale to 0 stops scaled time, and the over flag stops this Update from
            // running again.
            Time.timeScale = 0;
            over = true;
        }
    }
}
