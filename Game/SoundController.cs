/*
 * Loads every clip of the sounds asset bundle into its own AudioSource on this object, keyed by
 * clip name. It plays, stops, pauses and resumes those sources when GameManager invokes the
 * actions registered in Awake. Volume comes from GameManager's settings data and is applied again
 * when the sound-effect or overall volume changes. The first instance survives scene loads, and
 * later copies destroy themselves before registering anything.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound manager behind GameManager's onSoundManager actions: one AudioSource a clip of the sound
/// bundle, at seVolume scaled by allVolume.
/// </summary>
public class SoundController : SingletonMonobehaviourPeer<SoundController>
{
    private Dictionary<string, AudioSource> audioSourceDict = new Dictionary<string, AudioSource>();

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        // A duplicate is destroyed at once and returns before the registrations below, so copies
        // never add handlers.
        if (GetInstance() != this)
        {
            Destroy(gameObject);
            return;
        }
        GameManager.GetInstance().AddOrRemoveActionForSoundManager(E_SoundManagerFuncType.Initalize, OnInitalize);
        GameManager.GetInstance().AddOrRemoveActionForSoundManager(E_SoundManagerFuncType.Play, OnPlay);
        GameManager.GetInstance().AddOrRemoveActionForSoundManager(E_SoundManagerFuncType.Stop, OnStop);
        GameManager.GetInstance().AddOrRemoveActionForSoundManager(E_SoundManagerFuncType.Pause, OnPause);
        GameManager.GetInstance().AddOrRemoveActionForSoundManager(E_SoundManagerFuncType.Resume, OnResume);
        GameManager.GetInstance().AddOrRemoveActionForSetting(E_SettingFuncType.SEVolume, OnSettingValueChange);
    }

    /// <summary>
    /// 讀取音效包
    /// </summary>
    private void OnInitalize(string value)
    {
        foreach (AudioClip audioClip in AssetBundleManager.GetInstance().LoadAll<AudioClip>("sounds"))
        {
            // Null clips and names already loaded are skipped, so a second Initalize adds only new
            // names and never doubles a source.
            if (audioClip == null || audioSourceDict.ContainsKey(audioClip.name))
            {
                continue;
            }
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = audioClip;
            audioSourceDict.Add(audioClip.name, audioSource);
        }
        // Volume is applied after loading so new sources start at the current setting rather than
        // at the AudioSource default.
        SetVolume();
    }

    private void OnPlay(string soundName)
    {
        AudioSource audioSource;
        // An unknown name does nothing, and a sound that is already playing is not restarted.
        if (audioSourceDict.TryGetValue(soundName, out audioSource) && !audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    private void OnStop(string soundName)
    {
        AudioSource audioSource;
        if (audioSourceDict.TryGetValue(soundName, out audioSource))
        {
            audioSource.Stop();
        }
    }

    private void OnPause(string value)
    {
        // Pause and Resume act on every loaded source and ignore their argument.
        foreach (AudioSource audioSource in audioSourceDict.Values)
        {
            audioSource.Pause();
        }
    }

    private void OnResume(string value)
    {
        foreach (AudioSource audioSource in audioSourceDict.Values)
        {
            audioSource.UnPause();
        }
    }

    private void OnSettingValueChange(string value)
    {
        // The same check accepts the overall volume name too; any other setting name is ignored.
        if (value == "SEVolume" || value == "AllVolume")
        {
            SetVolume();
        }
    }

    /// <summary>
    /// seVolume 80 and allVolume 50 give 80 * 50 / 100 = 40, that is 0.4.
    /// </summary>
    private void SetVolume()
    {
        SettingData settingData = GameManager.GetInstance().settingData;
        foreach (AudioSource audioSource in audioSourceDict.Values)
        {
            // Every loaded source gets the same volume; there is no level per clip.
            audioSource.volume = settingData.seVolume * settingData.allVolume / 100 / 100f;
        }
    }
}
