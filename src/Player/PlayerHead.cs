/*
 * Tracks whether something is above the player by counting overlapping Wall triggers, in the same
 * way the feet track the ground. Contact sets the roofed state at once, and after the last wall is
 * left the state is cleared only once coyoteTime seconds pass without new contact.
 */
using UnityEngine;

namespace Player
{
    public class PlayerHead : MonoBehaviour
    {
        public Player player;
        public float coyoteTime;

        private bool floating;
        private float floatTime;
        private int wallCount;
    
        void Update()
        {
            if (floating)
            {
                floatTime += Time.deltaTime;
                if (floatTime > coyoteTime)
                {
                    UpdateRoofed(false);
                }
            }
        }
    
        void StartFloating()
        {
            floating = true;
            floatTime = 0;
        }

        void UpdateRoofed(bool roofed)
        {
            player.SetRoofed(roofed);
            floating = false;
        }
        
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Wall"))
            {
                wallCount++;

                // The player is only told when the state changes, but any running grace period is
                // stopped.
                if (! player.IsRoofed())
                {
                    UpdateRoofed(true);
                }
                floating = false;
                floatTime = 0;
            }
        }
    
        void OnTriggerExit2D(Collider2D other)
        {
            if (other.CompareTag("Wall"))
            {
                wallCount--;

                // Leaving one of several overlapping walls keeps the player roofed.
                if (player.IsRoofed() && wallCount == 0)
                {
                    StartFloating();
                }
            }
        }
    }
    
}
