/*
 * Runs the spin wheel screen: it places saved or freshly drawn rewards on random slots, spends
 * chips, picks a result, credits it and turns the wheel to the matching angle. PressSpin checks
 * and deducts chips, then StartRotateTheWheel calls SelectReward, which fixes endSpinIndex and
 * listRewards and adds the items to player data. DoSpin then turns the wheel along a curve. When
 * the turn ends, back navigation and events are re-enabled and the reward popup appears; its
 * spin-again button calls PressSpin. The screen also handles free and gem-bought layout refreshes,
 * a timed free chip earned through rewarded video, and an in-app chip purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SpinWheel.Model;
using System.Linq;
using GameEvent;
using Common.Utilities;
using Services;
using Publish;
using UI.ScreenCover;

namespace SpinWheel.UI
{
    public class SpinWheel : MenuCanvas, Services.IAPOrder
    {
        /// <summary>
        /// Replaced in Awake by the actual child count of the wheel.
        /// </summary>
        private int numberOfSlot = 12;
        private int angle360 = 360;
        /// <summary>
        /// Bound of the random jitter added to the stop angle, so the pointer lands at varying
        /// places inside a slot; the int Random.Range excludes the maximum, giving -12 to 11 by
        /// default.
        /// </summary>
        [SerializeField]
        private int deltaAngle = 12;
        /// <summary>
        /// Full extra turns subtracted from the target, so by default the wheel turns 1800 degrees
        /// beyond the stop angle.
        /// </summary>
        [SerializeField]
        private int roundToStop = 5;
        /// <summary>
        /// Maps each placed reward to the slot showing it, so a single spin can turn the chosen
        /// reward into a child index.
        /// </summary>
        private Dictionary<SelectedSpinReward, SpinSlot> slotDict = new Dictionary<SelectedSpinReward, SpinSlot>();

        [SerializeField]
        private RectTransform spineRect;
        [SerializeField]
        private GameObject popupBuyChip;
        [SerializeField]
        private Text textChipPrice;
        [SerializeField]
        private GameObject chipCost;
        [SerializeField]
        private Text txtTimeCounter;
        [SerializeField]
        private Text txtRefresh;
        [SerializeField]
        private GameObject refreshCost;

        [SerializeField]
        private SpinRewardShower rewardShower;

        [SerializeField]
        private GameObject chipUI;
        private SpinRewardData spinRewardData;

        public AnimationCurve singleSpinCurve;
        public AnimationCurve multiSpinCurve;
        private bool spinning;
        private float startAngle;
        private float endAngle;
        [SerializeField]
        private int endSpinIndex;
        private int angle;
        private int anglePerslot;
        [SerializeField]
        private List<SelectedSpinReward> selectedSpinRewards;

        /// <summary>
        /// Chips spent per spin mode; multiTurn is also the number of rewards a multi spin draws
        /// and the number of chips a purchase grants.
        /// </summary>
        private const int singleTurn = 1;
        private const int multiTurn = 10;

        [SerializeField]
        private List<SpinRewardItem> listRewards;

        void Awake()
        {
            // Integer division: 12 children give 30 degrees per slot, while 7 would give 51 and
            // leave 3 degrees unaccounted for.
            numberOfSlot = spineRect.childCount;
            anglePerslot = angle360 / numberOfSlot;
            PresentRewardFromData();
            textChipPrice.text = InappPurchaseManager.GetLocalizePriceString("CHIPPACK");
        }

        void OnEnable()
        {
            // The back listener is registered against this object each time the screen is shown.
            ApplicationHandler.AddBackPressListenner(OnBack, gameObject);
            CalculateRefreshTime();
            PresentRefreshStatus();
            // Once the free-chip delay has passed, the chip price is shown; otherwise a countdown
            // runs until it passes.
            bool isChipAvailable = IsReachTimeForFreeChip();
            chipCost.SetActive(isChipAvailable);
            EnableFreeChipTextCounter(!isChipAvailable);
            if (!isChipAvailable)
            {
                StartCoroutine(DoChipRewardTimeCounter());
            }
            chipUI.SetActive(true);
            AnalyticsManager.Scene_View("Spin");
        }

        void OnDisable()
        {
            chipUI.SetActive(false);
        }
        
        public void OnBack()
        {
            if (spinning)
            {
                return;
            }
            SwitchToCanvas((int)EMenuCanvas.MainMenu);
        }

        void Start()
        {
            spinning = false;
            // A random starting rotation; multi spins begin from wherever the wheel stands.
            spineRect.localEulerAngles = new Vector3(0, 0, Random.Range(0, angle360));
        }

        private void PresentRewardFromData()
        {
            selectedSpinRewards = GameInit.Instance.GameDataManager.SpinDataManager.GetSelectedSpinReward();
            // A saved layout is reused across visits; a new one is drawn only when none is stored.
            if(selectedSpinRewards == null || (selectedSpinRewards != null && selectedSpinRewards.Count == 0))
            {
                SetUpSpinRewardData();
            }
            SetUpSpinRewardView();
        }

        private void PresentRefreshStatus()
        {
            // The refresh count shows while at least one free refresh is left; otherwise the gem
            // cost shows.
            bool isAvailabled = GameInit.Instance.GameDataManager.SpinDataManager.IsAvailableConsumeRefresh(1);
            txtRefresh.gameObject.SetActive(isAvailabled);
            refreshCost.gameObject.SetActive(!isAvailabled);
            UpdateRefreshText();
        }

        [ContextMenu("SelectReward")]
        private void SetUpSpinRewardData()
        {
            selectedSpinRewards = new List<SelectedSpinReward>();
            var spinRewardData = ScriptableObjectData.SpineRewardData;
            // One entry per group, so the wheel shows as many rewards as there are groups.
            foreach (var spinRewardGroup in spinRewardData.SpineRewards)
            {
                //select one SpinRewardItem from reward group at random, add reward_rate pair to list
                var selectedSpinReward = new SelectedSpinReward();
                selectedSpinReward.Rate = spinRewardGroup.Rate;
                // The int overload excludes Count, so any index from 0 to Count-1 can be drawn;
                // each group needs at least one item.
                selectedSpinReward.RewardItem = spinRewardGroup.RewardGroup[Random.Range(0, spinRewardGroup.RewardGroup.Count)];
                selectedSpinRewards.Add(selectedSpinReward);
            }
            GameInit.Instance.GameDataManager.SpinDataManager.SaveSelectedSpinReward(selectedSpinRewards);
        }

        private void SetUpSpinRewardView()
        {
            //setup view by list reward_rate pair
            //random slot
            var randomSlotList = spineRect.GetComponentsInChildren<SpinSlot>().ToList();
            foreach (var selectedSpinReward in selectedSpinRewards)
            {
                var spinSlot = randomSlotList[Random.Range(0, randomSlotList.Count)];
                spinSlot.SetReward(selectedSpinReward.RewardItem, selectedSpinReward.Rate);
                randomSlotList.Remove(spinSlot);
                slotDict.Add(selectedSpinReward, spinSlot);
            }
        }

        public void PressSpin(bool isSingleSpin = true)
        {
            if(spinning)
            {
                return;
            }

            // Chips are checked, then deducted before the coroutine starts.
            if (!IsTurnAvailable(isSingleSpin))
            {
                ScreenCover.ShowToast("Not enough chips");
                return;
            }
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.CHIP_ID, -(isSingleSpin ? singleTurn : multiTurn), true);
            StartCoroutine(StartRotateTheWheel(isSingleSpin));
        }

        public void OnVideoSpinClicked()
        {
            if(AdsManager.IsAvailable())
            {
                AdsManager.ShowVideoAds(OnRewardedVideoAdRewarded, OnRewardedVideoAdClosed, OnRewardedVideoAdFailed, "Spin");
            }
            else
            {
                ScreenCover.ShowToast("Video is not available. Please try again later!");
            }
        }

        [ContextMenu("OnVideoSpinClosed")]
        private void OnRewardedVideoAdRewarded()
        {
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.CHIP_ID, 1, true);
            // Setting the timestamp to now restarts the free-chip delay, which is why the counter
            // and chip cost are recomputed just after.
            GameInit.Instance.GameDataManager.GameStatistics.LastTimeSpinReward = System.DateTime.Now;
            GameInit.Instance.GameDataManager.SaveGameStatisticsData();
            EnableFreeChipTextCounter(!IsReachTimeForFreeChip());
            chipCost.SetActive(IsReachTimeForFreeChip());
            StartCoroutine(DoChipRewardTimeCounter());
            ScreenCover.ShowToast("You claimed 1 chip");
            AnalyticsManager.LogAdsShowSuccess(AnalyticsManager.adsSpin);
        }

        private void OnRewardedVideoAdFailed()
        {
            ScreenCover.ShowToast("Video Reward Failed");
        }

        private void OnRewardedVideoAdClosed()
        {
            // Closing the ad before it ends is reported as a skip.
            if (!AdsManager.IsAdsEnded)
            {
                ScreenCover.ShowToast("Video Reward Skipped");
            }
        }

        private bool IsTurnAvailable(bool isSingleSpin)
        {
            return GameInit.Instance.GameDataManager.PlayerInGameAsset.IsAssetAvailable(AssetId.CHIP_ID, isSingleSpin ? singleTurn : multiTurn, true);
        }


        private void SelectReward(bool isSingleSpin)
        {
            // The result is picked and credited before any animation runs, so the items are
            // already added when the wheel starts turning.
            listRewards = new List<SpinRewardItem>();
            if (!isSingleSpin)
	        { 
                // In a multi spin, the stop slot is drawn independently of the ten rewards.
                endSpinIndex = Random.Range(0, spineRect.childCount);
                for(int i=0;i<multiTurn;i++)
                {
                    //random reward in selectedSpinRewards
                    //add reward to list
                    listRewards.Add(GetAReward());
                }
	        }
	        else
	        {
                // Roulette pick over cumulative rates: with rates 50, 30 and 20, a roll of 65
                // passes 50, reaches 80 at the second entry and stops there.
                var randomValue = Random.Range(0f, 100f);
                float sum = 0f;
                // If the rates add up to less than the roll, no reward is added and endSpinIndex
                // keeps its previous value.
                foreach (var selectedSpinReward in selectedSpinRewards)
                {
                    sum += selectedSpinReward.Rate;
                    if(sum >= randomValue)
                    {
                        endSpinIndex = slotDict[selectedSpinReward].GetChildIndex();
                        listRewards.Add(selectedSpinReward.RewardItem);
                        break;
                    }
                }
	        }
            AddRewardToPlayerData();
        }

        private SpinRewardItem GetAReward()
        {
            var randomValue = Random.Range(0f, 100f);
            float sum = 0f;
            foreach (var selectedSpinReward in selectedSpinRewards)
            {
                sum += selectedSpinReward.Rate;
                if(sum >= randomValue)
                {
                    return selectedSpinReward.RewardItem;
                }
            }
            // Fallback to the first reward when the roll exceeds the total of all rates.
            return selectedSpinRewards[0].RewardItem;
        }

        private IEnumerator StartRotateTheWheel(bool isSingleSpin = true)
        {
            // Back navigation and game events stay off until DoSpin finishes.
            ApplicationHandler.IsAllowBack = false;
            GameEventSystem.Enable = false;
            SelectReward(isSingleSpin);
            //any dumb frame;
            yield return null;

            // A single spin first snaps the wheel to a fixed base rotation, so the stop angle is
            // measured from a known position; multi spins start from the current angle.
            if (isSingleSpin)
            {
                Reset();
            }

            startAngle = spineRect.localEulerAngles.z;
            int deltaAngle = Random.Range(-this.deltaAngle, this.deltaAngle);
            // E.g. with 30 degrees per slot, index 3 and jitter 5 give 95; minus five turns, this
            // becomes -1705, the total rotation passed to DoSpin.
            angle = endSpinIndex * anglePerslot + deltaAngle;
            float spinDuration = Random.Range(5f, 7f);
            StartCoroutine(DoSpin(spinDuration, angle - angle360 * roundToStop, isSingleSpin ? singleSpinCurve : multiSpinCurve));
        }

        public IEnumerator DoSpin(float time, int angle, AnimationCurve curve)
        {
            spinning = true;
            float timer = 0f;
            while (timer < time)
            {
                // The curve maps the elapsed fraction to a share of the total rotation; the loop
                // exits once timer reaches time, so the last applied frame evaluates the curve
                // just below 1.
                endAngle = curve.Evaluate(timer / time) * angle;
                spineRect.localEulerAngles = new Vector3(0, 0, endAngle + startAngle);
                timer += Time.deltaTime;
                yield return null;
            }
            spinning = false;
            ApplicationHandler.IsAllowBack = true;
            GameEventSystem.Enable = true;
            ShowRewardOnFinish();
        }

        public void ResetSpining()
        {
            spinning = false;
        }

        public void Reset()
        {
            // The base rotation is half a slot short of a full turn, e.g. 345 with 30-degree
            // slots.
            spineRect.localEulerAngles = new Vector3(0, 0, angle360 - anglePerslot / 2);
        }

        private void AddRewardToPlayerData()
        {
            for (int i=0;i<listRewards.Count;i++)
            {
                GameInit.Instance.GameDataManager.AddItem(listRewards[i].itemType,
                    listRewards[i].itemId,
                    listRewards[i].value,false);
            }
        }

        private void ShowRewardOnFinish()
        {
            rewardShower.ShowReward(listRewards,OnOk, OnSpinNext);
            // Gold is flagged as changed so listeners refresh their display after the rewards were
            // credited.
            Singleton<EventDispatcher>.Instance.Dispatch<AssetChangedEvent>(new AssetChangedEvent(AssetId.GOLD_ID, false, true));
        }

        private void OnSpinNext()
        {
            // Spin-again from the popup always makes a single spin, with the usual chip check.
            PressSpin();
        }

        private void OnOk()
        {
        }
        private bool IsVideoChipRewardAvailable()
        {
            return AdsManager.IsAvailable() && IsReachTimeForFreeChip();
        }

        private bool IsReachTimeForFreeChip()
        {
            // True once LastTimeSpinReward plus DelayForFreeChip seconds is not after the current
            // local time.
            return GameInit.Instance.GameDataManager.GameStatistics.LastTimeSpinReward.AddSeconds(ScriptableObjectData.SpineRewardData.DelayForFreeChip) <= System.DateTime.Now;
        }

        private IEnumerator DoChipRewardTimeCounter()
        {
            WaitForSeconds waitForSec = new WaitForSeconds(1f);
            System.DateTime nextFreeChipTime = GameInit.Instance.GameDataManager.GameStatistics.LastTimeSpinReward.AddSeconds(ScriptableObjectData.SpineRewardData.DelayForFreeChip);
            System.DateTime now = System.DateTime.Now;
            // Seconds left, truncated; zero or a negative value skips the loop and shows the chip
            // cost at once.
            int totalSec = (int)(nextFreeChipTime - now).TotalSeconds;
            while (totalSec > 0)
            {
                totalSec--;
                System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(totalSec);
                // Under one day, TimeSpan prints hh:mm:ss, and removing three characters leaves
                // mm:ss; e.g. 125 prints 00:02:05 and shows 02:05. The decrement runs first, so
                // the first value shown is one below the computed remainder.
                txtTimeCounter.text = timeSpan.ToString().Remove(0, 3);
                yield return waitForSec;
            }
            EnableFreeChipTextCounter(false);
            chipCost.SetActive(true);
        }

        private void EnableFreeChipTextCounter(bool isEnable)
        {
            txtTimeCounter.gameObject.SetActive(isEnable);
        }

        private void UpdateRefreshText()
        {
            int availableRefesh = GameInit.Instance.GameDataManager.SpinDataManager.GetAvailableRefresh();
            // With no refreshes left, the refresh text is hidden and the gem cost shown instead.
            if (availableRefesh > 0)
            {
                txtRefresh.text = string.Format("Refresh ({0})", availableRefesh);
            }
            else
            {
                txtRefresh.gameObject.SetActive(false);
                refreshCost.SetActive(true);
            }
        }

        public void OnRefreshSpinReward()
        {
            // The current layout is saved before a refresh is consumed, then SetUpSpinRewardData
            // draws and saves a new one.
            if(GameInit.Instance.GameDataManager.SpinDataManager.IsAvailableConsumeRefresh(1))
            {
                //save old
                GameInit.Instance.GameDataManager.SpinDataManager.SaveSelectedSpinReward(selectedSpinRewards);

                //update remain time
                GameInit.Instance.GameDataManager.SpinDataManager.ModifyAvailableRefesh(-1);
                UpdateRefreshText();

                //refresh 
                SetUpSpinRewardData();
                SetUpSpinRewardView();
                // Three full turns in half a second as visual feedback; FastBeyond360 lets the
                // rotation pass 360 instead of taking the shortest path.
                spineRect.DOLocalRotate(Vector3.forward * 360 * 3, 0.5f, RotateMode.FastBeyond360);
            }
            else
            {
                OnBuyRefresh();
            }
        }

        public void OnBuyRefresh()
        {
            // Gems buy one refresh, which OnRefreshSpinReward then consumes right away; with too
            // few gems nothing happens.
            int amountGem = GameConfig.SPIN_REFRESH_GEM_COST;
            if(GameInit.Instance.GameDataManager.PlayerInGameAsset.IsAssetAvailable(AssetId.GEM_ID, amountGem, true))
            {
                GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GEM_ID, -amountGem, true);
                GameInit.Instance.GameDataManager.SpinDataManager.ModifyAvailableRefesh(1);
                OnRefreshSpinReward();
            }
        }

        private void CalculateRefreshTime()
        {
            // Refreshes accrue once per SPIN_REFRESH_TIME seconds since LastTimeEnterSpin, capped
            // at MAX_SPIN_REFRESH; e.g. 2.7 elapsed intervals grant 2.
            var totalSec = (System.DateTime.Now - GameInit.Instance.GameDataManager.GameStatistics.LastTimeEnterSpin).TotalSeconds;
            double totalHour = totalSec / GameConfig.SPIN_REFRESH_TIME;
            int numberOfRefresh = totalHour > GameConfig.MAX_SPIN_REFRESH ? GameConfig.MAX_SPIN_REFRESH : (int)totalHour;
            if (numberOfRefresh > 0)
            {
                GameInit.Instance.GameDataManager.SpinDataManager.ModifyAvailableRefesh(numberOfRefresh);
                UpdateRefreshText();
                // The timestamp moves only when something was granted, so partial intervals keep
                // accumulating; when it moves, the leftover fraction (0.7 above) is dropped.
                GameInit.Instance.GameDataManager.GameStatistics.LastTimeEnterSpin = System.DateTime.Now;
            }
        }

        public void OnBuyChipClicked()
        {
            popupBuyChip.SetActive(true);
        }

        public void OnAcceptBuyChip()
        {
            InappPurchaseManager.BuyItem("CHIPPACK", this);
        }

        public void OnClosePopupBuyChip()
        {
            popupBuyChip.SetActive(false);
        }

        /// <summary>
        /// Result code 0 grants ten chips and closes the popup, and 1 reports failure; other codes
        /// are ignored.
        /// </summary>
        public void ReceiveResult(int resultCode)
        {
            switch (resultCode)
            {
                case 0:
                    GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.CHIP_ID, multiTurn, true);
                    ScreenCover.ShowToast("Successful purchase for 10 chips");
                    popupBuyChip.SetActive(false);
                    break;
                case 1:
                    ScreenCover.ShowToast("Failed to purchase");
                    break;
            }
        }
    }
}
