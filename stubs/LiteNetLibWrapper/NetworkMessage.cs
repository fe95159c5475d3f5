// Stand-in for the UNET-like LiteNetLib wrapper (LiteNetLibWrapper): one received message, handed to
// the handler registered for its msgType.
using LiteNetLib;
using LiteNetLib.Utils;

namespace LiteNetLibWrapper
{
	public class NetworkMessage
	{
		// Messages the wrapper makes from LiteNetLib's own events.
		public const short Connect = 0;
		public const short Disconnect = 1;
		public const short Error = 2;

		public short msgType;
		public int connectionId;
		public NetworkReader reader;

		public NetworkMessage(short msgType, int connectionId, NetDataReader data)
		{
			this.msgType = msgType;
			this.connectionId = connectionId;
			reader = new NetworkReader(data ?? new NetDataReader(new byte[0]));
		}

		public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
		{
			TMsg msg = new TMsg();
			msg.Deserialize(reader);
			return msg;
		}

		// Copies a packet (short msgType + body) out of LiteNetLib's pooled reader; null if too short.
		public static NetworkMessage FromPacket(NetPacketReader packet, int connectionId)
		{
			NetDataReader data = new NetDataReader(packet.GetRemainingBytes());
			packet.Recycle();
			if (data.AvailableBytes < 2)
				return null;
			return new NetworkMessage(data.GetShort(), connectionId, data);
		}

		public override string ToString()
		{
			return "NetworkMessage(" + msgType + ")";
		}
	}
}
