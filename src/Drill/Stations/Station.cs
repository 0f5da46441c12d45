/*
 * Shared base for every drill station, combining health with repair, fire with extinguishing, a
 * power level with indicator lights, and player interaction hooks. Update runs each frame in a
 * fixed order: interaction cooldown, repair progress, fire damage or extinguishing, then the
 * subclass StationUpdate. Health is a float so repair and fire can change it gradually, while
 * power checks use its truncated value. Because of this, damage pulls power down one step per
 * frame until power no longer exceeds health. Subclasses react to input through the protected
 * Interact hooks and start cooldowns with SetInteractCooldown.
 */
using UnityEngine;

namespace Drill.Stations
{
    public abstract class Station : MonoBehaviour
    {
        [Header("Station interactivity options")]
        public bool repairEnabled;
        public bool interactEnabled;
        public bool powerEnabled;
        public bool fireEnabled;

        [Header("Repairs")]
        public int maxHealth = 5;

        public int startHealth = 1;
        public float repairTime = 1.0f;
        
        /// <summary>
        /// Starts at 0 until Initialize sets it to startHealth.
        /// </summary>
        private float currentHealth;
        private float repairTimeFactor = 1.0f;
        private float repairStrength = 1.0f;
        /// <summary>
        /// Health when the current repair began, restored by Cancel.
        /// </summary>
        private float repairStartHealth;

        [Header("Fire")]
        public float fireDamage = 1.0f;
        public float extinguishTime = 1.0f;
        
        private float fireDamageFactor = 1.0f;
        private float extinguishTimeFactor = 1.0f;
        private float timeExtinguishing;
        private float extinguishStrength = 1.0f;
        public GameObject fireParticles;

        [Header("Power")]
        public int maxPower;
        public int startPower;

        private int currentPower;
        /// <summary>
        /// Spare reactor power pushed in by the drill; CanIncreasePower allows raises only while it
        /// is above zero.
        /// </summary>
        private int availablePower;

        [System.Serializable]
        public struct PowerIndicator
        {
            public SpriteRenderer spriteRenderer;
            public Sprite greenLight;
            public Sprite redLight;
        } 
        public PowerIndicator[] powerIndicators;

        [Header("Player use")]
        public string playerAnimation;

        public Sprite popupPanel;
        public Sprite popupArrow1;
        public Sprite popupArrow2;

        public float interactionCooldown;
        /// <summary>
        /// Counts down only while interactionCooldownRunning is true.
        /// </summary>
        private float interactionCooldownTimer;
        private bool interactionCooldownRunning;
        
        private bool interacting;
        private bool repairing;
        private bool extinguishing;
        private bool onFire;

        public void Initialize()
        {
            // Must run before use; the drill calls it during its own Initialize.
            currentPower = startPower;
            currentHealth = startHealth;
        }

        void Update()
        {
            if (interactionCooldownRunning)
            {
                interactionCooldownTimer -= Time.deltaTime;
            }
            // Reaching zero ends the cooldown once and calls FinishInteractCooldown, which
            // subclasses override.
            if (interactionCooldownTimer <= 0 && interactionCooldownRunning)
            {
                interactionCooldownTimer = 0;
                interactionCooldownRunning = false;
                FinishInteractCooldown();
            }
            
            if (repairing)
            {
                Repairing();
            }

            // Fire is ignored for stations that do not allow it, and while someone is
            // extinguishing, the station takes no fire damage.
            if (onFire && fireEnabled)
            {
                if (extinguishing)
                {
                    Extinguishing();
                }
                else
                {
                    FireDamage();
                }
            }

            StationUpdate();
        }

        protected virtual void StationUpdate() { }

        public void Cancel()
        {
            // A cancelled repair loses all its progress, since health goes back to its value at
            // RepairStart.
            if (repairing)
            {
                currentHealth = repairStartHealth;
            }

            repairing = false;
            interacting = false;
            extinguishing = false;
        }

        public bool CanBreak() {
            return repairEnabled;
        }
        
        public bool IsBroken()
        {
            // Broken means below the starting health, not below maximum, so a station with
            // startHealth 1 counts as broken only under 1.
            return currentHealth < startHealth;
        }

        public bool IsCompletelyBroken()
        {
            return currentHealth <= 0;
        }

        public void Break()
        {
            currentHealth -= 1;
            // Losing one health also drops one power step when power would otherwise reach the new
            // health; for example health 3 to 2 with power 2 drops power to 1.
            if (powerEnabled && currentPower >= currentHealth && CanDecreasePower())
            {
                DecreasePower();
            }
        }

        public bool IsRepairing()
        {
            return repairing;
        }

        public void RepairStart()
        {
            repairing = true;
            repairStartHealth = currentHealth;
        }

        private void Repairing()
        {
            // repairTime multiplies the rate here; with all factors at 1, repair gains one health
            // per second, so going from 1 to 5 takes about 4 seconds.
            currentHealth += Time.deltaTime * repairTime * repairTimeFactor * repairStrength;
            UpdatePowerIndicator();
            // Repair always ends at exactly maxHealth, clamping any overshoot.
            if (currentHealth >= maxHealth)
            {
                RepairingFinish();
            }
        }

        private void RepairingFinish()
        {
            currentHealth = maxHealth;
            repairing = false;
        }

        public void SetRepairTimeFactor(float factor)
        {
            repairTimeFactor = factor;
        }

        public void SetRepairStrength(float strength)
        {
            repairStrength = strength;
        }

        public int GetMaxHealth()
        {
            return maxHealth;
        }

        public int GetCurrentHealth()
        {
            return (int)currentHealth;
        }

        public bool CanIgnite() {
            return fireEnabled;
        }

        public bool IsIgnited()
        {
            return onFire;
        }

        public void Ignite(bool onFire = true)
        {
            this.onFire = onFire;
            fireParticles.SetActive(onFire);
        }

        public void Extinguish()
        {
            Ignite(false);
        }

        public bool IsExtinguishing()
        {
            return extinguishing;
        }

        public void ExtinguishStart()
        {
            timeExtinguishing = 0;
            extinguishing = true;
        }

        private void Extinguishing()
        {
            timeExtinguishing += Time.deltaTime;
            // The threshold is the product of the three values; with extinguishTime 2, factor 1
            // and strength 0.5 the fire goes out after 1 second.
            if (timeExtinguishing >= extinguishTime * extinguishTimeFactor * extinguishStrength)
            {
                ExtinguishFinish();
            }
        }

        private void ExtinguishFinish()
        {
            Extinguish();
            extinguishing = false;
            // Rounds health up, so 2.3 becomes 3 once the fire is out.
            currentHealth = Mathf.CeilToInt(currentHealth);
        }

        public void SetExtinguishTimeFactor(float factor)
        {
            extinguishTimeFactor = factor;
        }

        private void FireDamage() {
            // Health never drops below 0; with fireDamage 1 and factor 1 it loses one point per
            // second.
            currentHealth = Mathf.Max(currentHealth - fireDamage * fireDamageFactor * Time.deltaTime, 0);
            // Drops at most one power step per frame while power exceeds truncated health.
            if (UsesPower() && CanDecreasePower() && GetCurrentPower() > GetCurrentHealth())
            {
                DecreasePower();
            }
        }

        public void SetFireDamageFactor(float factor) {
            fireDamageFactor = factor;
        }

        public void SetExtinguishStrength(float strength)
        {
            extinguishStrength = strength;
        }

        /// <summary>
        /// Subclasses call this to start a countdown that ends in FinishInteractCooldown.
        /// </summary>
        protected void SetInteractCooldown(float time)
        {
            interactionCooldownTimer = time;
            interactionCooldownRunning = true;
        }

        protected virtual void FinishInteractCooldown() {}
        
        public bool CanInteract()
        {
            return interactEnabled;
        }

        /// <summary>
        /// UseStart, UseFinish and UseCancel set the interacting flag that IsOccupied reports and
        /// then call the matching hook.
        /// </summary>
        public void UseStart() {
            interacting = true;
            InteractStart();
        }

        public void UseFinish() {
            interacting = false;
            InteractFinish();
        }

        public void UseCancel() {
            interacting = false;
            InteractCancel();
        }

        public void Using(bool left, bool right, bool up, bool down) {
            Interacting(left, right, up, down);
        }

        protected virtual void InteractStart() { }
        protected virtual void InteractFinish() { }
        protected virtual void InteractCancel() { }
        protected virtual void Interacting(bool left, bool right, bool up, bool down) { }

        public bool IsOccupied()
        {
            // A station is busy while any player is using, repairing or extinguishing it.
            return interacting || repairing || extinguishing;
        }

        public string GetPlayerAnimation()
        {
            return playerAnimation;
        }

        public Sprite GetPopupPanel()
        {
            return popupPanel;
        }

        public Sprite GetPopupArrow1()
        {
            return popupArrow1;
        }

        public Sprite GetPopupArrow2()
        {
            return popupArrow2;
        }

        public bool PopupEnabled()
        {
            // The popup is shown only when a panel sprite is assigned.
            return popupPanel != null;
        }

        /// <summary>
        /// By default the arrows show whether power can go up or down.
        /// </summary>
        public virtual bool PopupArrow1Enabled() {
            return CanIncreasePower();
        }

        public virtual bool PopupArrow2Enabled() {
            return CanDecreasePower();
        }

        public bool UsesPower()
        {
            return powerEnabled;
        }

        public void SetAvailablePower(int power)
        {
            availablePower = power;
        }

        public bool CanIncreasePower()
        {
            // Power can only rise while spare reactor power exists, and it stays below both the
            // truncated health and maxPower.
            return availablePower > 0 && currentPower < GetCurrentHealth() && currentPower < maxPower;
        }

        public bool CanDecreasePower()
        {
            return currentPower > 0;
        }

        /// <summary>
        /// Sets power directly with no limit checks; the drill uses it on the reactor to show total
        /// usage.
        /// </summary>
        public void SetUsedPower(int power)
        {
            currentPower = power;
        }

        public void IncreasePower()
        {
            currentPower += 1;
            UpdatePowerIndicator();
        }


        public void DecreasePower()
        {
            currentPower -= 1;
            UpdatePowerIndicator();
        }

        public int GetCurrentPower()
        {
            return currentPower;
        }

        public int GetAvailablePower()
        {
            return availablePower;
        }

        public int GetMaxPower()
        {
            return maxPower;
        }

        public void UpdatePowerIndicator()
        {
            // Slots below the current power are green, slots below truncated health are hidden,
            // and the rest are red; with power 2, health 3 and five slots that gives green, green,
            // hidden, red, red.
            for (var i = 0; i < powerIndicators.Length; i++)
            {
                if (i < currentPower)
                {
                    powerIndicators[i].spriteRenderer.sprite = powerIndicators[i].greenLight;
                    powerIndicators[i].spriteRenderer.enabled = true;
                }
                else if (i < GetCurrentHealth())
                {
                    powerIndicators[i].spriteRenderer.enabled = false;
                }
                else
                {
                    powerIndicators[i].spriteRenderer.sprite = powerIndicators[i].redLight;
                    powerIndicators[i].spriteRenderer.enabled = true;
                }
            }
        }
    }
}
