/*
 * Declares the callbacks that report server replies and connection events back to the client: a
 * connect, disconnects split by stage, login, matching, move and end results, opponent quit or
 * timeout, player history, coins and rank, and a GameData payload after each gold, avatar or
 * result request.
 */
using Server.Protocols;

namespace Client.Services
{
	public interface IResponseHandler
	{
		void OnConnect();
		void OnDisConnectLogin();
		void OnDisConnectPlay();
		void OnDisConnectMatching();
		void OnLoginSuccess(string userID, string userName);
		void OnLoginError(short errorCode);
		void OnLoginNotResponse();
		/// <summary>
		/// Carries the match and enemy ids, a side flag and a per-move time value.
		/// </summary>
		void OnMatchingSuccess(uint matchID, uint enemy, bool isWhite, int timeEachMove);
		void OnMatchingError(short errorCode);
		void OnMatchingNotResponse();
		void OnMatchCancelResponse();
		void OnEnemyQuit();
		void OnEnemyTimeOut();
		void OnEnemyMove(MoveData moveInfo);
		void OnMoveSuccess();
		void OnMoveError();
		void OnMoveNotResponse();
		void OnEndResponse();

		void OnUpdatePlayerHistory(int wins, int losts, int draws);
		void OnUpdatePlayerCoins(int coins);
		void OnUpdatePlayerRank(int rank);

		void OnNewGameData (GameData data);
		void OnAddGold (GameData data);
		void OnUseGold (GameData data);
		void OnSetAvatar (GameData data);
		void OnShareFbGold (GameData data);
		void OnWatchAdsGold (GameData data);
		void OnWin (GameData data);
		void OnLose (GameData data);
	}
}
