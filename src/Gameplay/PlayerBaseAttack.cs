using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    /// <summary>
    /// The attack button (skill slot 0 of the HUD): a press reaches the controller only when the
    /// attack has cooled down and the player has control.
    /// </summary>
    public class PlayerBaseAttack : MonoBehaviour
    {
        private StickmanController controller;
        private PlayerInput playerInput;
        private Button attackButton;
        private Tweener cooldownTweener;
        private float readyTime;

        void Awake()
        {
            controller = GetComponent<StickmanController>();
            playerInput = GetComponent<PlayerInput>();
        }

        /// <summary>
        /// Wired once; START raised again after a revive keeps the single listener.
        /// </summary>
        public void SetPlayerAttackListener()
        {
            if (attackButton != null)
                return;
            attackButton = ComponentCacher.Instance.ListImgSkill[0].GetComponent<Button>();
            attackButton.onClick.AddListener(OnAttackButton);
        }

        void OnAttackButton()
        {
            if (playerInput.IsControllable && Time.time >= readyTime)
                controller.PointerDownAttack();
        }

        /// <summary>
        /// Starts the attack cooldown (skill 0) and empties its cover over that time.
        /// </summary>
        public void ShowCooldownUI()
        {
            float cooldown = ScriptableObjectData.MainCharacterData.ListSkill[0].Cooldown;
            readyTime = Time.time + cooldown;
            Image imgCooldown = ComponentCacher.Instance.ListImgCDSkill[0];
            cooldownTweener.Kill();
            imgCooldown.fillAmount = 1;
            cooldownTweener = imgCooldown.DOFillAmount(0, cooldown).SetEase(Ease.Linear);
        }
    }
}
