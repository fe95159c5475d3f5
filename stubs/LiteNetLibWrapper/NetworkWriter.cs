// Stand-in for the UNET-like LiteNetLib wrapper (LiteNetLibWrapper): writes a message body into a
// LiteNetLib NetDataWriter.
using LiteNetLib.Utils;

namespace LiteNetLibWrapper
{
	public class NetworkWriter
	{
		private readonly NetDataWriter data;

		public NetworkWriter(NetDataWriter data)
		{
			this.data = data;
		}

		public void Write(short value) { data.Put(value); }
		public void Write(int value) { data.Put(value); }
		public void Write(uint value) { data.Put(value); }
		public void Write(byte value) { data.Put(value); }
		public void Write(bool value) { data.Put(value); }
		public void Write(string value) { data.Put(value ?? string.Empty); }

		// A packet on the wire: short msgType, then the message's body.
		public static NetDataWriter Pack(short msgType, MessageBase msg)
		{
			NetDataWriter packet = new NetDataWriter();
			packet.Put(msgType);
			if (msg != null)
				msg.Serialize(new NetworkWriter(packet));
			return packet;
		}
	}
}
