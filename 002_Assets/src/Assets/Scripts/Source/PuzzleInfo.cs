/*
 * Holds one puzzle's index, its piece values and its installed trap. It is built either from given
 * values or from a server JSON object, and only the trap can be changed afterwards.
 */
using System;
using LitJson;

public class PuzzleInfo
{
    #region field & constructor
    private int _index;

    private int[] _pieces;

    private int _installedTrap;

    public PuzzleInfo(int index, int[] pieces, int installedTrap)
	{
        _index = index;

        // The array reference is stored as given, so Pieces returns that same array and shares any
        // changes made to it.
        _pieces = pieces;

        _installedTrap = installedTrap;
    }
	#endregion field & constructor

	#region property
	#region "Get"
	public int Index
	{
		get
		{
			return _index;
		}
	}

	public int[] Pieces
	{
		get
		{
			return _pieces;
		}
	}

	public int InstalledTrap
	{
		get
		{
			return _installedTrap;
		}

		set
		{
            _installedTrap = value;
		}
	}
	#endregion "Get"
	#endregion property

    public PuzzleInfo(JsonData initData)
    {
        // 퍼즐 조각 초기화
        _pieces = new int[6];
        // The JSON constructor always reads exactly six entries of "puzzle_pieces". Each value is
        // converted to text and passed to int.Parse, which throws on text that is not an integer.
        for (int i = 0; i < _pieces.Length; i++)
        {
            _pieces[i] = int.Parse(initData["puzzle_pieces"][i].ToString());
        }

        // 퍼즐 번호 초기화
        _index = int.Parse(initData["puzzle_index"].ToString());

        // 설치된 트랩 초기화
        _installedTrap = int.Parse(initData["installed_trap"].ToString());
    }
}
