/*
 * Instantiates fixed pools of three high-ground prefabs when the object wakes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gameplay
{
    public class HighGroundManager : MonoBehaviour
    {
        public GameObject highGround1;
        public GameObject highGround2;
        public GameObject highGround3;

        public List<Transform> poolHighGround1;
        public List<Transform> poolHighGround2;
        public List<Transform> poolHighGround3;

        void Awake()
        {
            GenerateHighGround();
        }

        void GenerateHighGround()
        {
            // Pool sizes are 10, 8 and 5. Instances are created at scene root and kept in the
            // public lists.
            for (int i = 0; i < 10; i++)
            {
                poolHighGround1.Add(Instantiate(highGround1).transform);
            }

            for (int i = 0; i < 8; i++)
            {
                poolHighGround2.Add(Instantiate(highGround2).transform);
            }

            for (int i = 0; i < 5; i++)
            {
                poolHighGround3.Add(Instantiate(highGround3).transform);
            }
        }
    }
}
