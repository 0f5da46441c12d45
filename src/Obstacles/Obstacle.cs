/*
 * Holds one radar obstacle's lane, distance and weight, and redraws it every frame at lane times
 * laneWidth across and distance along y. Its sprite is visible only while that point lies closer
 * than drawDistance to the parent's origin. The manager sets it up through Initialize and moves it
 * with MoveLane and MoveDistance.
 */
using UnityEngine;

namespace Obstacles
{
    public class Obstacle : MonoBehaviour
    {
        public int weight;
    
        private SpriteRenderer spriteRenderer;
        private float laneWidth;
        private float drawDistance;
        private int lane;
        private float distance;

        internal void Initialize(float rotation, float laneWidth, float drawDistance, int currentLane, float currentDistance)
        {
            gameObject.transform.eulerAngles = new Vector3(0, 0, rotation);
            
            this.laneWidth = laneWidth;
            this.drawDistance = drawDistance;
            lane = currentLane;
            distance = currentDistance;
        }
        
        void Start()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            // Hidden until the first Update decides visibility.
            spriteRenderer.enabled = false;
        }

        void Update()
        {
            gameObject.transform.localPosition = new Vector3(lane * laneWidth, distance, 0);
            // For lane 2, width 1.15 and distance -3 the radius is sqrt(2.3² + 3²) ≈ 3.78, so the
            // obstacle shows only if drawDistance exceeds that.
            spriteRenderer.enabled = System.Math.Sqrt(System.Math.Pow(lane * laneWidth, 2) + System.Math.Pow(distance, 2)) < drawDistance;
        }

        public int GetWeight()
        {
            return weight;
        }

        public int GetLane()
        {
            return lane;
        }

        public float GetDistance()
        {
            return distance;
        }

        public void MoveLane(int delta)
        {
            lane += delta;
        }

        public void MoveDistance(float increment)
        {
            distance += increment;
        }
    }
}
