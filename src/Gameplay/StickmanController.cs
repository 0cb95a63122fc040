/*
 * Drives the player hero through a state machine. Awake builds one instance of every state, each
 * holding this controller. Update forwards every frame to the current state, and so do jump,
 * attack, skill and swipe-end inputs. States switch the hero by assigning CurrentState and calling
 * back into the attack, jump and animation helpers here, sharing jumped1 and jumped2 as the
 * double-jump record. Game state events from GameStateManager start the run, kill, revive or
 * freeze the hero, using the animator, movement and input that CacheComponents fills in.
 * BladeNumber and isStrikeHit are static and shared by every instance.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using Gameplay;
using UnityEngine;

namespace Gameplay
{
    public class StickmanController : MonoBehaviour
    {
        private Transform trans;

        private PlayerInput playerInput;

        private bool enableSwipeControl;
        [HideInInspector]
        public Animator anim;

        [HideInInspector]
        public PlayerMovement playerMovement;

        [HideInInspector]
        public CanvasController canvasController;

        public GameObject rebornEffect;

        public CircleCollider2D exploseRebornEffect;

        [HideInInspector]
        public bool jumped1 = false;

        [HideInInspector]
        public bool jumped2 = false;
        private PlayerComponents playerComponents;
        [HideInInspector]
        public PlayerBaseAttack playerBaseAttack;
        /// <summary>
        /// Values below 3 are stored as they are and clear isStrikeHit. Values of 3 or more set
        /// isStrikeHit and store the value minus 2, so setting 4 reads back as 2 with isStrikeHit
        /// true. The random attacks set 1 or 2, and the two explosions set 4.
        /// </summary>
        public static int BladeNumber
        {
            get { return bladeNumber; }
            set
            {
                if (value < 3)
                {
                    isStrikeHit = false;
                    bladeNumber = value;
                }
                else
                {
                    isStrikeHit = true;
                    bladeNumber = value - 2;
                }
            }
        }

        private static int bladeNumber = 1;

        /// <summary>
        /// True after BladeNumber was last set to 3 or more, and false after a value below 3.
        /// </summary>
        public static bool isStrikeHit = false;

        /// <summary>
        /// The state that Update, the pointer methods and On_SwipeEnd forward to. Switching state
        /// is only an assignment, with no enter or exit hooks, so each transition method sets its
        /// own triggers and flags.
        /// </summary>
        private IStickmanState currentState;
        [HideInInspector]
        public StickmanRunAttackState runAttackState;
        [HideInInspector]
        public StickmanJumpAttackState jumpAttackState;
        [HideInInspector]
        public StickmanRunState runState;
        [HideInInspector]
        public StickmanJump1State jump1State;
        [HideInInspector]
        public StickmanJump2State jump2State;
        [HideInInspector]
        public StickmanFallState fallState;
        [HideInInspector]
        public StickmanNoneState noneState;
        [HideInInspector]
        public StickmanDieState dieState;

        #region CacheComponents

        private CamFollow camFollow;
        #endregion


        private void Awake()
        {
            // Each state is built once and reused. The run, jump, fall and attack states copy
            // playerMovement and anim in their constructors, so they keep the references these
            // fields hold at this point.
            runState = new StickmanRunState(this);
            jump1State = new StickmanJump1State(this);
            jump2State = new StickmanJump2State(this);
            fallState = new StickmanFallState(this);
            noneState = new StickmanNoneState(this);
            dieState = new StickmanDieState(this);
            runAttackState = new StickmanRunAttackState(this);
            jumpAttackState = new StickmanJumpAttackState(this);
            // Subscribes to a static event; this controller never unsubscribes, and
            // GameStateManager.OnDestroy clears the event when the Gameplay scene unloads.
            GameStateManager.gameStateChanged += GameStateCallback;
            // Subscribes to the EasyTouch swipe-end event; OnDestroy removes the subscription.
            DoListenToTheSwipeEvent(true);
        }

        private void Start()
        {
            // Starts with half gravity; the START event raises the multiplier to 1.
            playerMovement.SetNormalGravityMultiplier(0.5f);

        }

        public IStickmanState CurrentState
        {
            get { return currentState; }
            set { currentState = value; }
        }

        private void Update()
        {
            // Disabling this component stops state updates. Reborn and SwipeToFinishBoss rely on
            // that, and MoveOnReborn, SetStateOnEnable and the boss explosion event re-enable it.
            currentState.Update();
        }

        private void OnDestroy()
        {
            DoListenToTheSwipeEvent(false);
        }

        public void CacheComponents(PlayerComponents components)
        {
            // Copies references from the given PlayerComponents and from the ComponentCacher
            // singleton; the game state handlers and the action methods below use them.
            playerComponents = components;
            anim = playerComponents.PlayerAnimator;
            trans = playerComponents.Transform;

            playerMovement = playerComponents.PlayerMovement;
            playerInput = playerComponents.PlayerInput;

            playerBaseAttack = playerComponents.PlayerBaseAttack;

            canvasController = ComponentCacher.Instance.CanvasController;

            camFollow = ComponentCacher.Instance.CamFollow;

            // Detaching the reborn effect keeps it at the world position Reborn gives it, instead
            // of following the hero.
            rebornEffect.transform.parent = null;
        }
        #region Swipe Control
        private void On_SwipeEnd(Gesture gesture)
        {
            // Swipe-end gestures go to the current state. Only the run and first-jump states
            // react, by calling MakeFlash.
            currentState.PointerEndDrag();
        }
        #endregion

        #region GameState
        private void GameStateCallback(GameState gameState)
        {
            // Called for every game state change; states not listed fall to the default and are
            // ignored.
            switch (gameState)
            {
                case GameState.START:
                    currentState = runState;
                    anim.SetTrigger(HashAnim.runHashAnim);
                    playerMovement.SetNormalGravityMultiplier(1);
                    // Sets the global fixed physics step to 0.03 seconds, about 33 steps per
                    // second, for every physics body in the scene and not only the hero.
                    Time.fixedDeltaTime = 0.03f;
                    // The jump and attack listeners are registered here, when the run starts.
                    SetPlayerActionControl();
                    playerBaseAttack.SetPlayerAttackListener();
                    break;
                case GameState.LOSE:
                       // All action triggers are cleared before the die trigger, so a queued jump,
                       // fall, run or attack trigger cannot play after it.
                       anim.ResetTrigger(HashAnim.runHashAnim);
                       anim.ResetTrigger(HashAnim.fallHashAnim);
                       anim.ResetTrigger(HashAnim.jumpAtk1HashAnim);
                       anim.ResetTrigger(HashAnim.jumpAtk2HashAnim);
                       anim.ResetTrigger(HashAnim.atk1HashAnim);
                       anim.ResetTrigger(HashAnim.atk2HashAnim);
                       anim.ResetTrigger(HashAnim.jump1HashAnim);
                       anim.ResetTrigger(HashAnim.jump2HashAnim);
                    anim.SetTrigger(HashAnim.dieHashAnim);
                    // The die state ignores input and waits for the body to touch ground before
                    // opening the save-me canvas.
                    currentState = dieState;
                    break;
                case GameState.REBORN:
                    Reborn();
                    break;
                case GameState.FINISHBOSS:
                    StartCoroutine(SwipeToFinishBoss());
                    break;
                case GameState.BOSSEXPLOSE:
                    // A dead hero stays where it is; a living one is re-enabled and made to jump.
                    // PointerDownJump goes to jump1State, which applies the air-jump force, sets
                    // jumped2 and switches to jump2State.
                    if (ComponentCacher.Instance.PlayerHealth.CurrentHealth > 0)
                    {
                        currentState = jump1State;
                        playerMovement.enabled = true;
                        enabled = true;
                        playerInput.SetLockControl(true);
                        playerMovement.SetNormalGravityMultiplier(1);
                        PointerDownJump();
                    }
                    break;
                default:
                    break;
            }
        }

        private void LockPhysics()
        {
            playerMovement.IsKinematic = true;
            playerMovement.enabled = false;
        }
        private void Reborn()
        {
            // Freezes state updates and shows the reborn effect at the hero's position;
            // MoveOnReborn turns the component back on.
            this.enabled = false;
            anim.SetTrigger(HashAnim.rebornHashAnim);
            rebornEffect.transform.position = trans.position;
            rebornEffect.SetActive(true);
        }

        IEnumerator SwipeToFinishBoss()
        {
            // Waits one fixed update first. It then parks the hero in noneState with movement,
            // this component, gravity and velocity switched off, and tweens it over one second to
            // one unit right of the camera, keeping its own z. The boss swipe sequence starts only
            // when that tween completes.
            yield return new WaitForFixedUpdate();

            playerInput.SetLockControl(false);
            currentState = noneState;
            playerMovement.enabled = false;
            this.enabled = false;
            playerMovement.GravityScale = 0;
            playerMovement.Velocity = Vector2.zero;
            playerMovement.ForceFalling();
            anim.SetTrigger(HashAnim.fallHashAnim);

            Vector3 cameraPos = new Vector3(ComponentCacher.CameraTrans.position.x + 1,
                ComponentCacher.CameraTrans.position.y, trans.position.z);
            trans.DOMove(cameraPos, 1).OnComplete(()=> ComponentCacher.Instance.GameStateManager.StartSwipeParty());
        }
        #endregion

        #region Player Action
        public void ExploseOnReborn()
        {
            // Setting BladeNumber to 4 stores 2 with isStrikeHit on. The trigger collider grows
            // from radius 0 to 13 over half a second, then it is disabled and the hero can be hit
            // again.
            StickmanController.BladeNumber = 4;
            camFollow.ShakeOnHit();
            exploseRebornEffect.radius = 0;
            exploseRebornEffect.enabled = true;
            exploseRebornEffect.GetComponent<ParticleSystem>().Play();
            DOTween.To(() => 0, x => exploseRebornEffect.radius = x, 13, 0.5f).OnComplete(() =>
            {
                exploseRebornEffect.enabled = false;
                playerComponents.Stat.CanBeHit = true;
            });
            SoundManager.Instance.MakeSFXPlayerSound(6);
        }

        public void MoveOnReborn()
        {
            // Re-enables what Reborn switched off: run trigger and run state, movement on at
            // runSpeed, and this component enabled so Update drives the state again.
            anim.SetTrigger(HashAnim.runHashAnim);
            currentState = runState;
            playerMovement.enabled = true;
            playerMovement.currentSpeed = playerMovement.runSpeed;

            this.enabled = true;
        }

        public void ExploseOnEndSkill()
        {
            // Does nothing once the hero is in the die state. Otherwise it works like
            // ExploseOnReborn but reaches radius 17 over 0.7 seconds, and it leaves CanBeHit
            // untouched.
            if (currentState == dieState)
                return;
            StickmanController.BladeNumber = 4;
            exploseRebornEffect.radius = 0;
            exploseRebornEffect.enabled = true;
            exploseRebornEffect.GetComponent<ParticleSystem>().Play();
            DOTween.To(() => 0, x => exploseRebornEffect.radius = x, 17, 0.7f).OnComplete(() =>
            {
                exploseRebornEffect.enabled = false;
            });
            camFollow.ShakeOnHit();
            SoundManager.Instance.MakeSFXPlayerSound(6);
        }

        public void Attack()
        {
            // Integer Random.Range excludes the upper bound, so BladeNumber becomes 1 or 2 and
            // isStrikeHit is cleared. The switch plays the matching ground attack, and the state
            // does not change, which lets run-attack chain attacks.
            StickmanController.BladeNumber = Random.Range(1, 3);
            switch (StickmanController.BladeNumber)
            {
                case 1:
                    anim.SetTrigger(HashAnim.atk1HashAnim);
                    break;
                case 2:
                    anim.SetTrigger(HashAnim.atk2HashAnim);
                    break;
            }

            playerBaseAttack.ShowCooldownUI();
        }

        public virtual void ToRunAttackState()
        {
            // Same random ground attack as Attack, then switches to runAttackState, which is left
            // only through FinishAttackAnimation or a jump.
            StickmanController.BladeNumber = Random.Range(1, 3);
            switch (StickmanController.BladeNumber)
            {
                case 1:
                    anim.SetTrigger(HashAnim.atk1HashAnim);
                    break;
                case 2:
                    anim.SetTrigger(HashAnim.atk2HashAnim);
                    break;
            }
            playerBaseAttack.ShowCooldownUI();
            currentState = runAttackState;
        }

        public virtual void AirAttack()
        {
            // The air-attack force is added only while falling (negative vertical velocity). One
            // of the two jump-attack triggers then plays, and the state stays as it is.
            if (playerMovement.VerticleVelocity() < 0)
            {
                playerMovement.AddForceOnAirAttack();
            }
            StickmanController.BladeNumber = (Random.Range(1, 3));
            switch (StickmanController.BladeNumber)
            {
                case 1:
                    anim.SetTrigger(HashAnim.jumpAtk1HashAnim);
                    break;
                case 2:
                    anim.SetTrigger(HashAnim.jumpAtk2HashAnim);
                    break;
            }
            playerBaseAttack.ShowCooldownUI();
        }

        public void ToJumpAttackState()
        {
            // Unlike AirAttack, the force is also added at exactly zero vertical velocity, such as
            // at the top of a jump. Then enters jumpAttackState, where FinishAttackAnimation picks
            // run or fall.
            if (playerMovement.VerticleVelocity() <= 0)
            {
                playerMovement.AddForceOnAirAttack();
            }
            StickmanController.BladeNumber = (Random.Range(1, 3));
            switch (StickmanController.BladeNumber)
            {
                case 1:
                    anim.SetTrigger(HashAnim.jumpAtk1HashAnim);
                    break;
                case 2:
                    anim.SetTrigger(HashAnim.jumpAtk2HashAnim);
                    break;
            }
            playerBaseAttack.ShowCooldownUI();
            CurrentState = jumpAttackState;
        }

        public void FinishAttackAnimation()
        {
            // Forwarded to the current state; only the jump-attack and run-attack states act on
            // it.
            currentState.FinishAttackAnimation();
        }

        public void PointerDownJump()
        {
            // Registered as the jump listener in SetPlayerActionControl, so each jump press is
            // resolved by whatever state is current.
            currentState.PointerDownJump();
        }

        public void MakeFlash()
        {
            // Runs PlayerMovement's MakeFlash coroutine on this component, so it stops if this
            // GameObject is deactivated.
            StartCoroutine(playerMovement.MakeFlash());
        }

        public void PointerDownAttack()
        {
            currentState.PointerDownAttack();
        }

        public void PointerDownSkill(int skill)
        {
            // The running, jumping, falling and attack states pass the press on to UseSkill;
            // noneState and dieState drop it.
            currentState.PointerDownSkill(skill);
        }

        public void UseSkill(int skill)
        {
            playerInput.UseSkill(skill);
        }
        #region Jump
        /// <summary>
        /// Double jump rule: the first jump is a ground jump; if airborne without jump1, a
        /// ground-strength jump is given and counts as the first jump.
        /// </summary>
        public void Jump()
        {
            // Grounded with jumped1 already set, or airborne with both flags set, nothing happens.
            // The second jump reuses the jump1 trigger but applies the air-jump force.
            if (playerMovement.isGrounded)
            {
                if (!jumped1)
                {
                    anim.SetTrigger(HashAnim.jump1HashAnim);
                    playerMovement.AddForceOnGroundJump();
                    jumped1 = true;
                }
            }
            else
            {
                if (!jumped1)
                {
                    anim.SetTrigger(HashAnim.jump1HashAnim);
                    playerMovement.AddForceOnGroundJump();
                    jumped1 = true;
                }
                else
                {
                    if (jumped1 && !jumped2)
                    {
                        anim.SetTrigger(HashAnim.jump1HashAnim);
                        playerMovement.AddForceOnAirJump();
                        jumped2 = true;
                    }
                }
            }
        }

        #endregion
        #region SwipeControl
        public void SetPlayerActionControl()
        {
            // Hands PointerDownJump to PlayerInput as the jump callback; this is called each time
            // START arrives.
            playerInput.AddCharacterJumpListener(this.PointerDownJump);
        }

        /// <summary>
        /// Grounded, the hero runs; otherwise it falls.
        /// </summary>
        public void SetStateOnEnable()
        {
            if (playerMovement.isGrounded)
            {
                anim.SetTrigger(HashAnim.runHashAnim);
                currentState = runState;
            }
            else
                currentState = fallState;

            // Re-enabling the component restarts per-frame state updates.
            enabled = true;
        }

        public void DoListenToTheSwipeEvent(bool doListen)
        {
            // The enableSwipeControl flag makes repeated calls with the same argument do nothing,
            // so the handler is subscribed at most once and removed only if it was added.
            if (doListen && !enableSwipeControl)
            {
                EasyTouch.On_SwipeEnd += On_SwipeEnd;
                enableSwipeControl = true;
            }
            else if (!doListen && enableSwipeControl)
            {
                EasyTouch.On_SwipeEnd -= On_SwipeEnd;
                enableSwipeControl = false;
            }
        }
        #endregion
        #region Fly State

        public void ToFlyState()
        {
            anim.ResetTrigger(HashAnim.fallHashAnim);
            anim.SetTrigger(HashAnim.flyHashAnim);
            // Makes the body kinematic and tweens its height to y 0 over one second, pinning z to
            // 0 and keeping the current x on each step. The state is not changed here; EndFlyState
            // restores physics.
            playerMovement.IsKinematic = true;
            DOTween.To(() => trans.position.y, y => trans.position = new Vector3(trans.position.x, y, 0), 0, 1);
        }

        public void EndFlyState()
        {
            playerMovement.IsKinematic = false;
            currentState = fallState;
            anim.SetTrigger(HashAnim.fallHashAnim);
            // With jumped1 set and jumped2 clear, the fall state allows exactly one air jump after
            // flying.
            jumped1 = true;
            jumped2 = false;
        }

        #endregion

        #region SwipeAttack

        /// <summary>
        /// Cycles 1, 2, 1, 2 across swipe attacks, alternating the two jump-attack triggers.
        /// </summary>
        private int swipeAttackNumber = 1;
        public void AttackOnSwipe()
        {
            switch (swipeAttackNumber)
            {
                case 1:
                    anim.SetTrigger(HashAnim.jumpAtk1HashAnim);
                    break;
                case 2:
                    anim.SetTrigger(HashAnim.jumpAtk2HashAnim);
                    break;

            }
            swipeAttackNumber++;
            if (swipeAttackNumber > 2)
                swipeAttackNumber = 1;
        }

        #endregion

        public void OnFinishAttackAnim()
        {
            // Grounded and not rising counts as landed: the jump flags are cleared and the hero
            // runs. Anything else, including grounded while moving up, goes to falling.
            if (playerMovement.isGrounded && playerMovement.VerticleVelocity() <= 0)
            {
                jumped1 = false;
                jumped2 = false;
                anim.SetTrigger(HashAnim.runHashAnim);
                CurrentState = runState;
            }
            else
            {
                anim.SetTrigger(HashAnim.fallHashAnim);
                CurrentState = fallState;
            }
        }
        public void ResetAtkTrigger()
        {
            // Clears pending attack triggers so a queued attack animation does not play after a
            // jump; jump-attack calls this before jumping.
            anim.ResetTrigger(HashAnim.jumpAtk1HashAnim);
            anim.ResetTrigger(HashAnim.jumpAtk2HashAnim);
            anim.ResetTrigger(HashAnim.atk1HashAnim);
            anim.ResetTrigger(HashAnim.atk2HashAnim);
        }
        #endregion
    }
}
