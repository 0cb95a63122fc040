/*
 * Scene-wide lookup point: a static Instance exposing gameplay managers and UI pieces assigned in
 * the inspector. It also holds player components that are filled in once the hero is spawned.
 * Player references arrive through GameStateManager.onPlayerSpawned, which fires a couple of
 * frames after the scene starts. Until then every player getter returns null. The camera and
 * player transforms are static, so they can be read without the instance.
 */
using Gameplay.Character;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Gameplay
{
    public class ComponentCacher : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. A later instance in another scene replaces it.
        /// </summary>
        public static ComponentCacher Instance;
        // Player Components
        private PlayerComponents playerComponents;
        private PlayerMovement playerMovement;
        private PlayerInput playerInput;
        private PlayerScoreManager playerScoreManager;
        private PlayerGoldManager playerGoldManager;
        private StickmanController stickmanController;
        private PlayerHealth playerHealth;
        private PlayerBaseAttack playerBaseAttack;
        /// <summary>
        /// Static, so it keeps the last spawned player's transform until another spawn overwrites
        /// it.
        /// </summary>
        private static Transform playerTrans;
        private static Transform cameraTrans;

        // Game Components
        [SerializeField, Space(10f), Header("Game Component")]
        private CanvasLose canvasLose;
        [SerializeField]
        private GameStateManager gameStateManager;
        [SerializeField]
        private GameplayStatistics gameplayStatistics;
        [SerializeField]
        private StuffGenerator stuffGenerater;
        [SerializeField]
        private StageManager stageManager;
        [SerializeField]
        private CanvasController canvasController;
        [SerializeField]
        private DurationSkillManager durationSkillManager;
        [SerializeField]
        private TextMeshManager textMeshManager;
        [SerializeField]
        private CamFollow camFollow;
        [SerializeField]
        private PlayerHealthBar playerHealthBar;
        [SerializeField]
        private Image playerAvatar;
        [SerializeField]
        private JavelinTrigger javelinTrigger;
        [SerializeField]
        private MiniVirtualRoad miniVirtualRoad;

        [SerializeField, Space(10f), Header("Control Button")]
        private List<Image> listImgSkill;
        [SerializeField]
        private List<Image> listImgCDSkill;
        [SerializeField]
        private List<Image> listImgLockSkill;
        [SerializeField]
        private List<Text> listTxtCDSkill;

        /// <summary>
        /// Static tuning values shared through the type rather than the instance.
        /// </summary>
        public static float outScreenOffset = 10.0f;
        public static float rangeToHitItem = 0.3f;

        void Awake()
        {
            Instance = this;
            // Subscribing in Awake happens before GameStateManager's spawn coroutine raises the
            // event, since that coroutine waits at least two frames.
            GameStateManager.onPlayerSpawned += OnPlayerSpawned;
        }

        void OnPlayerSpawned(PlayerComponents playerComponents)
        {
            // The whole component bundle is stored, and each sub-component is cached separately
            // for the getters below.
            this.playerComponents = playerComponents;
            // Cache Player Component
            playerMovement = playerComponents.PlayerMovement;
            playerTrans = playerComponents.Transform;
            playerInput = playerComponents.PlayerInput;
            playerHealth = playerComponents.PlayerHealth;
            stickmanController = playerComponents.PlayerController;
            playerScoreManager = playerComponents.PlayerScoreManager;
            playerGoldManager = playerComponents.PlayerGoldManager;
            playerBaseAttack = playerComponents.PlayerBaseAttack;
        }

        void Start()
        {
            // Camera.main returns the first enabled camera tagged MainCamera, so one must exist
            // when Start runs.
            cameraTrans = Camera.main.transform;

            // The interstitial ad is preloaded only for players who haven't removed ads.
            if (!GameInit.Instance.GameDataManager.PlayerInGameAsset.RemoveAds)
                Services.AdsManager.LoadInterstitialAd();
        }

        /// <summary>
        /// Player getters read the cached fields, which are null before OnPlayerSpawned.
        /// </summary>
        public PlayerBaseAttack PlayerBaseAttack
        {
            get
            {
                return playerBaseAttack;
            }
        }

        public PlayerMovement PlayerMovement
        {
            get
            {
                return playerMovement;
            }
        }

        public PlayerInput PlayerInput
        {
            get
            {
                return playerInput;
            }
        }

        public PlayerScoreManager PlayerScoreManager
        {
            get
            {
                return playerScoreManager;
            }
        }
        public StickmanController StickmanController
        {
            get
            {
                return stickmanController;
            }
        }

        public PlayerHealth PlayerHealth
        {
            get
            {
                return playerHealth;
            }
        }

        /// <summary>
        /// Null until this component's Start has run.
        /// </summary>
        public static Transform CameraTrans
        {
            get
            {
                return cameraTrans;
            }
        }

        public static Transform PlayerTrans
        {
            get
            {
                return playerTrans;
            }
        }
        /// <summary>
        /// From here on, getters return objects assigned in the inspector; they are available from
        /// Awake onward.
        /// </summary>
        public StuffGenerator StuffGenerater
        {
            get
            {
                return stuffGenerater;
            }
        }

        public GameStateManager GameStateManager
        {
            get
            {
                return gameStateManager;
            }
        }

        public GameplayStatistics GameplayStatistics
        {
            get
            {
                return gameplayStatistics;
            }
        }


        public CanvasController CanvasController
        {
            get
            {
                return canvasController;
            }
        }

        public PlayerGoldManager PlayerGoldManager
        {
            get
            {
                return playerGoldManager;
            }
        }

        public DurationSkillManager DurationSkillManager
        {
            get
            {
                return durationSkillManager;
            }
        }

        public CamFollow CamFollow
        {
            get
            {
                return camFollow;
            }
        }

        public StageManager StageManager
        {
            get
            {
                return stageManager;
            }
        }

        public TextMeshManager TextMeshManager
        {
            get
            {
                return textMeshManager;
            }
        }

        /// <summary>
        /// The list getters return the serialized lists themselves, so changes made by callers
        /// affect this component's data.
        /// </summary>
        public List<Image> ListImgSkill
        {
            get
            {
                return listImgSkill;
            }
        }

        public List<Image> ListImgCDSkill
        {
            get
            {
                return listImgCDSkill;
            }
        }

        public List<Image> ListImgLockSkill
        {
            get
            {
                return listImgLockSkill;
            }

        }
        public List<Text> ListTxtCDSkill
        {
            get
            {
                return listTxtCDSkill;
            }

        }

        public CanvasLose CanvasLose
        {
            get
            {
                return canvasLose;
            }
        }

        public PlayerHealthBar PlayerHealthBar
        {
            get
            {
                return playerHealthBar;
            }
        }

        public Image PlayerAvatar
        {
            get
            {
                return playerAvatar;
            }
        }

        public JavelinTrigger JavelinTrigger
        {
            get
            {
                return javelinTrigger;
            }
        }

        public MiniVirtualRoad VirtualRoad
        {
            get
            {
                return miniVirtualRoad;
            }
        }
    }
}
