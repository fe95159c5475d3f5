// Stand-in for the UNET-like LiteNetLib wrapper (LiteNetLibWrapper): reads a message body from a
// LiteNetLib NetDataReader.
using LiteNetLib.Utils;

namespace LiteNetLibWrapper
{
	public class NetworkReader
	{
		private readonly NetDataReader data;

		public NetworkReader(NetDataReader data)
		{
			this.data = data;
		}

		public short ReadInt16() { return data.GetShort(); }
		public int ReadInt32() { return data.GetInt(); }
		public uint ReadUInt32() { return data.GetUInt(); }
		public byte ReadByte() { return data.GetByte(); }
		public bool ReadBoolean() { return data.GetBool(); }
		public string ReadString() { return data.GetString(); }
	}
}
