/// <summary>
/// Lists the seven piece kinds, King through Soldier, as enum values.
/// </summary>
public enum ChessType
{
	King,
	Advisor,
	Elephant,
	Horse,
	Chariot,
	Cannon,
	Soldier
}
