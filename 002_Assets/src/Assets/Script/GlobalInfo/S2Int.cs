/// <summary>
/// int 대신 쓰는 값 타입. 메모리에는 키로 섞은 값만 둔다 (메모리 변조 방지).
/// </summary>
public struct S2Int
{
    private static readonly System.Random _random = new System.Random();

    private int _key;
    private int _encrypted;

    public S2Int(int value)
    {
        _key = _random.Next();
        _encrypted = value ^ _key;
    }

    public int Value
    {
        get { return _encrypted ^ _key; }
    }

    public static implicit operator int(S2Int value)
    {
        return value.Value;
    }

    public static implicit operator S2Int(int value)
    {
        return new S2Int(value);
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
