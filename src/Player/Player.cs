/*
 * Runs one crew member per frame: fire damage and health reporting first, then death, then either
 * walking or holding a station. The public Enter, Leave, Fire and Set methods let other components
 * report what the player overlaps. That report feeds the station stack, the item in reach, the
 * fire count and the grounded and roofed flags. A press of the use button starts a use only when
 * nothing is in use, and the use lasts while the button is held. Releasing the button finishes it,
 * while death or leaving the station interrupts it through StopUsing.
 */
using Drill.ControlPanel;
using Drill.Stations;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// A crew member. It walks and jumps, uses, repairs or extinguishes the station it stands at,
    /// carries an item, and loses health while it stands in fire.
    /// </summary>
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// The name that its ControlPanel portrait is matched by.
        /// </summary>
        public string playerName;
        public ControlPanel controlPanel;

        [Header("Buttons")]
        public string leftButton;
        public string rightButton;
        public string upButton;
        public string downButton;
        public string useButton;

        [Header("Movement")]
        public float speed;
        public float jumpSpeed;

        [Header("Health")]
        public float maxHealth;
        /// <summary>
        /// Health lost per second while standing in fire.
        /// </summary>
        public float fireDamage;

        [Header("Popup")]
        public SpriteRenderer popupPanel;
        public SpriteRenderer popupArrow1;
        public SpriteRenderer popupArrow2;

        public Animator animator;

        private Rigidbody2D body;
        /// <summary>
        /// Holds the stations the player overlaps. Current gives the one the player acts on.
        /// </summary>
        private readonly StationStack stations = new StationStack();
        /// <summary>
        /// This stays non-null from a successful Use until StopUsing, and while it is set the
        /// player does not walk.
        /// </summary>
        private Station usedStation;
        /// <summary>
        /// True only for a plain use started with UseStart and false for a repair or extinguishing.
        /// StopUsing uses it to choose between Cancel and UseCancel or UseFinish.
        /// </summary>
        private bool interacting;
        private Item itemInReach;
        private Item carriedItem;
        /// <summary>
        /// Counts overlapping fires. Any positive count deals damage, so EnterFire and ExitFire
        /// must come in pairs.
        /// </summary>
        private int fireCount;
        private float health;
        private bool grounded;
        private bool roofed;

        private void Start()
        {
            body = GetComponent<Rigidbody2D>();
            health = maxHealth;
            HidePopup();
        }

        private void Update()
        {
            if (fireCount > 0)
            {
                // Health is floored at 0. With 100 health and fireDamage 10, it lasts 10 s in
                // fire.
                health = Mathf.Max(health - fireDamage * Time.deltaTime, 0);
            }
            // The portrait is updated every frame, including after death.
            controlPanel.SetHealth(playerName, health / maxHealth);

            if (health <= 0)
            {
                // A dead player's use is interrupted and its horizontal speed is zeroed, but its
                // vertical speed is kept so it still falls.
                StopUsing(true);
                body.velocity = new Vector2(0, body.velocity.y);
                return;
            }

            // A use starts only on the frame the button goes down. Holding the button afterwards
            // keeps that use going through the branch below.
            if (usedStation == null && Input.GetButtonDown(useButton))
            {
                Use();
            }

            if (usedStation == null)
            {
                Walk();
            }
            else if (Input.GetButton(useButton))
            {
                // The player is held in place horizontally while using, but vertical movement is
                // left alone.
                body.velocity = new Vector2(0, body.velocity.y);
                if (interacting)
                {
                    // Each direction counts only on the frame its button is pressed.
                    usedStation.Using(
                        Input.GetButtonDown(leftButton),
                        Input.GetButtonDown(rightButton),
                        Input.GetButtonDown(upButton),
                        Input.GetButtonDown(downButton)
                    );
                }
                // The popup is refreshed every frame because the station's sprites and arrows can
                // change while it is used.
                ShowPopup();
            }
            else
            {
                // Releasing the use button ends the use as not interrupted.
                StopUsing(false);
            }
        }

        private void Walk()
        {
            var velocity = body.velocity;
            // Left wins when both direction buttons are held.
            velocity.x = Input.GetButton(leftButton) ? -speed : Input.GetButton(rightButton) ? speed : 0;
            // A jump needs the press frame, ground under the feet and no roof overhead.
            if (Input.GetButtonDown(upButton) && grounded && !roofed)
            {
                velocity.y = jumpSpeed;
            }
            body.velocity = velocity;
        }

        /// <summary>
        /// At a free station: extinguish it if it burns, else repair it if it is broken, else use
        /// it. With no station: drop the carried item, else pick up the one in reach.
        /// </summary>
        private void Use()
        {
            // A station in reach takes precedence, and items are dropped or picked up only when no
            // station is current.
            var station = stations.Current();
            if (station == null)
            {
                if (carriedItem != null)
                {
                    // The dropped item is unparented and stays where it is.
                    carriedItem.transform.SetParent(null);
                    carriedItem = null;
                }
                else if (itemInReach != null)
                {
                    carriedItem = itemInReach;
                    carriedItem.transform.SetParent(transform);
                    // A picked-up item snaps to the player's origin and then moves with the
                    // player.
                    carriedItem.transform.localPosition = Vector3.zero;
                }
                return;
            }

            if (station.IsOccupied())
            {
                return;
            }

            if (station.IsIgnited())
            {
                // Without a tool the strength is 1. The scene's wrench gives extinguishing 0.5 and
                // repair 2.
                station.SetExtinguishStrength(carriedItem != null ? carriedItem.extinguishStrength : 1);
                station.ExtinguishStart();
            }
            else if (station.IsBroken() && station.CanBreak())
            {
                station.SetRepairStrength(carriedItem != null ? carriedItem.repairStrength : 1);
                station.RepairStart();
            }
            else if (station.CanInteract())
            {
                station.UseStart();
                interacting = true;
            }
            else
            {
                // When nothing applies, usedStation stays null and the player keeps walking.
                return;
            }

            usedStation = station;
            // The animation is turned on only after a use has started.
            animator.SetBool(station.GetPlayerAnimation(), true);
        }

        /// <summary>
        /// Ends the use of the station. An interrupted use is cancelled, and a repair or
        /// extinguishing that is not finished is cancelled too.
        /// </summary>
        private void StopUsing(bool interrupted)
        {
            if (usedStation == null)
            {
                return;
            }

            if (!interacting)
            {
                usedStation.Cancel();
            }
            else if (interrupted)
            {
                usedStation.UseCancel();
            }
            else
            {
                usedStation.UseFinish();
            }

            // The animation is turned off before usedStation is cleared, because its name comes
            // from the station.
            animator.SetBool(usedStation.GetPlayerAnimation(), false);
            HidePopup();
            usedStation = null;
            interacting = false;
        }

        private void ShowPopup()
        {
            // Each arrow shows only when the popup itself is enabled.
            var popup = usedStation.PopupEnabled();
            popupPanel.sprite = usedStation.GetPopupPanel();
            popupPanel.enabled = popup;
            popupArrow1.sprite = usedStation.GetPopupArrow1();
            popupArrow1.enabled = popup && usedStation.PopupArrow1Enabled();
            popupArrow2.sprite = usedStation.GetPopupArrow2();
            popupArrow2.enabled = popup && usedStation.PopupArrow2Enabled();
        }

        private void HidePopup()
        {
            popupPanel.enabled = false;
            popupArrow1.enabled = false;
            popupArrow2.enabled = false;
        }

        public Station CurrentStation()
        {
            return stations.Current();
        }

        public void EnterStation(Collider2D other)
        {
            stations.Add(other.GetComponent<Station>());
        }

        public void LeaveStation(Collider2D other)
        {
            var station = other.GetComponent<Station>();
            // The station is removed only after its use is interrupted, so a use never outlives
            // the player's overlap with it.
            if (station == usedStation)
            {
                StopUsing(true);
            }
            stations.Remove(station);
        }

        public void EnterItem(Item item)
        {
            itemInReach = item;
        }

        public void LeaveItem(Item item)
        {
            // The reference is cleared only if it is the same item, so leaving a different item
            // keeps the one still in reach.
            if (itemInReach == item)
            {
                itemInReach = null;
            }
        }

        public void EnterFire()
        {
            fireCount++;
        }

        public void ExitFire()
        {
            fireCount--;
        }

        public void SetGrounded(bool grounded)
        {
            this.grounded = grounded;
        }

        public bool IsGrounded()
        {
            return grounded;
        }

        public void SetRoofed(bool roofed)
        {
            this.roofed = roofed;
        }

        public bool IsRoofed()
        {
            return roofed;
        }
    }
}
