using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gameplay
{
    /// <summary>
    /// The HUD's jump and skill buttons. Skill 0 is the base attack (PlayerBaseAttack); skills 1 and
    /// up run for their duration and then blast, and each has its own cooldown.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        /// <summary>
        /// Path of the jump button under the gameplay CanvasController.
        /// </summary>
        [SerializeField]
        private string jumpButtonPath = "Control Button/Jump";

        private StickmanController controller;
        private UnityAction jumpAction;
        private bool isControllable = true;
        private List<float> skillReadyTime = new List<float>();

        void Start()
        {
            controller = GetComponent<StickmanController>();
            ComponentCacher.Instance.CanvasController.transform.Find(jumpButtonPath).GetComponent<Button>().onClick.AddListener(OnJumpButton);
            List<Image> listImgSkill = ComponentCacher.Instance.ListImgSkill;
            for (int i = 0; i < listImgSkill.Count; i++)
            {
                skillReadyTime.Add(0);
                int skill = i;
                if (skill > 0)
                    listImgSkill[i].GetComponent<Button>().onClick.AddListener(() => OnSkillButton(skill));
            }
        }

        public bool IsControllable
        {
            get { return isControllable; }
        }

        /// <summary>
        /// Replaces rather than adds, so raising START again after a revive keeps one listener.
        /// </summary>
        public void AddCharacterJumpListener(UnityAction action)
        {
            jumpAction = action;
        }

        /// <summary>
        /// True gives control back to the player, false takes it away and shows the skill locks.
        /// </summary>
        public void SetLockControl(bool isControllable)
        {
            this.isControllable = isControllable;
            List<Image> listImgLockSkill = ComponentCacher.Instance.ListImgLockSkill;
            for (int i = 0; i < listImgLockSkill.Count; i++)
            {
                listImgLockSkill[i].gameObject.SetActive(!isControllable);
            }
        }

        void OnJumpButton()
        {
            if (isControllable && jumpAction != null)
                jumpAction();
        }

        void OnSkillButton(int skill)
        {
            // No state exists before the first START.
            if (isControllable && controller.CurrentState != null)
                controller.PointerDownSkill(skill);
        }

        /// <summary>
        /// Ignored while the skill cools down. Example: cooldown 50 and duration 12 show the skill
        /// icon for 12 s, then blast, and allow the skill again 50 s after use.
        /// </summary>
        public void UseSkill(int skill)
        {
            if (Time.time < skillReadyTime[skill])
                return;
            SkillData skillData = ScriptableObjectData.MainCharacterData.ListSkill[skill];
            skillReadyTime[skill] = Time.time + skillData.Cooldown;

            Image imgCooldown = ComponentCacher.Instance.ListImgCDSkill[skill];
            Text txtCooldown = ComponentCacher.Instance.ListTxtCDSkill[skill];
            imgCooldown.fillAmount = 1;
            imgCooldown.DOFillAmount(0, skillData.Cooldown).SetEase(Ease.Linear);
            DOTween.To(() => skillData.Cooldown, x => txtCooldown.text = ((int)x + 1).ToString(), 0f, skillData.Cooldown)
                .SetEase(Ease.Linear).OnComplete(() => txtCooldown.text = string.Empty);

            controller.anim.SetTrigger(skill == 1 ? HashAnim.skill1HashAnim : HashAnim.skill2HashAnim);
            ComponentCacher.Instance.DurationSkillManager.MakeDurationEffect(EGameplayItem.CHARACTERSKILL,
                ComponentCacher.Instance.ListImgSkill[skill].sprite, skillData.Duration, controller.ExploseOnEndSkill);
        }
    }
}
