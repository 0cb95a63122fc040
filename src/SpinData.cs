/*
 * Serializable spin-wheel state made of the chosen rewards and a refresh count. InitData must run
 * on a new instance, since the constructor leaves the list null and the count at 0;
 * ModifyAvailableRefresh keeps the count between 0 and MAX_SPIN_REFRESH.
 */
using SpinWheel.Model;
using System.Collections.Generic;

/// <summary>
/// Class use for save data with binary formatter
/// </summary>
[System.Serializable]
public class SpinData
{
    private int availableRefresh;

    private List<SelectedSpinReward> selectedSpinRewards;

    public int AvailableRefresh
    {
        get
        {
            return availableRefresh;
        }
    }

    public void InitData()
    {
        selectedSpinRewards = new List<SelectedSpinReward>();
        availableRefresh = GameConfig.MAX_SPIN_REFRESH;
    }

    public List<SelectedSpinReward> SelectedSpinRewards
    {
        get
        {
            return selectedSpinRewards;
        }

        set
        {
            // Copies the items into a new list, so later changes to the caller's list do not alter
            // the stored data; a null value throws inside the foreach.
            selectedSpinRewards = new List<SelectedSpinReward>();
            foreach (var selectedSpinReward in value)
            {
                selectedSpinRewards.Add(selectedSpinReward);
            }
        }
    }

    public void ModifyAvailableRefresh(int value)
    {
        // Example: 4 + 3 clamps to 5 and 1 - 2 clamps to 0.
        availableRefresh = UnityEngine.Mathf.Clamp(availableRefresh + value, 0, GameConfig.MAX_SPIN_REFRESH);
    }
}
