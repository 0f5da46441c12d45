/*
 * Builds the whole playable scene in code and returns a Scene whose fields are the handles Program
 * reads. Build works top-down: floor and ceiling, then the drill and its stations, the dashboard,
 * the radar, the tool, the players and finally the game manager. The order matters because later
 * parts take earlier ones: NewPlayer needs the control panel, and the manager is handed the drill,
 * panel and radar. Small helpers create each GameObject with Make, add a box collider through
 * Trigger, and fill a component's fields with placeholder sprites, labels and clips.
 */
using Drill;
using Drill.ControlPanel;
using Drill.Stations;
using Game;
using Obstacles;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds in code the scene that a Unity scene file would hold: the drill's stations side by
    /// side on a floor under a ceiling, the dashboard, the radar, a tool, two players and the game
    /// manager. Sprites and clips are blank placeholders with names.
    /// </summary>
    public class Scene
    {
        public Drill.Drill drill;
        public ControlPanel controlPanel;
        public ObstacleManger obstacleManager;
        public GameManager gameManager;
        public Player.Player[] players;
        public Item item;
        public GameObject ceiling;

        public static Scene Build()
        {
            var scene = new Scene();
            // Trigger creates a trigger, so isTrigger is turned off here to make solid walls. The
            // floor spans y -1 to 0 and the ceiling spans y 3 to 4, which puts the walking surface
            // at y 0 and leaves 3 units of headroom.
            Trigger("Floor", null, 0, -0.5f, "Wall", 20, 1).isTrigger = false;
            var ceiling = Trigger("Ceiling", null, 0, 3.5f, "Wall", 20, 1);
            ceiling.isTrigger = false;
            scene.ceiling = ceiling.gameObject;

            // The stations are children of the drill at x -5, -3.5, -2, -0.5, 1 and 2.5, 1.5
            // apart, and the ground fires follow at 4.5 and 6.
            var drill = scene.drill = Make("Drill", null, 0, 0).AddComponent<Drill.Drill>();
            // The reactor has 5 health, cannot burn, is not interactive and gets no popup panel.
            drill.reactor = NewStation<Reactor>("Reactor", drill, -5, 5, false);
            drill.reactor.interactEnabled = false;
            drill.reactor.popupPanel = null;
            // Powered sets the maximum power: Engine 3, Lighting 2 and Oxygen 3. All three start
            // at 0 power.
            drill.engine = Powered(NewStation<Engine>("Engine", drill, -3.5f, 3, true), 3);
            drill.lighting = Powered(NewStation<Lighting>("Lighting", drill, -2, 3, true), 2);
            drill.oxygen = Powered(NewStation<Oxygen>("Oxygen", drill, -0.5f, 3, true), 3);
            drill.oxygen.oxygenIndicator = Make("Oxygen indicator", drill.oxygen.transform, 0, 1.2f);
            drill.steering = NewStation<Steering>("Steering", drill, 1, 3, true);
            // Steering gets three handle sprites, and its renderer starts on the middle one,
            // "Handle 1".
            drill.steering.handlePositions = Sprites("Handle", 3);
            drill.steering.gameObject.AddComponent<SpriteRenderer>().sprite = drill.steering.handlePositions[1];
            drill.cooling = NewStation<Cooling>("Cooling", drill, 2.5f, 3, true);
            drill.cooling.pumpSpeed = 3;
            drill.cooling.pumpSprites = Sprites("Pump", 3);
            // The cooling renderer gets no sprite here. Its three pump sprites are kept in
            // pumpSprites.
            drill.cooling.gameObject.AddComponent<SpriteRenderer>();
            drill.cooling.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "Pump" };
            // Ground fires have 0 health, so NewGroundFire gives them no power lights.
            drill.groundFires = new[] { NewGroundFire("Ground fire 1", drill, 4.5f), NewGroundFire("Ground fire 2", drill, 6) };
            drill.temperature = Make("Temperature", drill.transform, 4, 2.5f).AddComponent<Temperature>();
            drill.temperature.temperatureIndicator = Make("Temperature indicator", drill.temperature.transform, 0, 0).transform;
            drill.temperature.displayDistance = 1;
            // An empty array is given here rather than leaving the field null.
            drill.temperature.powerIndicators = new Station.PowerIndicator[0];
            drill.breakSounds = NewSounds("Break sounds", drill, "Crash", "Clang");
            drill.igniteSounds = NewSounds("Ignite sounds", drill, "Whoosh", "Crackle");

            // The dashboard sits at y 6, above the ceiling, away from the play area.
            var controlPanel = scene.controlPanel = Make("Control panel", null, 0, 6).AddComponent<ControlPanel>();
            controlPanel.statusDisplay = Make("Status display", controlPanel.transform, 3, 0).AddComponent<StatusDisplay>();
            controlPanel.statusDisplay.text = Label(controlPanel.statusDisplay, "Warnings");
            controlPanel.depthMeter = Make("Depth meter", controlPanel.transform, -3, 0).AddComponent<DepthMeter>();
            controlPanel.depthMeter.displayIcon = Make("Depth icon", controlPanel.depthMeter.transform, 0, 0);
            controlPanel.depthMeter.displayDistance = 2;
            var meterValues = controlPanel.meterValues = Make("Meter values", controlPanel.transform, 0, 0).AddComponent<MeterValues>();
            meterValues.integrity = Label(meterValues, "Integrity");
            meterValues.time = Label(meterValues, "Time");
            meterValues.pace = Label(meterValues, "Pace");
            meterValues.paceDisplayLength = 4;
            meterValues.paceDisplayFactor = 1;
            meterValues.paceZeroRounding = 0.01f;

            // The radar sits at (8, 6), beside the dashboard.
            var radar = scene.obstacleManager = Make("Radar", null, 8, 6).AddComponent<ObstacleManger>();
            radar.displayDistance = 4;
            radar.radarDistanceFactor = 0.5f;
            radar.spawningDistance = 4;
            radar.spawningLanes = 1;
            radar.laneWidth = 1.15f;
            // The two obstacle variants are inactive root templates with weights 1 and 2.
            radar.obstacleVariants = new[] { NewObstacle("Rock", 1), NewObstacle("Boulder", 2) };

            // The tool lies just above the floor at x 3.5, between Cooling (2.5) and the first
            // ground fire (4.5). Its 0.5 by 0.5 child trigger carries the "ItemTrigger" tag.
            var wrench = Make("Wrench", null, 3.5f, 0.25f);
            wrench.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Wrench" };
            scene.item = wrench.AddComponent<Item>();
            scene.item.repairStrength = 2;
            scene.item.extinguishStrength = 0.5f;
            Trigger("Item trigger", wrench.transform, 0, 0, "ItemTrigger", 0.5f, 0.5f);

            // The stations with their 1-unit width cover x -5.5 to 6.5. The players start at -6.5
            // and 7.5, beyond either end of that row.
            scene.players = new[] { NewPlayer(1, -6.5f, controlPanel), NewPlayer(2, 7.5f, controlPanel) };
            // The portraits are made after the players. Their player names "Player 1" and "Player
            // 2" equal the playerName that NewPlayer sets, and that name is how portraits are
            // matched.
            controlPanel.playerPortraits = new[] { NewPortrait(1, controlPanel), NewPortrait(2, controlPanel) };

            // Worked example with these values: oxygen starts at 20 and, with no production or
            // consumption, falls by breathing 1 per second, so the low warning shows after 10 s
            // and it runs out after 20 s. Digging to depth 50 in obstacle steps of 5 spawns 10
            // obstacles before the target is reached.
            var manager = scene.gameManager = Make("Game manager", null, 0, 0).AddComponent<GameManager>();
            manager.drill = drill;
            manager.controlPanel = controlPanel;
            manager.obstacleManager = radar;
            manager.lowPower = 3;
            manager.lightFactor = 0.5f;
            manager.depthFactor = 1;
            manager.targetDepth = 50;
            manager.obstacleInterval = 5;
            manager.integrity = 10;
            manager.lowIntegrity = 4;
            manager.maxOxygen = 20;
            manager.lowOxygen = 10;
            manager.breathing = 1;
            manager.heating = 1;
            manager.cooling = 5;
            manager.maxTemperature = 30;
            manager.highTemperature = 20;
            manager.fireInterval = 3;
            manager.maxFires = 2;
            return scene;
        }

        /// <summary>
        /// A null parent makes parent?.transform null, so the object stays at the root. Either way
        /// the position is local and z is 0.
        /// </summary>
        private static GameObject Make(string name, Component parent, float x, float y)
        {
            var gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent?.transform);
            gameObject.transform.localPosition = new Vector3(x, y, 0);
            return gameObject;
        }

        /// <summary>
        /// Setting collider.tag sets the tag of the whole GameObject. The collider starts as a
        /// trigger, and callers that need a solid body turn that off.
        /// </summary>
        private static BoxCollider2D Trigger(string name, Component parent, float x, float y, string tag, float width, float height)
        {
            var collider = Make(name, parent, x, y).AddComponent<BoxCollider2D>();
            collider.tag = tag;
            collider.isTrigger = true;
            collider.size = new Vector2(width, height);
            return collider;
        }

        /// <summary>
        /// Names are the base name plus a zero-based index: Sprites("Handle", 3) gives "Handle 0",
        /// "Handle 1" and "Handle 2".
        /// </summary>
        private static Sprite[] Sprites(string name, int count)
        {
            var sprites = new Sprite[count];
            for (var i = 0; i < count; i++)
            {
                sprites[i] = new Sprite { name = name + " " + i };
            }

            return sprites;
        }

        private static Text Label(Component parent, string name)
        {
            // The Text starts empty, so a label shows nothing until its owner writes to it.
            var label = Make(name, parent, 0, 0).AddComponent<Text>();
            label.text = "";
            return label;
        }

        /// <summary>
        /// A "Station" trigger on the floor with a power light for each unit of health and, when
        /// it is flammable, an inactive fire.
        /// </summary>
        private static T NewStation<T>(string name, Component drill, float x, int health, bool flammable) where T : Station, new()
        {
            // A 1 by 1.5 box centred at y 0.75 rests on the floor at y 0 and reaches y 1.5.
            var station = Trigger(name, drill, x, 0.75f, "Station", 1, 1.5f).gameObject.AddComponent<T>();
            station.repairEnabled = true;
            station.interactEnabled = true;
            // Health, start health, repair time and fire values are shared by every station. Only
            // the health count differs per call.
            station.fireEnabled = flammable;
            station.maxHealth = health;
            station.startHealth = health;
            station.repairTime = 1;
            station.fireDamage = 0.5f;
            station.extinguishTime = 2;
            if (flammable)
            {
                // The fire is a child trigger of the same size as the station, tagged "Fire". It
                // is hidden until it is switched on.
                station.fireParticles = Trigger("Fire", station, 0, 0, "Fire", 1, 1.5f).gameObject;
                station.fireParticles.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Fire" };
                station.fireParticles.SetActive(false);
            }

            // There is one light per unit of health, spaced 0.2 apart from x -0.4. Health 3 gives
            // lights at -0.4, -0.2 and 0, and health 5 gives -0.4 through 0.4. Health 0 gives an
            // empty array.
            station.powerIndicators = new Station.PowerIndicator[health];
            for (var i = 0; i < health; i++)
            {
                var light = Make("Power light " + i, station, i * 0.2f - 0.4f, 0.9f).AddComponent<SpriteRenderer>();
                // Every light starts disabled, so no light shows until the station enables it.
                light.enabled = false;
                station.powerIndicators[i] = new Station.PowerIndicator
                {
                    spriteRenderer = light, greenLight = new Sprite { name = "Green" }, redLight = new Sprite { name = "Red" }
                };
            }

            // The station's own name is stored as playerAnimation, so each station has its own
            // animation name.
            station.playerAnimation = name;
            station.popupPanel = new Sprite { name = name + " panel" };
            station.popupArrow1 = new Sprite { name = "Arrow up" };
            station.popupArrow2 = new Sprite { name = "Arrow down" };
            station.interactionCooldown = 0.3f;
            return station;
        }

        private static T Powered<T>(T station, int maxPower) where T : Station
        {
            station.powerEnabled = true;
            station.maxPower = maxPower;
            // Powered stations start with no power.
            station.startPower = 0;
            return station;
        }

        private static GroundFire NewGroundFire(string name, Component drill, float x)
        {
            // The ground fire goes through NewStation as flammable, so it still gets its fire
            // child. It then loses the "Station" tag for "GroundFire", and repair, interaction and
            // the popup panel are removed.
            var fire = NewStation<GroundFire>(name, drill, x, 0, true);
            fire.tag = "GroundFire";
            fire.repairEnabled = false;
            fire.interactEnabled = false;
            fire.popupPanel = null;
            return fire;
        }

        private static AudioRandomizer NewSounds(string name, Component drill, params string[] clips)
        {
            var gameObject = Make(name, drill, 0, 0);
            // The AudioSource is added before the AudioRandomizer, because AudioRandomizer.Start
            // looks it up on its own GameObject.
            gameObject.AddComponent<AudioSource>();
            var sounds = gameObject.AddComponent<AudioRandomizer>();
            sounds.clips = new AudioClip[clips.Length];
            for (var i = 0; i < clips.Length; i++)
            {
                // Each clip is a blank placeholder that carries only its name.
                sounds.clips[i] = new AudioClip { name = clips[i] };
            }

            return sounds;
        }

        private static Obstacle NewObstacle(string name, int weight)
        {
            var gameObject = Make(name, null, 0, 0);
            gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
            var obstacle = gameObject.AddComponent<Obstacle>();
            obstacle.weight = weight;
            // The template is deactivated and left at the root, outside the radar.
            gameObject.SetActive(false);
            return obstacle;
        }

        private static ControlPanel.PlayerHealthPortrait NewPortrait(int number, ControlPanel controlPanel)
        {
            // Portraits sit 1 unit below the panel, at x 0.5 for player 1 and x 2 for player 2.
            // Each has five portrait sprites.
            var portrait = Make("Portrait " + number, controlPanel, number * 1.5f - 1, -1).AddComponent<PlayerPortrait>();
            portrait.gameObject.AddComponent<SpriteRenderer>();
            portrait.portraits = Sprites("Player " + number + " portrait", 5);
            return new ControlPanel.PlayerHealthPortrait { player = "Player " + number, portrait = portrait };
        }

        /// <summary>
        /// A player with a solid body, feet and head triggers, a popup above it, and the buttons
        /// Left1, Right1, Up1, Down1 and Use1 (or 2).
        /// </summary>
        private static Player.Player NewPlayer(int number, float x, ControlPanel controlPanel)
        {
            // The body is 0.6 by 1.4 and centred at y 0.7, so it stands on the floor at y 0.
            var body = Trigger("Player " + number, null, x, 0.7f, "Player", 0.6f, 1.4f);
            // The body is made solid so it collides with the floor and ceiling, and the
            // Rigidbody2D added next moves it.
            body.isTrigger = false;
            var gameObject = body.gameObject;
            gameObject.AddComponent<Rigidbody2D>();
            gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Player " + number };
            var player = gameObject.AddComponent<Player.Player>();
            // PlayerBody is added on the body's own GameObject and linked back to this player.
            gameObject.AddComponent<Player.PlayerBody>().player = player;
            player.playerName = "Player " + number;
            player.controlPanel = controlPanel;
            // Button names end in the player number, so player 2 uses Left2, Right2, Up2, Down2
            // and Use2.
            player.leftButton = "Left" + number;
            player.rightButton = "Right" + number;
            player.upButton = "Up" + number;
            player.downButton = "Down" + number;
            player.useButton = "Use" + number;
            player.speed = 3;
            player.jumpSpeed = 6;
            player.maxHealth = 100;
            player.fireDamage = 10;
            player.animator = gameObject.AddComponent<Animator>();
            player.popupPanel = Make("Popup panel", body, 0, 1.8f).AddComponent<SpriteRenderer>();
            player.popupArrow1 = Make("Popup arrow 1", body, 0.5f, 1.8f).AddComponent<SpriteRenderer>();
            player.popupArrow2 = Make("Popup arrow 2", body, -0.5f, 1.8f).AddComponent<SpriteRenderer>();

            // The feet and head are thin 0.5 by 0.2 triggers centred on the body's bottom and top
            // edges, at local y -0.7 and 0.7. Both are linked to the player and given the same 0.1
            // coyote time.
            var feet = Trigger("Feet", body, 0, -0.7f, "Untagged", 0.5f, 0.2f).gameObject.AddComponent<Player.PlayerFeet>();
            feet.player = player;
            feet.coyoteTime = 0.1f;
            var head = Trigger("Head", body, 0, 0.7f, "Untagged", 0.5f, 0.2f).gameObject.AddComponent<Player.PlayerHead>();
            head.player = player;
            head.coyoteTime = 0.1f;
            return player;
        }
    }
}
