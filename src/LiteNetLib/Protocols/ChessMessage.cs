/*
 * Defines the chess network messages that travel over the LiteNetLib wrapper. Each subclass writes
 * its fields in Serialize and reads them back in Deserialize in exactly the same order, because
 * the reader takes values in sequence. Changing the order or type on one side alone shifts every
 * later field.
 */
using UnityEngine;
using LiteNetLibWrapper;

using Server.Protocols.Code;

namespace LiteNetLib.Protocols
{
	public class ChessMessage : MessageBase
	{
	}

	/// <summary>
	/// Carries a single 16-bit value; Write picks its short overload from the field's type,
	/// matching ReadInt16.
	/// </summary>
	public class ShortMessage : ChessMessage
	{
		public short data;

		public override void Deserialize(NetworkReader reader)
		{
			data = reader.ReadInt16();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(data);
		}
	}

	public class StringMessage : ChessMessage
	{
		public uint uid;
		public string value;
		
		public override void Deserialize(NetworkReader reader)
		{
			uid = reader.ReadUInt32();
			value = reader.ReadString();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(uid);
			writer.Write(value);
		}
	}

	/// <summary>
	/// Has no payload, so only the message code carries meaning.
	/// </summary>
	public class EmptyMessage : ChessMessage
	{
		public override void Deserialize(NetworkReader reader)
		{
		}

		public override void Serialize(NetworkWriter writer)
		{
		}
	}

	/// <summary>
	/// Carries only a 32-bit id, read with ReadUInt32 to match the uint overload of Write.
	/// </summary>
	public class ActionMessage : ChessMessage
	{
        public uint uid;

		public override void Deserialize(NetworkReader reader)
		{
            uid = reader.ReadUInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
            writer.Write(uid);
		}
	}

	/// <summary>
	/// Match result: an error code, match id, opponent id, colour and move time, in that wire
	/// order.
	/// </summary>
	public class MatchResMessage : ChessMessage
	{
        public short error;

        public uint matchID;
        public uint enemy;
        public bool isWhite;
        public int moveTime;

		public override void Deserialize(NetworkReader reader)
		{
            error = reader.ReadInt16();
			matchID = reader.ReadUInt32();
			enemy = reader.ReadUInt32();
			isWhite = reader.ReadBoolean();
            moveTime = reader.ReadInt32();
			
			// Deserializing also logs the opponent id and colour to the Unity console.
			Debug.Log("enemy: " + enemy);
			Debug.Log("isWhite: " + isWhite);
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(error);
			writer.Write(matchID);
			writer.Write(enemy);
			writer.Write(isWhite);
            writer.Write(moveTime);
		}
	}
}
