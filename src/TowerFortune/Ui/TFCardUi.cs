/*
 * One card of the tower game. It is dealt from a small centred pose to its slot, raises
 * TFCardClickEvent with its reward and position when clicked face down, and reveals by turning
 * edge-on and then swapping its sprite. The chosen card moves up and grows while the rest drop to
 * the bottom row. Its outcome goes out as a win or lose panel message, and a chosen winning card
 * asks TFManager for the next floor one second later.
 */
using System;
using DG.Tweening;
using Publish.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TowerFortune.Ui
{
    public class TFCardUi : MonoBehaviour
    {
        [SerializeField]
        private ItemVisualUi rewardVisual;
        [SerializeField]
        private Image cardVisual;
        [SerializeField]
        private Sprite[] stateSprites;
        [SerializeField]
        private Animator animator;

        /// <summary>
        /// X positions for card slots 0 to 3, so cardPos must stay in that range.
        /// </summary>
        private readonly float[] cardPosX =
        {
            -254.75f,
             -85.25f,
              84.25f,
             253.75f
        };

        private float cardPosY = 176;
        private float cardUnChosenPosY;
        private float cardChosenPosY = 362;
        public int cardPos;

        public Inventory.Item reward;
        private bool isUp;
        private CompositeDisposable disposable;
        private Tweener shakeTweener;
        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnCardClick);
            disposable = new CompositeDisposable();
            // Endless 5-degree back-and-forth tilt. Every card's tilt shares this id, so
            // DOTween.Play with the id resumes them all together.
            shakeTweener = transform.rectTransform().DOLocalRotate(new Vector3(0f,0f,5f),1).SetLoops(-1, LoopType.Yoyo).SetId("CardRotate");
        }

        public void OnCardClick()
        {
            // Clicks on a revealed card are ignored; isUp is set at reveal and cleared by
            // FlipDownCard.
            if (!isUp)
            {
                MessageBroker.Default.Publish(new TFCardClickEvent(reward,cardPos));
            }
        }

        private void OnEnable()
        {
            
        }



        private void OnDisable()
        {
            // Pauses tweens that target this card and cancels any pending next-floor timer.
            transform.DOPause();
            disposable.Clear();
        }

        public void FlipUpCard()
        {
            // stateSprites needs three entries: 0 for face down, 1 for showing a reward and 2 for
            // the losing face.
            rewardVisual.SetActive(reward != null);
            isUp = true;
            if (reward != null)
            {
                rewardVisual.itemData = reward;
                rewardVisual.Refresh(true);
                cardVisual.sprite = stateSprites[1];
            }
            else
            {
                cardVisual.sprite = stateSprites[2];
            }

        }

        public void FlipDownCard()
        {
            isUp = false;
            cardVisual.sprite = stateSprites[0];
            rewardVisual.SetActive(false);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
        

        public void PlayAnimation(int animationId)
        {
        }

        public void PlayAnimationChiaBai()
        {
            transform.rectTransform().DOLocalMove(new Vector3(cardPosX[cardPos],cardPosY,0f),0.2f).Play().OnComplete(() =>
            {
                // Input comes back once this move finishes, ending the block set by
                // TFCanvas.Refresh.
                GameEventSystem.Enable = true;
                
            });

            transform.rectTransform().DOScale(Vector3.one,0.2f).Play();
            shakeTweener.Play();
        }

        public void ResetPosition()
        {
            // Dealt cards start at half size, centred at the deal height.
            transform.rectTransform().localScale = new Vector3(0.5f,0.5f,0);
            transform.rectTransform().anchoredPosition3D = new Vector3(0f,cardPosY,0f);
        }
        public void PlayAnimationShowCard(bool isChoosen = false, bool isLose = false)
        {
            isUp = true;
            var endPos = isChoosen ? 
                new Vector3(   0   ,cardChosenPosY,0f)
                : new Vector3(cardPosX[cardPos],0f,0f);
            // On a loss only the chosen card flips and the others stay face down; on a win every
            // card flips to show what it held.
            if(isChoosen || !isLose)
                transform.rectTransform().DOLocalRotate(new Vector3(0f, 80f, 0f), 0.15f).OnComplete(() =>
            {
                // Turning to 80 degrees on Y leaves the card nearly edge-on, so snapping back and
                // swapping the sprite reads as a flip.
                transform.rectTransform().eulerAngles = Vector3.zero;
                FlipUpCard();
                if (isLose)
                {
                    // The losing card hides itself before the lose panel shows.
                    SetActive(false);
                    MessageBroker.Default.Publish(new TFShowLosePanel());
                }
                else
                {
                    MessageBroker.Default.Publish(new TFShowWinPanel());
                }
            });
            if (isChoosen)
            {
                transform.rectTransform().DOScale(new Vector3(1.5f,1.5f,1f), 0.15f).Play();
            }

            if (isChoosen && !isLose)
            {
                // One-second wait before advancing; the timer sits in disposable, so disabling the
                // card cancels the advance.
                Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(l =>
                {
                    Common.Utilities.Singleton<TFManager>.Instance.OnNextFloor();
                }).AddTo(disposable);
            }

            transform.rectTransform().DOLocalMove(endPos, 0.15f)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                });
            DOTween.Play("CardRotate");

        }

        public void PlayAniMationLac()
        {
            // From makes the tilt start at 5 degrees and swing back to the current rotation,
            // looping forever.
            transform.rectTransform().DOLocalRotate(new Vector3(0f,0f,5f),1).From().SetLoops(-1, LoopType.Yoyo);
        }

        public void StopAnimation()
        {
            ((RectTransform) transform).DOPause();
        }
    }
}
