/// <summary>
/// The guest's profile kept on the device by ServicesManager. A new guest has the server's starting
/// gold, avatar 1 (as GameData) and no ad or share day yet (-1, as OnineDataManager's fresh profile).
/// </summary>
public class UserData
{
	public string name = "Guest";
	public int gold = 10000;
	public bool isNewUser = true;
	public int lastAdsDay = -1;
	public int lastFbDay = -1;
	public int countAdsDay = 0;
	public int countFbDay = 0;
	public int avatarID = 1;
}
