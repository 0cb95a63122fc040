/*
 * Main screen of the tower game, driving each floor through broker messages. Refresh shows the
 * floor number and the banked rewards, blocks input, runs a short shake on CanGatTransform and
 * then publishes TFChiaBai, which deals the cards through RefreshCardReward. A card click saves
 * the reward or marks the loss and tells every card to reveal. The cards then raise win or lose
 * panel messages, and TFManager.OnNextFloor answers with either TFStartNewFloor, which resets and
 * refreshes, or TFFinishGame, which leads to the reward popup and claim.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UI.Common.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Publish;
using Publish.Common;
using Extensions;

namespace TowerFortune.Ui
{
    public class TFCanvas : MenuCanvas
    {
        [SerializeField]
        private Text floorText;
        
        [SerializeField]
        private RectTransform rewardListContainer;
        
        [SerializeField]
        private GameObject rewardUiPrefab;
        
        [SerializeField]
        private List<TFCardUi> cardList;

        [Space(10), SerializeField]
        private TFLosePanel losePanel;

        [Space(10), SerializeField]
        protected RectTransform CanGatTransform;

        [Space(10), SerializeField]
        private TFWinPanel winPanel;
        [SerializeField]
        private ParticleSystem winParticle;
        private List<Inventory.Item> currentItems;

        private TFManager manager;
        
        /// <summary>
        /// Holds the broker subscriptions and the delayed shake timer; it is cleared in OnDisable,
        /// so messages are handled only while the canvas is active.
        /// </summary>
        private CompositeDisposable disposable;
        
        private List<ItemVisualUi> rewardUiList;

        private void Awake()
        {
            manager = Common.Utilities.Singleton<TFManager>.Instance;
            disposable = new CompositeDisposable();
            DOTween.Init();
            // Starts as the reward slots already under the container; Refresh appends more when
            // the banked list grows.
            rewardUiList = rewardListContainer.GetListComponent<ItemVisualUi>();
        }

        private void OnEnable()
        {
            MessageBroker.Default.Receive<TFCardClickEvent>().Subscribe(OnCardClicked).AddTo(disposable);
            MessageBroker.Default.Receive<TFPlayOnEvent>().Subscribe(OnContinuePlay).AddTo(disposable);
            MessageBroker.Default.Receive<TFGiveUpEvent>().Subscribe(OnGiveUp).AddTo(disposable);
            MessageBroker.Default.Receive<TFRefreshUi>().Subscribe(OnRefresh).AddTo(disposable);
            MessageBroker.Default.Receive<TFFinishGame>().Subscribe(OnFinishGame).AddTo(disposable);
            MessageBroker.Default.Receive<TFChiaBai>().Subscribe(StartShowCard).AddTo(disposable);
            MessageBroker.Default.Receive<TFKetThucChiaBai>().Subscribe(OnKetThucChiaBai).AddTo(disposable);
            MessageBroker.Default.Receive<TFStartNewFloor>().Subscribe(OnStartNewFloor).AddTo(disposable);
            MessageBroker.Default.Receive<TFShowLosePanel>().Subscribe(OnShowLosePanel).AddTo(disposable);
            MessageBroker.Default.Receive<TFShowWinPanel>().Subscribe(OnShowWinPanel).AddTo(disposable);
            // ResetCardPos runs after Refresh, but the deal waits 0.3 seconds, so cards are
            // shrunk, centred and hidden before they are dealt.
            Refresh();
            ResetCardPos();
            AnalyticsManager.Scene_View("TowerFortune");
        }

        private void OnShowWinPanel(TFShowWinPanel tfShowWinPanel)
        {
            // Stopping first restarts the particle effect each time the message arrives, including
            // once per revealed card on a win.
            if (winParticle.isPlaying)
            {
                winParticle.Stop();
            }
            winParticle.Play();
        }

        private void OnShowLosePanel(TFShowLosePanel tfShowLosePanel)
        {
            losePanel.gameObject.SetActive(true);
        }

        private void OnStartNewFloor(TFStartNewFloor tfStartNewFloor)
        {
            ResetCardPos();
            Refresh();
        }

        private void OnKetThucChiaBai(TFKetThucChiaBai tfKetThucChiaBai)
        {
            GameEventSystem.Enable = true;
        }

        private void StartShowCard(TFChiaBai tfChiaBai)
        {
            RefreshCardReward();
        }
        

        private void OnFinishGame(TFFinishGame tfFinishGame)
        {
            // Closing the message leads to ShowRewardPanel, which shows and claims the banked
            // rewards.
            MessageBroker.Default.Publish(new ShowMessagePopupEvent("Congratulation!\n Claim Your Reward",ShowRewardPanel));
        }

        private void OnDisable()
        {
            disposable.Clear();
        }

        private void OnGiveUp(TFGiveUpEvent tfGiveUpEvent)
        {
            SwitchToCanvas(EMenuCanvas.MainCanvas);
        }

        
        private void OnRefresh(TFRefreshUi tfRefreshUi)
        {
            Refresh();
            RefreshCardReward();
        }

        private void OnContinuePlay(TFPlayOnEvent tfPlayOnEvent)
        {
            RefreshCardReward(true);
        }

        private void OnCardClicked(TFCardClickEvent @event)
        {
            // A null item marks the losing card.
            var isLose = @event.item == null;
            if (isLose)
            {
                manager.SetLose();
            }
            else
            {
                manager.SaveReward(@event.item);
            }
            
            // Every card reveals, and only the card at the clicked position is treated as chosen.
            cardList.ForEach(card =>
            {
                card.PlayAnimationShowCard(card.cardPos == @event.pos,isLose);

            });

        }

        public void OnClaimReward()
        {
            manager.OnClaimReward();
        }

        public void OpenConfirmClaimRewardPopup()
        {
            // With nothing banked, back only asks to exit instead of offering a claim.
            if (manager.CurrentReward().Count > 0)
            {
                MessageBroker.Default.Publish(new ShowConfirmPopupEvent("You want to claim all rewards now?", ShowRewardPanel, null));
            }
            else
            {
                MessageBroker.Default.Publish(new ShowConfirmPopupEvent("You want to exit?", OnBack, null));
            }
        }

        public void ShowRewardPanel()
        {
            // The popup gets the current list before OnClaimReward swaps in a new empty one, so it
            // still shows what was claimed.
            MessageBroker.Default.Publish(new ShowRewardPopupEvent(string.Empty, manager.CurrentReward(), OnBack));
            OnClaimReward();
        }

        public void OnBack()
        {
            SwitchToCanvas(EMenuCanvas.MainCanvas);
        }

        public void Refresh()
        {
            var floor = manager.CurrentFloor();
            floorText.text = "" + floor;
            
            var rewardItems = manager.CurrentReward();
            var rewardSize = rewardItems.Count;
            var rewardUiListSize = rewardUiList.Count;
            
            
            // The pool only grows: extra slots are made from rewardUiPrefab under the container,
            // and slots beyond the reward count are hidden rather than destroyed. Example: 5
            // rewards with 3 slots adds 2.
            if (rewardSize > rewardUiListSize)
            {
                Debug.Log("Missing " + (rewardSize - rewardUiListSize) + " slots");
                rewardUiList.AddRange(rewardItems.AddMissingItem(rewardUiList, rewardUiPrefab,rewardListContainer,Vector3.one));
            }

            for (var i = 0; i < rewardUiList.Count; i++)
            {
                rewardUiList[i].SetActive(i < rewardSize);
                if (i < rewardSize)
                {
                    rewardUiList[i].itemData = rewardItems[i];
                    rewardUiList[i].Refresh(false);
                }
            }
            rewardListContainer.GetComponent<UIControlder.UpdateScrollSize>().UpdateVerticleLayout(false);
            // Input stays off until a dealt card finishes its move or TFKetThucChiaBai arrives.
            GameEventSystem.Enable = false;
            Observable.Timer(TimeSpan.FromSeconds(0.3f)).Subscribe(l =>
            {
                // Rotates to zero and back over two 0.15 second loops, then asks for the deal.
                CanGatTransform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.15f)
                    .SetLoops(2, LoopType.Yoyo)
                    .SetEase(Ease.Linear)
                    .OnComplete(()=> {
                        Debug.Log("Chi bai di em");
                        MessageBroker.Default.Publish(new TFChiaBai());
                    })
                    .Play();
            }).AddTo(disposable);
        }

        public void ResetCardPos()
        {
            cardList.ForEach(card =>
            {
                card.ResetPosition();
                card.SetActive(false);
            });
        }

        public void RefreshCardReward(bool isPlayOn = false)
        {
            var floor = manager.CurrentFloor();
            // The floor number indexes FloorRewardList directly.
            currentItems = manager.GetFloorReward(floor);
            
            var size = cardList.Count;
            // One random card loses and the others take items in order, so the floor must supply
            // at least one fewer item than there are cards. Example: with 4 cards and losing index
            // 2, cards 0, 1 and 3 get items 0, 1 and 2.
            var cardLoseId = UnityEngine.Random.Range(0, size);
            var cardPos = 0;
            for (var i = 0; i < size; i++)
            {
                cardList[i].ResetPosition();
                cardList[i].cardPos = i;
                if (i == cardLoseId)
                {
                    cardList[i].reward = null;
                    // On a continued play the losing card stays hidden, so every visible card pays
                    // out.
                    cardList[i].SetActive(!isPlayOn);
                }
                else
                {
                    cardList[i].SetActive(true);
                    cardList[i].reward = currentItems[cardPos++];
                }
                cardList[i].FlipDownCard();
                cardList[i].PlayAnimationChiaBai();
                
            }
        }
        public override void ShowCanvas()
        {
            base.ShowCanvas();
            // A back press while this canvas is shown goes through the claim-or-exit confirmation.
            ApplicationHandler.AddBackPressListenner( OpenConfirmClaimRewardPopup,gameObject);
        }

        public void Back()
        {
            SwitchToCanvas(EMenuCanvas.MainCanvas);
        }
    }
}
