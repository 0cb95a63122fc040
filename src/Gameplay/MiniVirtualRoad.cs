/*
 * Moves a UI marker along a mini road to show the hero's progress through the stage. DoMove sets
 * the world distance for the current stage, and Update scales the hero's x offset into the road's
 * pixel width. Game states switch the tracking on and off. SWITCHSTAGE resets the marker, and
 * DoMove must be called again to set a new scale.
 */
using UnityEngine;
using System.Collections;

namespace Gameplay
{
    public class MiniVirtualRoad : MonoBehaviour
    {
        private float miniRoadLength,   //The length of mini road. It Is constant
                      realityLength;    //The length as maps
        /// <summary>
        /// UI width per world unit. It is 0 until DoMove runs, which keeps the marker at 0.
        /// </summary>
        private float stageLengthFactor;
        private float anchorePosionX;
        private Transform playerTrans;
        private bool finishedStage;
        private float rStartWaypoint;
        public RectTransform rectTransform;

        void Awake()
        {
            GameStateManager.gameStateChanged += GameStateCallback;
            StartCoroutine(GetPlayerTransform());
            // The road width comes from this object's own RectTransform, while the marker moved in
            // Update is the separate rectTransform field.
            miniRoadLength = GetComponent<RectTransform>().rect.width;
        }

        void Update()
        {
            // With a 380-wide road and 10 grounds left, the factor is 380 / 190 = 2. Being 95
            // units past the start puts the marker at 190, halfway along.
            anchorePosionX = stageLengthFactor * (playerTrans.position.x - rStartWaypoint);

            // Once past the end, tracking stops and the finished flag keeps START and
            // COMEOUTPORTAL from turning it back on.
            if (anchorePosionX > miniRoadLength)
            {
                enabled = false;
                finishedStage = true;
            }

            rectTransform.anchoredPosition3D = new Vector3(anchorePosionX, 0, 0);
        }

        public void DoMove(int nGroundLeft)
        {
            // Each remaining ground is counted as 19 world units.
            realityLength = nGroundLeft * 19f;
            rStartWaypoint = playerTrans.position.x;
            stageLengthFactor = miniRoadLength / realityLength;
            
        }

        void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.START:
                    if (!finishedStage)
                        enabled = true;
                    break;
                case GameState.LOSE:
                    enabled = false;
                    break;
                case GameState.SWITCHSTAGE:
                    // A new stage clears the finished flag but doesn't enable tracking; the next
                    // START or COMEOUTPORTAL does that.
                    rectTransform.anchoredPosition3D = Vector3.zero;
                    finishedStage = false;
                    break;
                case GameState.COMEOUTPORTAL:
                    if (!finishedStage)
                        enabled = true;
                    break;
                default:
                    break;
            }
        }


        IEnumerator GetPlayerTransform()
        {
            while (playerTrans == null)
            {
                try
                {
                    // When no PlayerMovement exists yet, the cast yields null and .transform
                    // throws. The empty catch swallows that, and the loop tries again after the
                    // next fixed update.
                    playerTrans = ((PlayerMovement)FindObjectOfType(typeof(PlayerMovement))).transform;
                }
                catch
                {
                }

                if (playerTrans == null)
                    yield return new WaitForFixedUpdate();
                else
                    break;
            }
        }
    }
}
