/*
 * Callback type that receives one NetworkMessage.
 */
namespace LiteNetLibWrapper
{
	public delegate void NetworkMessageDelegate (NetworkMessage netMsg);
}
