/*
 * Sends one move and its uid as a network message; Serialize and Deserialize must keep the same
 * field order, or the reader takes coordinates from the wrong bytes.
 */
using LiteNetLibWrapper;
using LiteNetLib.Protocols;

namespace Server.Protocols.Messages
{
	/// <summary>
	/// Wire order is uint uid, then byte row1, col1, row2, col2.
	/// </summary>
	public class MoveMessage : ChessMessage
	{
		public uint uid;
		public MoveData move;

		public override void Deserialize(NetworkReader reader)
		{
			uid = reader.ReadUInt32();
			// Each read builds a new MoveData, so a move taken from an earlier read keeps its
			// values.
			move = new MoveData();
			move.row1 = reader.ReadByte();
			move.col1 = reader.ReadByte();
			move.row2 = reader.ReadByte();
			move.col2 = reader.ReadByte();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(uid);
			writer.Write(move.row1);
			writer.Write(move.col1);
			writer.Write(move.row2);
			writer.Write(move.col2);
		}
	}
}
