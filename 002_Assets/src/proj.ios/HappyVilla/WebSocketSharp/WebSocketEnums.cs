/*
 * Byte-backed enums for WebSocket frame fields (final bit, mask bit, reserved bits, opcode), byte
 * order and compression, plus ushort connection states; opcode numbers follow the protocol's frame
 * codes.
 */
namespace WebSocketSharp
{
	public enum ByteOrder : byte
	{
		Little = 0,
		Big = 1,
	}

	public enum CompressionMethod : byte
	{
		None = 0,
		Deflate = 1,
	}

	internal enum Fin : byte
	{
		More = 0,
		Final = 1,
	}

	internal enum Mask : byte
	{
		Unmask = 0,
		Mask = 1,
	}

	public enum Opcode : byte
	{
		Cont = 0,
		Text = 1,
		Binary = 2,
		Close = 8,
		Ping = 9,
		Pong = 10,
	}

	internal enum Rsv : byte
	{
		Off = 0,
		On = 1,
	}

	public enum WebSocketState : ushort
	{
		Connecting = 0,
		Open = 1,
		Closing = 2,
		Closed = 3,
	}
}
