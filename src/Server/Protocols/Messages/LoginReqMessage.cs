namespace Server.Protocols.Messages
{
	/// <summary>
	/// Sent as JSON inside a StringMessage; for a Facebook login the pair is user id and access token.
	/// </summary>
	public class LoginReqMessage
	{
		public string userName;
		public string password;

		public LoginReqMessage()
		{
		}

		public LoginReqMessage(string userName, string password)
		{
			this.userName = userName;
			this.password = password;
		}
	}
}
