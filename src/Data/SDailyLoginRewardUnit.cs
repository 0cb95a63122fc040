/*
 * A serializable struct with no fields, so its values carry no data.
 */
using System;

[Serializable]
public struct SDailyLoginRewardUnit
{
}
