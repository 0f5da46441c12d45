/*
 * Turns left and right input into a steering count and a handle animation. Each step moves the
 * handle to its left or right sprite and starts a cooldown whose end returns it to the center
 * sprite. ReadMovement returns the net steps since the last read and clears them.
 */
using UnityEngine;

namespace Drill.Stations
{
    public class Steering : Station
    {
        [Header("Steering")]
        public Sprite[] handlePositions;

        private SpriteRenderer handleRenderer;
        private int movement;
        
        private void Start()
        {
            handleRenderer = GetComponent<SpriteRenderer>();
        }

        protected override void Interacting(bool left, bool right, bool up, bool down)
        {
            // Right wins when both directions are pressed.
            if (right)
            {
                movement += 1;
                // Handle sprites are indexed 0 for left, 1 for center and 2 for right, so at least
                // three are needed.
                SetHandlePosition(2);
                SetInteractCooldown(interactionCooldown);
            }
            else if (left)
            {
                movement -= 1;
                SetHandlePosition(0);
                SetInteractCooldown(interactionCooldown);
            }
        }

        protected override void FinishInteractCooldown()
        {
            SetHandlePosition(1);
        }

        /// <summary>
        /// Both arrows always show, since steering does not depend on power.
        /// </summary>
        public override bool PopupArrow1Enabled() {
            return true;
        }
        
        public override bool PopupArrow2Enabled() {
            return true;
        }

        private void SetHandlePosition(int position)
        {
            handleRenderer.sprite = handlePositions[position];
        }

        public int ReadMovement()
        {
            var movement = this.movement;
            this.movement = 0;
            return movement;
        }
    }
}
