/*
 * Awake collects the hero's components, initialises and awakens PlayerHealth, registers the body
 * collider so that enemy hits find the Stat, subscribes to game state changes, and then hands
 * itself to the StickmanController. From there health follows the object's life cycle: OnEnable
 * and Start call the matching hooks, and each game state change is forwarded to it. OnDestroy
 * removes the subscription and the collider registration made in Awake.
 */
using Gameplay.Character;
using Gameplay.Combat;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Gathers the hero's parts from its GameObject and hands them out. Must come before
    /// StickmanController on the prefab, so this Awake caches the parts before the controller
    /// builds its states.
    /// </summary>
    public class PlayerComponents : MonoBehaviour, ICharacter, IImpactableObject
    {
        private Transform trans;
        private Animator playerAnimator;
        private Collider2D body;
        private PlayerMovement playerMovement;
        private PlayerInput playerInput;
        private StickmanController playerController;
        private PlayerBaseAttack playerBaseAttack;
        private PlayerHealth playerHealth;
        private PlayerScoreManager playerScoreManager;
        private PlayerGoldManager playerGoldManager;

        void Awake()
        {
            trans = transform;
            // The Animator may sit on a child model, so the search includes children; the other
            // parts are taken from this GameObject only.
            playerAnimator = GetComponentInChildren<Animator>();
            body = GetComponent<Collider2D>();
            playerMovement = GetComponent<PlayerMovement>();
            playerInput = GetComponent<PlayerInput>();
            playerController = GetComponent<StickmanController>();
            playerBaseAttack = GetComponent<PlayerBaseAttack>();
            playerHealth = GetComponent<PlayerHealth>();
            playerScoreManager = GetComponent<PlayerScoreManager>();
            playerGoldManager = GetComponent<PlayerGoldManager>();

            // InitComponent comes before OnAwakeComponent, the same order BossController uses.
            playerHealth.InitComponent(this);
            playerHealth.OnAwakeComponent();
            // Enemy impacters find the hero's Stat through its body collider.
            DefinedImpactableObject.DefineImpactableObject(body, this);
            // This is a static event, so the removal in OnDestroy keeps a destroyed hero from
            // still receiving state changes.
            GameStateManager.gameStateChanged += GameStateCallback;
            // Runs last, so the controller gets a fully cached set of parts.
            playerController.CacheComponents(this);
        }

        void OnEnable()
        {
            playerHealth.OnEnableComponent();
        }

        void Start()
        {
            playerHealth.OnStartComponent();
        }

        void OnDestroy()
        {
            GameStateManager.gameStateChanged -= GameStateCallback;
            DefinedImpactableObject.RemoveImpactableObject(body);
        }

        void GameStateCallback(GameState gameState)
        {
            playerHealth.OnGameStateChanged(gameState);
        }

        /// <summary>
        /// The Stat is the PlayerHealth, so hits found through the body collider change the hero's
        /// health.
        /// </summary>
        public Stat Stat
        {
            get { return playerHealth; }
        }

        public Transform Transform
        {
            get { return trans; }
        }

        public Animator PlayerAnimator
        {
            get { return playerAnimator; }
        }

        public PlayerMovement PlayerMovement
        {
            get { return playerMovement; }
        }

        public PlayerInput PlayerInput
        {
            get { return playerInput; }
        }

        public StickmanController PlayerController
        {
            get { return playerController; }
        }

        public PlayerBaseAttack PlayerBaseAttack
        {
            get { return playerBaseAttack; }
        }

        public PlayerHealth PlayerHealth
        {
            get { return playerHealth; }
        }

        public PlayerScoreManager PlayerScoreManager
        {
            get { return playerScoreManager; }
        }

        public PlayerGoldManager PlayerGoldManager
        {
            get { return playerGoldManager; }
        }
    }
}
