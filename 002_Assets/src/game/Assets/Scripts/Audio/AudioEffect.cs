/*
 * Plays each clip after its own delay, automatically on Awake when autoPlay is set. With an
 * AudioController present, the clips go through its GameEffect path and obey the effect setting.
 * Without one, they play at this object's position.
 */
using UnityEngine;
using System.Collections;

public class AudioEffect : MonoBehaviour
{
    [System.Serializable]
	public class ClipData
	{
		public AudioClip clip;
        public float delayTime;
	}

    public ClipData[] ClipDatas;

    public bool autoPlay = true;

    // Use this for initialization
    void Awake()
    {
        if (autoPlay)
        {
            Play();
        }
    }

    public void Play()
    {
        if (AudioController._instance == null)
        {
            for (int i = 0; i < ClipDatas.Length; i++)
            {
                StartCoroutine(TestPlay(ClipDatas[i]));
            }
        }
        else
        {
            for (int i = 0; i < ClipDatas.Length; i++)
            {
                AudioController._instance.Play(AudioType.GameEffect, ClipDatas[i].clip, ClipDatas[i].delayTime, true);
            }
        }
    }

    IEnumerator TestPlay(ClipData clipData)
    {
        if (clipData.delayTime > 0)
        {
            yield return new WaitForSeconds(clipData.delayTime);
        }
        // PlayClipAtPoint uses its own temporary source, so this path ignores the saved sound
        // settings.
        AudioSource.PlayClipAtPoint(clipData.clip, transform.position);
    }
}
