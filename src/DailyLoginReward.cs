/*
 * Asset holding the daily login rewards as a list of SDailyLoginRewardUnit entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class DailyLoginReward : ScriptableObject
{
    public List<SDailyLoginRewardUnit> listReward;
}
