/*
 * Tracks whether the player stands on something by counting overlapping Wall triggers. Touching a
 * wall grounds the player at once. When the last wall is left, grounding is kept for a grace
 * period of coyoteTime seconds before being cleared, and touching a wall again cancels it.
 */
using UnityEngine;

namespace Player
{
    public class PlayerFeet : MonoBehaviour
    {
        public Player player;
        public float coyoteTime;

        private bool falling;
        private float fallTime;
        private int wallCount;
    
        void Update()
        {
            if (falling)
            {
                fallTime += Time.deltaTime;
                // With coyoteTime 0.1, the player stays grounded for just over 0.1 seconds after
                // leaving the last wall.
                if (fallTime > coyoteTime)
                {
                    UpdateGrounded();
                }
            }
        }
    
        void StartFalling()
        {
            falling = true;
            fallTime = 0;
        }

        void UpdateGrounded()
        {
            player.SetGrounded(false);
            falling = false;
        }
        
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Wall"))
            {
                wallCount++;

                // Only touches the player when the state actually changes, but a running grace
                // period always stops.
                if (! player.IsGrounded())
                {
                    player.SetGrounded(true);
                }
                falling = false;
                fallTime = 0;
            }
        }
    
        void OnTriggerExit2D(Collider2D other)
        {
            if (other.CompareTag("Wall"))
            {
                wallCount--;

                // Only leaving the last overlapping wall starts the grace period, so leaving one
                // of two walls keeps the player grounded.
                if (player.IsGrounded() && wallCount == 0)
                {
                    StartFalling();
                }
            }
        }
    }
    
}
