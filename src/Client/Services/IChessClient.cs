/*
 * Declares the calls a chess client makes to a server: connecting and reconnecting, login by
 * password or by user id and token, matchmaking and its cancellation, moves, surrender, time-up
 * and end of game, a ping, and requests for game data, gold, avatar and win or loss records.
 */
using System.Net.Sockets;
using UnityEngine;
using Server.Protocols;

namespace Client.Services
{
	public interface IChessClient
	{
		void ConnectServer(string serverIP, int serverPort);
		void Reconnect();
		void LoginPW(string userName, string password, bool isBot);
		void LoginFB(string userId, string accessToken);
		void RequestMatching();
		void CancelMatching();
		void Surrender();
		void Move(MoveData moveInfo);
		void TimeUp();
		void End();
		bool IsConnected();
		void Ping();

		void GetGameData ();
		void AddGold (int number);
		void UseGold (int number);
		void SetAvatar (int avatarId);
		void ShareFbGold ();
		void WatchAdsGold ();
		void Win ();
		void Lose ();
	}
}
