/*
 * Shows a skill cut-in picture, loading each one from Resources once and caching it by index. Init
 * clears the cache and hides the view.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스킬 발동 시 몬스터 컷인 이미지를 보여준다.
/// </summary>
public class SkillCutInEffect : MonoBehaviour
{
	public UITexture cutInTexture;

	private Dictionary<int, Texture2D> _images = new Dictionary<int, Texture2D>();

	public void Init()
	{
		_images.Clear();
		Hide();
	}

	public void PreLoadImage(int cutInIndex)
	{
		if (_images.ContainsKey(cutInIndex))
		{
			return;
		}

		// The index is zero-padded to three digits, so 7 loads CutIn/SkillCutIn_007.
		_images.Add(cutInIndex, Resources.Load("CutIn/SkillCutIn_" + cutInIndex.ToString("000"), typeof(Texture2D)) as Texture2D);
	}

	public void Play(int cutInIndex)
	{
		PreLoadImage(cutInIndex);

		cutInTexture.mainTexture = _images[cutInIndex];
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
