/*
 * Turns player pumping into coolant flow: each Interacting call adds one unit of flow and advances
 * a pump animation every pumpSpeed calls. Starting interaction plays the attached audio, while
 * finishing or cancelling stops it and resets the pump to its first sprite. ReadCoolantFlow
 * returns the units gathered since the last read and clears them.
 */
using UnityEngine;

namespace Drill.Stations
{
    public class Cooling : Station
    {
        public int pumpSpeed;
        public Sprite[] pumpSprites;

        private int coolantFlow;
        private SpriteRenderer pumpRenderer;
        private int pumpSpriteIndex;
        private int pumpTimer;
        private AudioSource audioEffect;
        
        private void Start()
        {
            pumpRenderer = GetComponent<SpriteRenderer>();
            audioEffect = GetComponent<AudioSource>();
            UpdatePump(0);
        }

        protected override void InteractStart()
        {
            audioEffect.Play();
        }

        protected override void InteractFinish()
        {
            audioEffect.Stop();
            UpdatePump(0);
        }

        protected override void InteractCancel()
        {
            InteractFinish();
        }

        protected override void Interacting(bool left, bool right, bool up, bool down)
        {
            coolantFlow += 1;
            
            pumpTimer += 1;
            // With pumpSpeed 4, the sprite advances on every fourth pumping call and wraps to the
            // first sprite after the last.
            if (pumpTimer == pumpSpeed) {
                pumpTimer = 0;
                UpdatePump((pumpSpriteIndex + 1) % pumpSprites.Length);
            }
        }

        private void UpdatePump(int index)
        {
            pumpSpriteIndex = index;
            pumpRenderer.sprite = pumpSprites[pumpSpriteIndex];
        }

        public int ReadCoolantFlow()
        {
            var flow = coolantFlow;
            coolantFlow = 0;
            return flow;
        }
    }
}
