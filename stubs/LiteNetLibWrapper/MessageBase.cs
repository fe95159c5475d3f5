// Stand-in for the UNET-like LiteNetLib wrapper (LiteNetLibWrapper): the base of every message.
namespace LiteNetLibWrapper
{
	public class MessageBase
	{
		public virtual void Serialize(NetworkWriter writer)
		{
		}

		public virtual void Deserialize(NetworkReader reader)
		{
		}
	}
}
