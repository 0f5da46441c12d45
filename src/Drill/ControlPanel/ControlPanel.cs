/*
 * Acts as the single entry point that game logic calls to update the control-panel display: depth,
 * pace, integrity, per-player health portraits and status warnings are each forwarded to the
 * matching display component. The panel itself counts elapsed time every frame and shows it as
 * minutes and seconds. Each warning method adds its status while active is true and removes it
 * otherwise.
 */
using System;
using UnityEngine;

namespace Drill.ControlPanel
{
    public class ControlPanel : MonoBehaviour
    {
        public StatusDisplay statusDisplay;
        public DepthMeter depthMeter;
        public MeterValues meterValues;
        
        /// <summary>
        /// Pairs a player name with the portrait that SetHealth updates for that player.
        /// </summary>
        [Serializable]
        public struct PlayerHealthPortrait
        {
            public string player;
            public PlayerPortrait portrait;
        }
        public PlayerHealthPortrait[] playerPortraits;

        private float duration;

        void Update()
        {
            // Elapsed time keeps growing from zero; for example 125.7 seconds gives 2 minutes and
            // 5 seconds, shown as "02 : 05".
            duration += Time.deltaTime;
            var minutes = (int)(duration / 60);
            var seconds = (int)(duration % 60);
            meterValues.SetTime($"{minutes,2:00} : {seconds,2:00}");
        }

        public void SetDepth(float percentage)
        {
            depthMeter.UpdateDepthIndicator(percentage);
        }

        public void SetPace(float pace)
        {
            meterValues.SetPace(pace);
        }
        
        public void SetIntegrity(int integrity)
        {
            meterValues.SetIntegrity(integrity);
        }

        public void SetHealth(string player, float health)
        {
            // Every entry whose name matches is updated, so duplicate names all change, and an
            // unknown name changes nothing.
            foreach (PlayerHealthPortrait playerPortrait in playerPortraits)
            {
                if (playerPortrait.player == player)
                {
                    playerPortrait.portrait.UpdatePortrait(health);
                }
            }
        }

        public void WarningLowIntegrity(bool active)
        {
            if (active)
            {
                statusDisplay.AddWarning(Status.LowIntegrity);
            }
            else
            {
                statusDisplay.RemoveWarning(Status.LowIntegrity);
            }
        }
        
        public void WarningLowOxygen(bool active)
        {
            if (active)
            {
                statusDisplay.AddWarning(Status.LowOxygen);
            }
            else
            {
                statusDisplay.RemoveWarning(Status.LowOxygen);
            }
        }
        
        public void WarningLowPower(bool active)
        {
            if (active)
            {
                statusDisplay.AddWarning(Status.LowPower);
            }
            else
            {
                statusDisplay.RemoveWarning(Status.LowPower);
            }
        }
        
        public void WarningHighTemperature(bool active)
        {
            if (active)
            {
                statusDisplay.AddWarning(Status.HighTemperature);
            }
            else
            {
                statusDisplay.RemoveWarning(Status.HighTemperature);
            }
        }
    }
}
