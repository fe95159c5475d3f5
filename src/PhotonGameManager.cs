/*
 * Drives the online player-versus-player flow around OnlineGameManager. It toggles the start and
 * stop matching buttons and tracks whether a match search or an online game is active. It also
 * sends the player's moves out and passes the opponent's moves in. StartOnlineMatching and
 * StopOnlineMatching call into OnlineGameManager, StartOnlineGame and StopOnlineGame are entered
 * when a game begins or ends, and the isPlayOnlinePvp flag gates surrender.
 */
using UnityEngine;

using System;

using XiangQi;

//=================================
//  PhotonGameManager
//=================================
public class PhotonGameManager : Singleton<PhotonGameManager>
{
	//===========================
	//   Delegates
	//===========================
	#region  Delegates

	public Action<int,int,int,int> onOnlineOpponentMove;

	#endregion

	//===========================
	//   Public Fields
	//===========================
	#region Public Fields

	public GameObject btnStartMatching;
	public GameObject btnStopMatching;
	public bool isMatching;

	#endregion

	//===========================
	//   Private Fields
	//===========================
	#region Private Fields

	bool isPlayOnlinePvp = false;

	#endregion

	//===========================
	//   Unity Callbacks
	//===========================
	void Start()
	{

	}
	
	//===========================
	//   Public Methods
	//===========================
	public void HideAll()
	{
		// An active search is cancelled first, so OnlineGameManager stops matching before both
		// buttons are hidden.
		if (isMatching)
		{
			StopOnlineMatching();
		}

		btnStartMatching.SetActive(false);
		btnStopMatching.SetActive(false);
	}

	public void ShowReadyToMatching()
	{
		btnStartMatching.SetActive(true);
		btnStopMatching.SetActive(false);
	}

	public void StartOnlineMatching()
	{
		// A second press while searching is ignored, so BtnMatch is not called twice.
		if (isMatching)
			return;

		isMatching = true;
		isPlayOnlinePvp = false;

		btnStartMatching.SetActive(false);
		btnStopMatching.SetActive(true);

		OnlineGameManager.Instance.BtnMatch();
	}

	public void StopOnlineMatching()
	{
		isMatching = false;

		ShowReadyToMatching();

		OnlineGameManager.Instance.BtnMatchX();
	}

	public void StartOnlineGame(bool isWhite)
	{
		isMatching = false;
		isPlayOnlinePvp = true;

		rpcStartOnlineGame(isWhite);
	}

	public void QuitOnlineGame()
	{
		isMatching = false;
		isPlayOnlinePvp = false;
	}

	public void Surrender()
	{
		if (isPlayOnlinePvp)
			OnlineGameManager.Instance.Surrender();
	}

	/// <summary>
	/// Both flags are cleared first, and then the reason decides the rest. An opponent quit shows
	/// its popup only if the game has not already ended. A lost connection always stops the game
	/// and shows its popup. Any other reason only clears the flags.
	/// </summary>
	public void StopOnlineGame(OnlineEndReason reason)
	{
		QuitOnlineGame();

		switch (reason)
		{
			case OnlineEndReason.OpponentQuit:
				if (!GameManager.Instance.IsGameEnd())
				{
					GameManager.Instance.StopIfCould();
					UIManager.Instance.ShowPopupEnemyQuit();
				}
			 	break;

			case OnlineEndReason.LostConnect:
				GameManager.Instance.StopIfCould();
				UIManager.Instance.ShowPopupLostConnect();
				break;
		}
	}

	public void SyncPlayerMove(int row1, int col1, int row2, int col2)
	{
		OnlineGameManager.Instance.Move(row1, col1, row2, col2);
	}

	void rpcStartOnlineGame(bool isWhite){
		btnStartMatching.SetActive(false);
		btnStopMatching.SetActive(false);

		GameManager.Instance.StartGameOnlinePvP(isWhite);
	}

	public void rpcOnPlayerMove(int row1, int col1, int row2, int col2)
	{
		// onOnlineOpponentMove must be assigned before an opponent's move arrives. The four
		// numbers keep the same order SyncPlayerMove uses when it sends them.
		onOnlineOpponentMove(row1, col1, row2, col2);
	}
}
