/*
 * Plays a sound for a UI element. Normal entries load their clip from Resources by type and play
 * it on press. Game-effect entries with IsAtOnce play an assigned clip on Awake and ignore
 * presses.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    public AudioClipType _audioClipType;
    public AudioType _audioType = AudioType.Effect;
    public bool IsAtOnce = true;
    public AudioClip _gameEffectAudioClip;
    private AudioClip _audioClip;
    private string audioFileNmae;
    public float delay;

    void Awake()
    {
        if (_audioType == AudioType.GameEffect)
        {
	        if(IsAtOnce)
			{
        		Play(_gameEffectAudioClip, delay);
			}
			else
			{
	        	Set(_audioClipType);
			}
        }
        else
        {
            Set(_audioClipType);
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Loads Resources/GameSound/ followed by the file name mapped from the type. A missing file
    /// leaves _audioClip null.
    /// </summary>
    public void Set(AudioClipType type)
    {
        audioFileNmae = CommonValue.GetSoundFileName(type);

        _audioClip = Resources.Load("GameSound/" + audioFileNmae) as AudioClip;

        if (_audioClip == null)
        {
            Debug.LogError("NotFound SoundFileName : " + audioFileNmae);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Plays only on press down, not on release. Presses are skipped during a tutorial and for
    /// game-effect sounds.
    /// </summary>
    private void OnPress(bool isPress)
    {
        if (TutorialController.Instance != null && TutorialController.Instance.OnTutorial)
        {
            return;
        }

        if (isPress == false)
        {
            return;
        }
        
        if (_audioType == AudioType.GameEffect)
        {
            return;
        }

        if (_audioClip == null)
        {
            Debug.LogError("dont AudioClipType setting");
            return; 
        }

        AudioController._instance.Play(_audioType, _audioClip);
    }

    /// <summary>
    /// Loads the clip on first use if Awake did not.
    /// </summary>
    public void Play()
    {
        if (_audioClip == null)
        {
            Set(_audioClipType);
        }
        AudioController._instance.Play(_audioType, _audioClip);
    }

    public void Play(AudioClip audiClip, float delay)
    {
        if(audiClip == null)
        {
            return;
        }
        AudioController._instance.Play(_audioType, audiClip, delay);
    }
}
