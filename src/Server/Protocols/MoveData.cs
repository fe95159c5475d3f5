namespace Server.Protocols
{
	/// <summary>
	/// One move, from (row1, col1) to (row2, col2) in board cells.
	/// </summary>
	public class MoveData
	{
		public byte row1;
		public byte col1;
		public byte row2;
		public byte col2;
	}
}
