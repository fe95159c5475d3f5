/*
 * Gives the UI and game code one entry point for online play. Each request is forwarded to a
 * LiteNetClient attached to this GameObject, usually after logging a status line. Replies come
 * back through the ResponseHandler set in Awake, which calls back into this manager to start
 * matches, relay opponent moves and begin pinging. A coroutine pings the server once a second
 * while the client component exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Server.Protocols;
using Server.Services;
using Client.Services;
using Client.Modules;

public class OnlineGameManager : Singleton<OnlineGameManager>, IChessClient
{
	private LiteNetClient chessClient;
    private ILogDebug logger;

    public string serverAddress = string.Empty;
    public int serverPort;
    public string testExtendId; //test
    private Coroutine pingCoroutine;
        
    public OnlineGameManager() { }

    void Awake()
    {
        // AddComponent runs the client's Awake at once, which initializes ClientDI, so the logger
        // read below is available.
        chessClient = gameObject.AddComponent<LiteNetClient>();
        chessClient.SetResponseHandler(new ResponseHandler());
        logger = Singleton<ClientDI>.Instance.logger;
    }


    public void StartConnect()
    {
        Debug.Log("Device ID: " + SystemInfo.deviceUniqueIdentifier);   
        ConnectServer(serverAddress, serverPort);
    }

	public bool IsReadyLogin()
	{
		// True only after a successful login on a live connection.
		return chessClient.IsLogin && IsConnected();
	}

    private IEnumerator IEPing()
    {
        WaitForSeconds waitTime = new WaitForSeconds(1f);
        // Loops as long as the client component exists; each Ping sends nothing while
        // disconnected.
        while(chessClient != null)
        {
            yield return waitTime;
            chessClient.Ping();
        }
    }

    ///////////////////////////////////////////////////
    /// UI HOOK
    ///////////////////////////////////////////////////

    //Log state message
    public void SetState(string str)
    {
        logger.Log(str);
    }

    //call to show some loading
    public void ShowLoading()
    {
        
    }
    //call to hide loading
    public void HideLoading()
    {
       
    }

    ///////////////////////////////////////////////////
    /// BUTTON FUNCTIONS
    ///////////////////////////////////////////////////
    public void LoginGuest()
    {
        // The guest user name is the device id with testExtendId appended. The password is empty
        // and the bot flag is false.
        string userID = SystemInfo.deviceUniqueIdentifier + testExtendId;
        string passWord = string.Empty;
        LoginPW(userID, passWord, false);
    }

    public void BtnMatch()
    {
        RequestMatching();
    }

    public void BtnMatchX()
    {
        CancelMatching();
    }

    public void BtnQuit()
    {
        Surrender();
    }

	public void StartMatch(bool isWhite)
	{
		Singleton<PhotonGameManager>.Instance.StartOnlineGame(isWhite);
	}
		
	public void RestartBoard()
	{
        Singleton<GameManager>.Instance.ResetBoard();
	}

    public void OnEnemyMove(MoveData move)
    {
        // Relays the opponent's move to the board as two row and column pairs.
        Singleton<PhotonGameManager>.Instance.rpcOnPlayerMove(move.row1, move.col1, move.row2, move.col2);
    }

	public void EndMatch(string gameOverString)
	{
		SetState(gameOverString);
		// End only sends when the client is in Play, so calling it after the match has ended only
		// logs the text.
		End();
	}

    /////////////////////////////////////////////
    /// CHESS CLIENT INTERFACE
    /////////////////////////////////////////////

    //##Network Connect/Disconnect
    public void ConnectServer(string serverIP, int serverPort)
    {
        chessClient.ConnectServer(serverIP, serverPort);
    }

    public void Reconnect()
    {
        SetState("Start call reconnecting");
        chessClient.Reconnect();
    }

    //##Network Login
    public void LoginPW(string userName, string password, bool isBot)
    {
        SetState("Wait login");
        chessClient.LoginPW(userName, password, isBot);
    }

    public void LoginFB(string fbUserId, string fbAccessToken)
    {
        SetState("Wait login fb");
        chessClient.LoginFB(fbUserId, fbAccessToken);
    }

    //##Network Matching

    public void RequestMatching()
    {
        SetState("Request Matching");
        chessClient.RequestMatching();
    }

    public void CancelMatching()
    {
		SetState("Cancel Matching");
        chessClient.CancelMatching();
    }

    public void Surrender()
    {
        SetState("Surrender Match");
        chessClient.Surrender();
    }

    public void Move(int row1, int col1, int row2, int col2)
    {
        MoveData move = new MoveData();
        // Each coordinate is narrowed to byte, so it must lie in 0 to 255 to arrive unchanged.
        move.row1 = (byte)row1;
        move.col1 = (byte)col1;
        move.row2 = (byte)row2;
        move.col2 = (byte)col2;
        this.Move(move);
    }

    public void Move(MoveData moveInfo)
    {
        chessClient.Move(moveInfo);
    }

    public void TimeUp()
    {
        chessClient.TimeUp();
    }

    public void End()
    {
        chessClient.End();
    }

    ///////////
    /// PING
    /// ///////

    public bool IsConnected()
    {
        return chessClient.IsConnected();
    }

    public void Ping()
    {
        // Stopping the old loop keeps a single ping coroutine alive when OnConnect fires again
        // after a reconnect.
        if (pingCoroutine != null)
        {
            StopCoroutine(pingCoroutine);
        }
        pingCoroutine = StartCoroutine(IEPing());
    }


	/////////////////////
	/// GET_GAME_DATA
	/// /////////////////

	public void GetGameData()
	{
		chessClient.GetGameData ();
	}
	public void AddGold(int number)
	{
		chessClient.AddGold (number);
	}
	public void UseGold(int number)
	{
		chessClient.UseGold (number);
	}
	public void SetAvatar(int avatarId)
	{
        if (!IsConnected())
            return;

		chessClient.SetAvatar (avatarId);
	}
	public void ShareFbGold()
	{
		chessClient.ShareFbGold ();
	}
	public void WatchAdsGold()
	{
		chessClient.WatchAdsGold ();
	}
	public void Win()
	{
		chessClient.Win ();
	}
	public void Lose()
	{
		chessClient.Lose ();
	}
}
