/*
 * Sends playback to two AudioSources: effects and voices share _effectSource, and background music
 * uses _bgmAudioSoruce. The static _instance lets other scripts reach the controller. Awake sets
 * it and reads the saved settings, and OnDestroy clears it only while it still points here. Those
 * settings gate playback, where only 1 or 3 allow sound. Requests made by clip type load the clip
 * from Resources and then pass it to the AudioType overload.
 */
using UnityEngine;
using System.Collections;



public class AudioController : MonoBehaviour 
{
    /// <summary>
    /// Only the first controller to Awake claims this, and later ones leave it as it is. It is null
    /// when no controller exists, which AudioEffect checks before using it.
    /// </summary>
    public static AudioController _instance;

    public AudioSource  _effectSource;
    public AudioSource  _bgmAudioSoruce;

    int _onPlayEffectSound;
    int _onPlayBgm;
    
    public int OnPlayEffectSound { 
        get{
            return _onPlayEffectSound;
        }
        set{
            _onPlayEffectSound = value;
        }
    }

    public int OnPlayBgm { 
        get{
            return _onPlayBgm;
        }
        set{
            _onPlayBgm = value;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }

        // When nothing is saved the default is 3, so sound starts enabled.
        OnPlayEffectSound = S2PlayerPrefs.GetInt("EffectSound", 3);
        OnPlayBgm = S2PlayerPrefs.GetInt("BackGroundSound", 3);
    }

    void OnDestroy()
    {
        if (_instance != null && _instance.Equals(this))
        {
            _instance = null;
        }
    }

    public void SetBgmVolume(float volume)
    {
        _bgmAudioSoruce.volume = volume;
    }

    /// <summary>
    /// Coroutine for delayed one-shots. It does not recheck the settings once the delay ends.
    /// </summary>
    IEnumerator Play(float delay, AudioClip audioclip, float volume)
    {
        yield return new WaitForSeconds(delay);
        _effectSource.PlayOneShot(audioclip, volume);
    }

    /// <summary>
    /// audio type 에 해당하는 sound을 지정된 정보에 맞춰 플레이 한다.
    /// </summary>
    /// <param name="audioType"></param>
    public void Play(AudioType audioType, AudioClip clip, float delay = 0, bool isLoop = true , float volume = 1)
    {
        switch (audioType)
        {
            case AudioType.Effect:
            case AudioType.GameEffect:
                // When effects are disabled they are dropped, not queued.
                if (!IsPlayEffectSound())
                {
                    return;
                }
                if (delay > 0)
                {
                    StartCoroutine(Play(delay, clip, volume));
                }
                else
                {
                    _effectSource.PlayOneShot(clip, volume);
                }
                break;

            case AudioType.Bgm:

                // Asking for the clip that is already playing does nothing, so the track does not
                // restart.
                if (_bgmAudioSoruce.clip == clip && _bgmAudioSoruce.isPlaying)
                {
                    return;
                }

                _bgmAudioSoruce.loop = isLoop;
                _bgmAudioSoruce.clip = clip;
                _bgmAudioSoruce.volume = volume;

                // With music off, the clip is still assigned but muted and not played. A later
                // MuteMainBgm(false) starts it.
                if (!IsPlayBgmSound())
                {
                    MuteMainBgm(true);
                }
                else
                {
                    if (_bgmAudioSoruce.mute)
                    {
                        MuteMainBgm(false);
                    }
                    _bgmAudioSoruce.Play();
                }

                break;

            case AudioType.Voice:
                if (!IsPlayEffectSound())
                {
                    return;
                }
                // A voice cuts off everything on the shared effect source, at once even when its
                // own play is delayed.
                _effectSource.Stop();
                if (delay > 0)
                {
                    StartCoroutine(Play(delay, clip, volume));
                }
                else
                {
                    _effectSource.PlayOneShot(clip, volume);
                }
                break;
        }
    }

    /// <summary>
    /// audio type 에 해당하는 sound의 종료한다.
    /// </summary>
    /// <param name="type"></param>
    public void Stop(AudioType type)
    {
        switch (type)
        {
            case AudioType.Bgm:
                _bgmAudioSoruce.Stop();
                break;
            case AudioType.Effect:
            case AudioType.GameEffect:
            case AudioType.Voice:
                _effectSource.Stop();
                break;
        }
    }

    public void Play(AudioClipType type, AudioType audioType, float delay = 0, bool isLoop = true, float volume = 1)
    {
        string soundFileName = CommonValue.GetSoundFileName(type);
        // Loads "GameSound/<name>" from a Resources folder. A missing clip returns silently.
        AudioClip clip = Resources.Load("GameSound/" + soundFileName) as AudioClip;

        if (clip == null)
        {
            return;
        }

        Play(audioType, clip, delay, isLoop, volume);
    }

    private bool IsPlayEffectSound()
    {
        // Any stored value other than 1 or 3, e.g. 0 or 2, silences effects and voices.
        if (OnPlayEffectSound == 3 || OnPlayEffectSound == 1)
            return true;

        return false;
    }

    private bool IsPlayBgmSound()
    {
        if (OnPlayBgm == 3 || OnPlayBgm == 1)
            return true;

        return false;
    }

    /// <summary>
    /// Unmuting also calls Play, which restarts the current clip.
    /// </summary>
    public void MuteMainBgm(bool isMute)
    {
        _bgmAudioSoruce.mute = isMute;
        
        if (!_bgmAudioSoruce.mute)
        {
            _bgmAudioSoruce.Play();
        }
    }
}
