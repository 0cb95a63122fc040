using System.IO;
using DG.Tweening;
using UnityEngine;
using Common.Utilities;

/// <summary>
/// Plays the sound effects and keeps the player's settings, saved under persistentDataPath when
/// the app loses focus or quits.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    private const string SETTING_FILE = "/gameSetting.json";

    public GameSettingData gameSettingData;

    [SerializeField]
    private AudioSource musicSource;
    [SerializeField]
    private AudioSource sfxSource;
    [SerializeField]
    private AudioClip[] uiSounds;
    [SerializeField]
    private AudioClip[] playerSounds;
    [SerializeField]
    private AudioClip[] goldSounds;
    [SerializeField]
    private AudioClip itemSound;

    void Awake()
    {
        if (musicSource == null)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
        }
        if (sfxSource == null)
        {
            sfxSource = gameObject.AddComponent<AudioSource>();
        }
        LoadGameSetting();
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            SaveGameSetting();
        }
    }

    void OnApplicationQuit()
    {
        SaveGameSetting();
    }

    private void LoadGameSetting()
    {
        string path = Application.persistentDataPath + SETTING_FILE;
        gameSettingData = File.Exists(path) ? JsonUtility.FromJson<GameSettingData>(File.ReadAllText(path)) : new GameSettingData();
    }

    private void SaveGameSetting()
    {
        // A second manager holds a stale copy, so only the one callers use writes the file.
        if (Instance == this)
        {
            File.WriteAllText(Application.persistentDataPath + SETTING_FILE, JsonUtility.ToJson(gameSettingData));
        }
    }

    public void MakeSFXUISound(int index)
    {
        PlaySFX(uiSounds, index);
    }

    public void MakeSFXPlayerSound(int index)
    {
        PlaySFX(playerSounds, index);
    }

    public void MakeSFXGoldSound(int index)
    {
        PlaySFX(goldSounds, index);
    }

    public void MakeSFXItemSound()
    {
        PlaySFX(itemSound);
    }

    /// <summary>
    /// Fades the music to the given volume over duration seconds, starting after delay.
    /// </summary>
    public void DoFadeCurrentGameplayMusic(float endVolume, float duration, float delay)
    {
        DOTween.To(() => musicSource.volume, v => musicSource.volume = v, endVolume, duration).SetDelay(delay);
    }

    private void PlaySFX(AudioClip[] clips, int index)
    {
        if (clips != null && index < clips.Length)
        {
            PlaySFX(clips[index]);
        }
    }

    private void PlaySFX(AudioClip clip)
    {
        if (gameSettingData.soundOn && clip != null)
        {
            sfxSource.PlayOneShot(clip);
        }
    }
}
