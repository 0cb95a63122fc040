using UnityEngine;
using System.Collections.Generic;

namespace Gameplay
{
    /// <summary>
    /// Pre-instantiates ground pieces at Awake so none are created during play.
    /// </summary>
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
            // Pool sizes are fixed: 10, 8 and 5 of the three ground types.
            for (int i = 0; i < 10; i++)
            {
                GameObject f = Instantiate(highGround1);
                poolHighGround1.Add(f.transform);
            }

            for (int i = 0; i < 8; i++)
            {
                GameObject f = Instantiate(highGround2);
                poolHighGround2.Add(f.transform);
            }

            for (int i = 0; i < 5; i++)
            {
                GameObject f = Instantiate(highGround3);
                poolHighGround3.Add(f.transform);
            }
        }
    }
}
