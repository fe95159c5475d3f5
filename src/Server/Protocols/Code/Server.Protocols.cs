/*
 * Lists the short message codes that clients and server exchange, plus the error codes carried in
 * replies, with helpers that turn codes into readable names. The two sets of values overlap, since
 * 100 is both Echo and ErrorCode.None. A number only has meaning once its type is known.
 */
namespace Server.Protocols.Code
{
	/// <summary>
	/// Codes are grouped by hundreds: 1xx general, 2xx login, 3xx matching, 4xx game, 5xx server
	/// data and 6xx player data.
	/// </summary>
	public class MsgCode
	{
		// General
		public const short Echo = 100;
		public const short Ping = 101;
		public const short Error = 102;

		// Login
		public const short Login = 200;
		public const short LoginPW = 201;
		public const short LoginFB = 202;
		public const short LoginBot = 203;

		public const short Match = 300;
		public const short MatchX = 301;

		// Game
		public const short Move = 400;
		public const short MoveRes = 401;
		public const short Quit = 402;
		public const short TimeUp = 403;
		public const short End = 404;
		public const short EndRes = 405;

		// Get Server Data
		public const short History = 500;
		public const short Rank = 501;

		// Get Client Data
		public const short GetGameData = 601;
		public const short AddGold = 602;
		public const short UseGold = 603;
		public const short SetAvatar = 604;

		public const short ShareFbGold = 605;
		public const short WatchAdsGold = 606;

		public const short Win = 607;
		public const short Lose = 608;

		/// <summary>
		/// Returns a name only for the codes listed. Others, such as Echo, Ping, LoginBot or the
		/// 6xx codes, give an empty string.
		/// </summary>
		public static string GetName(short code)
		{
			switch (code)
			{
				case MsgCode.Error: return "Error";

				case MsgCode.LoginPW: return "LoginPassword";
				case MsgCode.LoginFB: return "LoginFacebook";
				case MsgCode.Login: return "Login";
				
				case MsgCode.Match: return "Match";
				case MsgCode.MatchX: return "Match Cancel";

				case MsgCode.Move: return "Move";
				case MsgCode.Quit: return "Quit-Surrender";
				
				case MsgCode.History: return "History";
				case MsgCode.Rank: return "Rank";
				case MsgCode.EndRes: return "EndRes";

				default: return string.Empty;
			}
		}
	}

	public class ErrorCode
	{
		/// <summary>
		/// 100 means success, and every other value counts as an error.
		/// </summary>
		public const short None = 100;

		public const short SystemFail = 101;

		public const short InfoNull = 111;
		public const short InfoWrong = 112;
		public const short AccessDenied = 113;

		public const short NotLogin = 200;

		/// <summary>
		/// None and any unlisted value give an empty string.
		/// </summary>
		public static string GetName(short code)
		{
			switch (code)
			{
				case SystemFail: return "SystemFail";

				case InfoNull: return "InfoNull";
				case InfoWrong: return "InfoWrong";
				case NotLogin: return "NotLogin";
				case AccessDenied: return "AccessDenied";

				default: return string.Empty;
			}
		}

		/// <summary>
		/// Returns true for any value other than 100, including codes not declared here.
		/// </summary>
		public static bool IsError(short code)
		{
			return code != None;
		}
	}
}
