/*
 * Routes the player body's 2D trigger contacts to the player by tag: stations and ground fires
 * both enter or leave as stations, item triggers pass along an Item, and fire zones mark entering
 * or leaving fire. Colliders with other tags are ignored.
 */
using UnityEngine;
using Drill.Stations;

namespace Player
{
    public class PlayerBody : MonoBehaviour
    {
        public Player player;

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Station"))
            {
                player.EnterStation(other);
            }
            else if (other.CompareTag("ItemTrigger"))
            {
                // The Item is looked up on the trigger's parent object, not on the trigger itself.
                player.EnterItem(other.transform.parent.GetComponent<Item>());
            }
            else if (other.CompareTag("GroundFire"))
            {
                player.EnterStation(other);
            }
            else if (other.CompareTag("Fire"))
            {
                player.EnterFire();
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.CompareTag("Station"))
            {
                player.LeaveStation(other);
            }
            else if (other.CompareTag("ItemTrigger"))
            {
                player.LeaveItem(other.transform.parent.GetComponent<Item>());
            }
            else if (other.CompareTag("GroundFire"))
            {
                player.LeaveStation(other);
            }
            else if (other.CompareTag("Fire"))
            {
                player.ExitFire();
            }
        }
    }
}
