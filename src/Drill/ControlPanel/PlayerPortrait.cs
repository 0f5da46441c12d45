/*
 * Picks one sprite from an ordered list using a health fraction, so the portrait steps from the
 * first sprite at zero health to the last at full health.
 */
using UnityEngine;

namespace Drill.ControlPanel
{
    public class PlayerPortrait : MonoBehaviour
    {
        public Sprite[] portraits;

        private SpriteRenderer portraitRenderer;
        private void Start()
        {
            portraitRenderer = GetComponent<SpriteRenderer>();
        }

        public void UpdatePortrait(float healthPercentage)
        {
            // Rounds up: with 5 sprites and 0.6 health, ceil(4 * 0.6) = ceil(2.4) = 3; the index
            // stays in range only for fractions from 0 to 1.
            portraitRenderer.sprite = portraits[
                (int) System.Math.Ceiling((portraits.Length - 1) * healthPercentage)
            ];
        }
    }
}
