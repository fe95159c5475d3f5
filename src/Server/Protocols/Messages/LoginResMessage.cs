namespace Server.Protocols.Messages
{
	/// <summary>
	/// Sent as JSON inside a StringMessage; error is an ErrorCode (None on success).
	/// </summary>
	public class LoginResMessage
	{
		public short error;
		public string userId;
		public string userName;

		public LoginResMessage()
		{
		}

		public LoginResMessage(short error, string userId, string userName)
		{
			this.error = error;
			this.userId = userId;
			this.userName = userName;
		}
	}
}
