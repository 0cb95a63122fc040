/*
 * Button handler that publishes ShowTowerFortuneFirstPopup so that a listener can open the tower
 * game's first popup.
 */
using UI.Common.Popups;
using UnityEngine;
using UniRx;

namespace TowerFortune.Ui
{
    public class TFButtonOpenFirstPopup : MonoBehaviour
    {
        public void OnClicked()
        {
            MessageBroker.Default.Publish(new ShowTowerFortuneFirstPopup());
        }
    }
}
