/*
 * Entry popup for the tower game: on enable it applies any due reset, then shows the cost of a run
 * once the free run of the current period is used up. On confirm it starts a run and opens the
 * tower canvas. Whether a run is free depends on TFManager.IsFirstTimePlay, which is true only
 * while both the floor and the play count are zero, so the first run after each timed reset costs
 * nothing.
 */
using System;
using Publish;
using Publish.Common.Popups;
using UI.Common.Popups;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Inventory;
using TowerFortune;

public class TFFirstPopup : BasePopup
{
    [SerializeField]
    private Publish.Common.ItemVisualUi resourceToPlay;
    private TFManager manager;
    private void OnEnable()
    {
        if (manager == null)
        {
            manager = Common.Utilities.Singleton<TFManager>.Instance;
        }

        // Runs before the floor and play count are read, so a reset period that has already ended
        // shows as a free run.
        manager.CheckAndReset();
        if (manager.IsPlaying())
        {
            btnClose.onClick.Invoke();
            Observable.TimerFrame(1).Subscribe(l =>
            {
                CanvasController.Instance.InvokeSpecifyCanvas(EMenuCanvas.TowerFortune);
            }).AddTo(this);
            return;
        }
        var floor = manager.CurrentFloor();
        var playCount = manager.PlayCount();
        // The cost icon appears only after at least one run this period and while no floor is in
        // progress.
        resourceToPlay.gameObject.SetActive(playCount >= 1 && floor <= 0);
        if (!manager.IsFirstTimePlay() && !manager.IsPlaying())
        {
            resourceToPlay.itemData = manager.GetDatabase().ResourceToReset;
            resourceToPlay.Refresh(true);
        }
        ApplicationHandler.AddBackPressListenner(OnCloseClick,gameObject);
    }

    protected override void OnConfirmClicked()
    {
        base.OnConfirmClicked();
        OnPlay();

    }

    public void OnPlay()
    {
        if (!manager.IsFirstTimePlay() && !manager.IsPlaying())
        {
            var resource = manager.GetDatabase().ResourceToReset;
            // If the player lacks the ResourceToReset amount, nothing in this method runs: no
            // charge, no run and no canvas switch.
            if (GameInit.Instance.GameDataManager.PlayerInGameAsset.IsAssetAvailable(resource, true))
            {
                // The cost is deducted before OnPlayTF, so the run count only rises once payment
                // has gone through.
                GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(resource.id, -resource.value, true);
                manager.OnPlayTF();
                CanvasController.Instance.InvokeSpecifyCanvas(EMenuCanvas.TowerFortune);
            }
        }
        else if(manager.IsFirstTimePlay())
        {
            manager.OnPlayTF();
            CanvasController.Instance.InvokeSpecifyCanvas(EMenuCanvas.TowerFortune);
        }
    }
}
