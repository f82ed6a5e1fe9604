/*
 * Shows one story speech balloon. Init stores the base depth, atlas, font and text table once.
 * Each Show then places, sizes and fills the balloon from one BalloonTextData entry, and Hide
 * turns it off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스토리 연출의 말풍선 (StoryInfo.BalloonTextData).
/// </summary>
public class StoryChatBalloon : MonoBehaviour
{
    public UISprite balloon;
    public UILabel label;

    private Dictionary<int, string> _textData;
    private int _depth;

    public void Init(int depth, UIAtlas atlas, Font font, Dictionary<int, string> textData)
    {
        balloon.atlas = atlas;
        label.trueTypeFont = font;
        _depth = depth;
        _textData = textData;
    }

    public void Show(StoryInfo.BalloonTextData data)
    {
        NGUITools.SetActive(gameObject, true);

        transform.localPosition = data.Pos;
        transform.localScale = data.Scale;

        balloon.spriteName = data.BalloonName;
        balloon.depth = _depth + data.Depth;
        balloon.SetDimensions(data.Width, data.Height);

        // One above the balloon's depth, so the text draws on top of its own balloon.
        label.depth = _depth + data.Depth + 1;
        label.pivot = data.LabelData.Pivot;
        label.transform.localPosition = data.LabelData.LocalPos;
        label.fontSize = data.LabelData.FontSize;
        label.color = data.LabelData.FontColor;
        // TextId must be a key of the table given to Init; a missing id throws.
        label.text = _textData[data.LabelData.TextId];
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
