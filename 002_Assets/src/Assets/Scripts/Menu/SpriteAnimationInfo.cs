/*
 * Holds one sprite animation definition parsed from a JSON object: its type, loop and random-start
 * flags, the frame index list with per-frame durations, and named messages with their timings. The
 * two totals are summed from those timing arrays every time they are read.
 */
using System;
using LitJson;

[Serializable]
public class SpriteAnimationInfo
{
    public AnimationType _animationType;
    public bool  _isLoop;
    public bool  _isRandomStart;
    public int[] _spriteSheet;
    public float[] _spriteTimingSheet;
    public string[] _funtionNameSheet;
    public float[] _sendMessageTimingSheet;

    public SpriteAnimationInfo(JsonData initData)
    {
        _animationType = JsonDataExtension.StringToEnum<AnimationType>(initData["animation_type"]);
        // Flags are stored as integers, and only 1 counts as true; any other value is false.
        _isLoop = initData["is_loop"].ToInt() == 1;
        _isRandomStart = initData["is_random_start"].ToInt() == 1;
        // Each array is sized from its JSON list's Count and filled element by element, so an
        // empty list gives an empty array.
        _spriteSheet = new int[initData["sprite_sheet"].Count];
        for (int i = 0; i < _spriteSheet.Length; i++)
        {
            _spriteSheet[i] = initData["sprite_sheet"][i].ToInt();
        }
        _spriteTimingSheet = new float[initData["sprite_timing_sheet"].Count];
        for (int i = 0; i < _spriteTimingSheet.Length; i++)
        {
            _spriteTimingSheet[i] = initData["sprite_timing_sheet"][i].ToFloat();
        }
        _funtionNameSheet = new string[initData["function_name_sheet"].Count];
        for (int i = 0; i < _funtionNameSheet.Length; i++)
        {
            _funtionNameSheet[i] = initData["function_name_sheet"][i].ToString();
        }
        _sendMessageTimingSheet = new float[initData["send_message_timing_sheet"].Count];
        for (int i = 0; i < _sendMessageTimingSheet.Length; i++)
        {
            _sendMessageTimingSheet[i] = initData["send_message_timing_sheet"][i].ToFloat();
        }
    }		

    public float TotalAnimationTime
    {
        get
        {
            // For example, timings of 0.1, 0.1 and 0.2 give 0.4, and an empty sheet gives 0.
            var total = 0f;
            for (int i = 0; i < _spriteTimingSheet.Length; i++)
            {
                total += _spriteTimingSheet[i];
            }
            return total;
        }
    }
    public float TotalSendMessageTime
    {
        get
        {            
            var total = 0f;
            for (int i = 0; i < _sendMessageTimingSheet.Length; i++)
            {
                total += _sendMessageTimingSheet[i];
            }
            return total;
        }
    }
    public AnimationType AnimationType
    {
        get
        {
            return _animationType;
        }
    }
}
