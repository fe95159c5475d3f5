/*
 * Reacts to the results LiteNetClient reports by calling the game-side singletons.
 * OnlineGameManager gets status text and follow-up requests, PhotonGameManager gets match start
 * and stop, and AccountManager gets account updates. A successful connect chains into login, and a
 * successful login chains into a game-data request whose reply lands in OnNewGameData. Any lost
 * connection during play or matching, and any unanswered matching or move request, ends the online
 * game with LostConnect.
 */
using System;
using Client.Services;
using Server.Protocols;
using Server.Protocols.Code;
using Server.Services;

namespace Client.Modules
{
	public class ResponseHandler : IResponseHandler
	{
		private OnlineGameManager manager;
		public ResponseHandler()
		{
			// The manager singleton is captured once, at construction.
			manager = Singleton<OnlineGameManager>.Instance;
		}

		public void OnConnect()
		{
			manager.SetState("Server connected");

			//Start ping
			manager.Ping();

			//login fb or guest
			if (Singleton<FacebookManager>.Instance.IsLogin())
			{
				// The login route depends on FacebookManager. An active Facebook session logs in
				// with its id and token; otherwise a guest login uses the device id.
				UnityEngine.Debug.Log("Login Facebook");
				manager.LoginFB(Singleton<FacebookManager>.Instance.curUserId, Singleton<FacebookManager>.Instance.curAccessToken);
			}
			else
			{
				UnityEngine.Debug.Log("Login Guest");
				manager.LoginGuest();
			}
		}

		public void OnDisConnectLogin()
		{
			manager.SetState("Disconnect from server");
		}

		public void OnDisConnectPlay()
		{
			Singleton<PhotonGameManager>.Instance.StopOnlineGame(OnlineEndReason.LostConnect);
		}
		public void OnDisConnectMatching()
		{
			Singleton<PhotonGameManager>.Instance.StopOnlineGame(OnlineEndReason.LostConnect);
		}

		public void OnLoginError(short errorCode)
		{
			manager.SetState("User login error : " + ErrorCode.GetName(errorCode));
		}
		public void OnLoginNotResponse()
		{
			manager.SetState("User login not response");
		}
		public void OnLoginSuccess(string userID, string userName)
		{
			manager.SetState("User login success");
			// The account name is updated before the game-data request, whose reply later fills in
			// gold and other data.
			Singleton<AccountManager>.Instance.UpdateUserInfo(userName);

			//request player data and history
			manager.GetGameData();

			//update avatar by login state
			Singleton<FacebookManager>.Instance.ShowByLoginState();
		}

		public void OnMatchCancelResponse()
		{
			manager.SetState("Matching canceled");
		}

		public void OnMatchingError(short errorCode)
		{
			manager.SetState("Matching get error");
		}
		public void OnMatchingNotResponse()
		{
			Singleton<PhotonGameManager>.Instance.StopOnlineGame(OnlineEndReason.LostConnect);
		}
		public void OnMatchingSuccess(uint matchID, uint enemy, bool isWhite, int timeEachMove)
		{
			manager.SetState(String.Format("Matching success: match({0}), enemy({1}), isWhite({2})", matchID, enemy, isWhite ));
			manager.StartMatch(isWhite);
		}

		public void OnMoveError()
		{

		}
		public void OnMoveNotResponse()
		{
			Singleton<PhotonGameManager>.Instance.StopOnlineGame(OnlineEndReason.LostConnect);
		}
		public void OnMoveSuccess()
		{

		}

		public void OnEnemyMove(MoveData moveInfo)
		{
			manager.OnEnemyMove(moveInfo);
		}

		public void OnEnemyQuit()
		{
			Singleton<PhotonGameManager>.Instance.StopOnlineGame(OnlineEndReason.OpponentQuit);
		}

		public void OnEnemyTimeOut()
		{
			// A timeout by the opponent is reported with the same OpponentQuit reason as a quit.
			Singleton<PhotonGameManager>.Instance.StopOnlineGame(OnlineEndReason.OpponentQuit);
		}

		public void OnEndResponse()
		{

		}
		public void OnUpdatePlayerCoins(int coins)
		{

		}

		public void OnUpdatePlayerHistory(int wins, int losts, int draws)
		{

		}

		public void OnUpdatePlayerRank(int rank)
		{

		}

		public void OnNewGameData(GameData data)
		{
			Singleton<AccountManager>.Instance.UpdateGameData (data);
		}
		public void OnAddGold(GameData data)
		{
			Singleton<AccountManager>.Instance.UpdateGameData (data);
		}
		public void OnUseGold(GameData data)
		{
			Singleton<AccountManager>.Instance.UpdateGameData (data);
		}
		public void OnSetAvatar(GameData data)
		{
			Singleton<AccountManager>.Instance.UpdateGameData (data);
		}

		public void OnShareFbGold(GameData data)
		{
			Singleton<AccountManager>.Instance.UpdateGameData (data);
		}
		public void OnWatchAdsGold(GameData data)
		{
			Singleton<AccountManager>.Instance.UpdateGameData (data);
		}
		public void OnWin(GameData data)
		{
			// The difference must be taken before UpdateGameData replaces the stored gold: an old
			// value of 100 and a new value of 150 shows 50.
			int sub = data.Gold - Singleton<AccountManager>.Instance.AccGold;
			Singleton<ServicesManager>.Instance.nativePopup.ShowMessage (
				"Thông báo", 
				"Bạn được cộng " + sub + " xu", 
				()=>{} //No handle
			);
			Singleton<AccountManager>.Instance.UpdateGameData (data);
		}
		public void OnLose(GameData data)
		{
			// For a loss the order is reversed: an old value of 100 and a new value of 80 shows
			// 20.
			int sub = Singleton<AccountManager>.Instance.AccGold - data.Gold;
			Singleton<ServicesManager>.Instance.nativePopup.ShowMessage (
				"Thông báo", 
				"Bạn thua mất " + sub + " xu", 
				()=>{} //No handle
			);
			Singleton<AccountManager>.Instance.UpdateGameData (data);
		}
	}
}
