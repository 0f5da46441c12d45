/*
 * Groups the drill's stations and exposes per-tick readings and random events to game logic.
 * Initialize must run first: it initializes each of the six stations and sorts them into lists of
 * power users, breakable ones and flammable ones, which the power, repair, break and fire methods
 * then walk. UpdatePower trims station power at random until the reactor's output covers usage,
 * then broadcasts the spare amount. BreakStation and the ignite methods pick a random eligible
 * target and play a sound, and the fire count, ground fires included, doubles as oxygen
 * consumption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drill.Stations;
using UnityEngine;

namespace Drill
{
    public class Drill : MonoBehaviour
    {
        public Engine engine;
        public Lighting lighting;
        public Oxygen oxygen;
        public Reactor reactor;
        public Steering steering;
        public Cooling cooling;
        public Temperature temperature;
        public GroundFire[] groundFires;
        public AudioRandomizer breakSounds;
        public AudioRandomizer igniteSounds;
        
        private Station[] stations;
        private readonly List<Station> powerStations = new List<Station>();
        private readonly List<Station> breakableStations = new List<Station>();
        private readonly List<Station> flammableStations = new List<Station>();
        
        private readonly System.Random random = new System.Random();
        /// <summary>
        /// Last spare power sent to the stations; it starts at 0, so a first spare value of 0 is
        /// never broadcast.
        /// </summary>
        private int lastAvailablePower;

        public void Initialize()
        {
            // A station can land in several lists at once; the groundFires are kept apart and are
            // only used by GetFireCount and IgniteInterior.
            foreach (Station station in new Station[] {engine, lighting, oxygen, reactor, steering, cooling})
            {
                station.Initialize();
                if (station.UsesPower())
                {
                    powerStations.Add(station);
                }

                if (station.CanBreak())
                {
                    breakableStations.Add(station);
                }

                if (station.CanIgnite())
                {
                    flammableStations.Add(station);
                }
            }
        }

        public int GetEngineStrength()
        {
            return engine.ReadStrength();
        }

        public int GetFireCount()
        {
            // Counts burning stations plus burning ground fires.
            return flammableStations.Count(station => station.IsIgnited()) +
                   groundFires.Count(fire => fire.IsIgnited());
        }

        public int GetOxygenConsumption()
        {
            // Each fire consumes one unit, so consumption equals the fire count.
            return GetFireCount();
        }

        public int GetOxygenProduction()
        {
            return oxygen.ReadOxygenProduction();
        }

        public void SetOxygenLevel(float percentage)
        {
            oxygen.UpdateOxygenDisplay(percentage);
        }

        public int GetUsedPower()
        {
            var power = 0;
            foreach (Station station in powerStations)
            {
                power += station.GetCurrentPower();
            }

            return power;
        }

        public int GetAvailablePower()
        {
            return reactor.GetAvailablePower();
        }

        public void UpdatePower()
        {
            // The reactor's output is its truncated health.
            var totalPower = reactor.GetPowerOutput();
            var usedPower = GetUsedPower();
            // Each pass takes one unit from a randomly chosen station that still has power, then
            // re-sums; for example output 3 and usage 5 takes two passes.
            while (usedPower > totalPower)
            {
                var powerDecrementable = new List<Station>();
                foreach (Station station in powerStations)
                {
                    if (station.CanDecreasePower())
                    {
                        powerDecrementable.Add(station);
                    }
                }

                powerDecrementable[random.Next(powerDecrementable.Count)].DecreasePower();
                usedPower = GetUsedPower();
            }
            // The reactor's own power value is overwritten with total usage so its indicator
            // lights show consumption.
            reactor.SetUsedPower(usedPower);
            reactor.UpdatePowerIndicator();
            UpdateAvailablePower(totalPower - usedPower);
        }

        private void UpdateAvailablePower(int availablePower)
        {
            // Stations are only updated when the spare amount changes.
            if (availablePower != lastAvailablePower)
            {
                foreach (Station station in powerStations)
                {
                    station.SetAvailablePower(availablePower);
                }
            
                lastAvailablePower = availablePower;
            }
        }

        public int GetCoolantFlow()
        {
            return cooling.ReadCoolantFlow();
        }

        public void SetTemperature(float percentage)
        {
            temperature.UpdateTemperatureDisplay(percentage);
        }

        public int GetSteeringMovement()
        {
            return steering.ReadMovement();
        }

        public int GetLightLevel()
        {
            return lighting.ReadLightLevel();
        }

        public void SetRepairTimeFactor(float factor) {
            foreach (Station station in breakableStations)
            {
                station.SetRepairTimeFactor(factor);
            }
        }

        /// <summary>
        /// Stations at zero health or below are skipped; if none remain, nothing breaks and no
        /// sound plays.
        /// </summary>
        public void BreakStation()
        {
            var breakableStationRandom = new List<Station>();
            foreach (Station station in breakableStations) {
                if (!station.IsCompletelyBroken())
                {
                    breakableStationRandom.Add(station);
                }
            }

            if (breakableStationRandom.Count == 0)
            {
                return;
            }

            breakableStationRandom[random.Next(breakableStationRandom.Count)].Break();
            BreakSound();
        }

        public void BreakSound()
        {
            breakSounds.Play();
        }

        public void SetExtinguishTimeFactor(float factor)
        {
            foreach (Station station in flammableStations)
            {
                station.SetExtinguishTimeFactor(factor);
            }
        }

        public void IgniteStation()
        {
            var flammableStationsRandom = flammableStations.Where(station => !station.IsIgnited()).ToList();
            // When every flammable station is already burning, nothing ignites and no sound plays.
            if (flammableStationsRandom.Count == 0)
            {
                return;
            }

            flammableStationsRandom[random.Next(flammableStationsRandom.Count)].Ignite();
            IgniteSound();
        }

        public void IgniteInterior()
        {
            var flammableInteriorRandom = groundFires.Where(fire => !fire.IsIgnited()).ToList();
            // When every ground fire is already burning, nothing ignites and no sound plays.
            if (flammableInteriorRandom.Count == 0)
            {
                return;
            }

            flammableInteriorRandom[random.Next(flammableInteriorRandom.Count)].Ignite();
            IgniteSound();
        }

        public void IgniteSound()
        {
            igniteSounds.Play();
        }
    }
}
