/*
 * One skill's timings in seconds: PlayerInput adds Cooldown to Time.time for the ready time and
 * uses Duration for the effect's length.
 */
using System;
using UnityEngine;

[Serializable]
public struct SkillData
{
    [SerializeField] private float cooldown;
    [SerializeField] private float duration;

    public float Cooldown { get { return cooldown; } set { cooldown = value; } }
    public float Duration { get { return duration; } set { duration = value; } }
}
