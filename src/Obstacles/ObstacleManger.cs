/*
 * Spawns obstacles in random lanes ahead of the drill, moves them as the drill steers and digs,
 * and reports the total weight of those it hits. The drill stays at lane 0 and distance 0.
 * Sideways movement shifts every obstacle the other way, depth movement pushes them along, and an
 * obstacle hits when it crosses distance 0 in lane 0. Hit obstacles and those past
 * spawningDistance are destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Obstacles
{
    public class ObstacleManger : MonoBehaviour
    {
        public float displayDistance;
        public float radarDistanceFactor;
        public float spawningDistance;
        public int spawningLanes;
        public Obstacle[] obstacleVariants;
        public float laneWidth = 1.15f;
        
        private readonly List<Obstacle> obstacles = new List<Obstacle>();
        private readonly List<Obstacle> destructionQueue = new List<Obstacle>();
        private readonly System.Random random = new System.Random();

        public void CreateObstacle()
        {
            // The copy becomes a child of this object while keeping its world placement.
            var obstacle = Instantiate(
                obstacleVariants[random.Next(obstacleVariants.Length)],
                gameObject.transform,
                true
            );
            
            // Lanes run from -spawningLanes to spawningLanes inclusive, and the obstacle starts at
            // -spawningDistance with a random rotation.
            obstacle.Initialize(
                (float)(random.NextDouble() * 360),
                laneWidth,
                displayDistance,
                random.Next(-spawningLanes, spawningLanes + 1),
                -spawningDistance
            );
            obstacle.gameObject.SetActive(true);
            
            obstacles.Add(obstacle);
        }

        public int GetCollision(int drillLaneMovement, float drillDepthMovement)
        {
            // With no depth movement nothing moves at all, not even sideways.
            if (Math.Abs(drillDepthMovement) <= 0)
            {
                return 0;
            }

            var collisionWeight = 0;
            
            foreach (Obstacle obstacle in obstacles)
            {
                if (drillLaneMovement != 0)
                {
                    obstacle.MoveLane(-drillLaneMovement);
                }

                var previousDistance = obstacle.GetDistance();
                obstacle.MoveDistance(drillDepthMovement * radarDistanceFactor);
                var currentDistance = obstacle.GetDistance();
                
                // The crossing must be strict: with radarDistanceFactor 1, distance -0.2 and
                // movement 0.5 reaches 0.3 and hits, but landing exactly on 0 does not.
                if (obstacle.GetLane() == 0 && previousDistance < 0 && currentDistance > 0)
                {
                    collisionWeight += obstacle.GetWeight();
                    destructionQueue.Add(obstacle);
                }
                else if (currentDistance > spawningDistance)
                {
                    destructionQueue.Add(obstacle);
                }
            }

            // Removal waits until after the loop because the list cannot change while it is being
            // enumerated.
            foreach (Obstacle obstacle in destructionQueue)
            {
                Destroy(obstacle.gameObject);
                obstacles.Remove(obstacle);
            }
            destructionQueue.Clear();

            return collisionWeight;
        }
        
    }
}
