/*
 * Runs the client side of the chess protocol over a NetworkClient, pairing each outgoing request
 * with a reply handler and gating both through one finite-state machine. Public calls check the
 * current State, move the machine into a waiting state, then send. Handlers registered in
 * RegisterHandlers accept a reply only in the matching waiting state, advance the machine, and
 * pass results to the IResponseHandler. Entering each state fires the matching IStateHandler
 * callback. A disconnect or error shuts down and discards the client, so ConnectServer or
 * Reconnect must build a new one. SetResponseHandler has to be called before any reply arrives,
 * since every handler forwards to resHandler.
 */
using System;
using UnityEngine;

using Client.Services;
using Server.Protocols;
using Server.Protocols.Code;
using Server.Protocols.Messages;
using Server.Services;
using LiteNetLibWrapper;
using LiteNetLib.Protocols;
using FSMSharp;

namespace Client.Modules
{
	/// <summary>
	/// Attached at runtime as a component by OnlineGameManager, which then supplies the response
	/// handler.
	/// </summary>
	public class LiteNetClient : MonoBehaviour, IChessClient
	{
		private IMessageFactory msgFactory;
		private ILogDebug logger;
		private IJsonService jsonService;
		private IArguments arguments;
		private IResponseHandler resHandler;
		private IStateHandler stateHandler;
		/// <summary>
		/// Set true only by a successful OnLogin. It is cleared by ConnectServer, OnDisConnect and
		/// OnError, so it describes the current session only.
		/// </summary>
		public bool IsLogin { get; private set; }

		/// <summary>
		/// The server-assigned user id parsed in OnLogin. It stays 0 until the first successful
		/// login and is stamped on every later request.
		/// </summary>
		private uint curUserID;
		/// <summary>
		/// Every public request and reply handler checks this machine's state before acting, and
		/// entering a state runs the IStateHandler callback registered in SetStateHandler.
		/// </summary>
		private FSM<State> fsm;
		/// <summary>
		/// Stores the last address given to ConnectServer, which Reconnect reuses.
		/// </summary>
		private string serverIP;
		private int serverPort;

		/// <summary>
		/// Null whenever no connection attempt is live. The disconnect and error handlers null it,
		/// and IsConnected treats null as disconnected.
		/// </summary>
		private NetworkClient client;

		private void Awake()
		{
			// Init must run before any service is read from the container.
			Singleton<ClientDI>.Instance.Init();
			msgFactory = Singleton<ClientDI>.Instance.messager;
			logger = Singleton<ClientDI>.Instance.logger;
			arguments = Singleton<ClientDI>.Instance.argumenter;
			jsonService = Singleton<ClientDI>.Instance.jsoner;

			// Only the state handler comes from the container here; the response handler arrives
			// later through SetResponseHandler.
			SetStateHandler(Singleton<ClientDI>.Instance.stateHandler);
		}

		public void SetStateHandler(IStateHandler stateHandler)
		{
			this.stateHandler = stateHandler;
			// A fresh machine is built on each call, so calling this again also resets the state
			// to NotConnect.
			fsm = new FSM<State>("client-state-fsm");
			fsm.Add(State.NotConnect).OnEnter(stateHandler.OnNotConnect);
			fsm.Add(State.WaitConnect).OnEnter(stateHandler.OnWaitConnect);
			fsm.Add(State.NotLogin).OnEnter(stateHandler.OnNotLogin);
			fsm.Add(State.WaitLogin).OnEnter(stateHandler.OnWaitLogin);
			fsm.Add(State.NotMatch).OnEnter(stateHandler.OnNotMatch);
			fsm.Add(State.WaitMatch).OnEnter(stateHandler.OnWaitMatch);
			fsm.Add(State.Play).OnEnter(stateHandler.OnPlay);
			fsm.Add(State.WaitEnd).OnEnter(stateHandler.OnWaitEnd);
			// This is the starting state, and ConnectServer acts only from here.
			fsm.CurrentState = State.NotConnect;
		}

		///////////////////////////////////////
		/// UNITY GAMEOBJECT LIFE CYCLE
		///////////////////////////////////////
		public void SetResponseHandler(IResponseHandler resHandler)
		{
			this.resHandler = resHandler;
		}

		void Update()
		{
			// Polls the wrapper once per frame while a client exists.
			if (client != null)
				client.Update();
		}

		void OnApplicationQuit()
		{
			if (client != null)
				client.Disconnect();
		}

		///////////////////////////////////////
		/// PUBLIC FUNCTIONS
		///////////////////////////////////////

		public void ConnectServer(string serverIP, int serverPort)
		{
			//If already connected. Call "Connect" is no relevance
			if (fsm.CurrentState != State.NotConnect)
				return;

			IsLogin = false;
			this.serverIP = serverIP;
			this.serverPort = serverPort;

			// If the state is NotConnect but a client still exists, nothing is sent. The
			// disconnect and error handlers clear the field, so this branch is normally taken.
			if (client == null)
			{
				client = new NetworkClient();
				// Handlers are registered before Connect so the connect callback is caught.
				RegisterHandlers(client);

				// The state must be WaitConnect before connecting, because OnConnect ignores the
				// callback in any other state.
				fsm.CurrentState = State.WaitConnect;
				client.Connect(serverIP, serverPort);
			}
		}

		public void Reconnect()
		{
			// Unlike ConnectServer, this makes no state check. Any existing client is disconnected
			// and shut down, then a new one connects to the address stored by the last
			// ConnectServer call.
			if (client != null)
			{
				client.Disconnect();
				client.Shutdown();
				client = null;
			}

			if (client == null)
			{
				client = new NetworkClient();
				RegisterHandlers(client);

				fsm.CurrentState = State.WaitConnect;
				client.Connect(serverIP, serverPort);
			}
			else
			{
				client.Connect(serverIP, serverPort);
			}
		}

		private void RegisterHandlers(NetworkClient client)
		{
			client.RegisterHandler(NetworkMessage.Connect, OnConnect);
			client.RegisterHandler(NetworkMessage.Disconnect, OnDisConnect);
			client.RegisterHandler(NetworkMessage.Error, OnError);

			client.RegisterHandler(MsgCode.Login, OnLogin);

			client.RegisterHandler(MsgCode.Match, OnMatch);
			client.RegisterHandler(MsgCode.MatchX, OnMatchCancelRes);

			client.RegisterHandler(MsgCode.Move, OnEnemyMove);
			client.RegisterHandler(MsgCode.MoveRes, OnMoveRes);
			client.RegisterHandler(MsgCode.Quit, OnEnemyQuit);
			client.RegisterHandler(MsgCode.TimeUp, OnEnemyTimeOut);
			client.RegisterHandler(MsgCode.EndRes, OnEndResponse);

			client.RegisterHandler(MsgCode.GetGameData, OnGetGameData);
			client.RegisterHandler(MsgCode.AddGold, OnAddGold);
			client.RegisterHandler(MsgCode.UseGold, OnUseGold);
			client.RegisterHandler(MsgCode.SetAvatar, OnSetAvatar);

			client.RegisterHandler(MsgCode.ShareFbGold, OnShareFbGold);
			client.RegisterHandler(MsgCode.WatchAdsGold, OnWatchAdsGold);

			client.RegisterHandler(MsgCode.Win, OnWin);
			client.RegisterHandler(MsgCode.Lose, OnLose);
		}

		public void LoginPW(string userName, string password, bool isBot)
		{
			// A second login while one is pending is ignored.
			if (fsm.CurrentState == State.WaitLogin)
				return;

			if (!IsConnected())
			{
				resHandler.OnLoginNotResponse();
				return;
			}

			LoginReqMessage loginMsg = new LoginReqMessage(userName, password);

			StringMessage msg = new StringMessage();
			msg.value = jsonService.ToJson(loginMsg);

			// isBot only picks the message code; the JSON payload is built the same way.
			short msgType = isBot ? MsgCode.LoginBot : MsgCode.Login;

			// WaitLogin must be set before sending, since OnLogin drops replies in any other
			// state.
			fsm.CurrentState = State.WaitLogin;
			client.Send(msgType, msg);
		}

		public void LoginFB(string fbUserId, string fbAccessToken)
		{
			if (fsm.CurrentState == State.WaitLogin)
				return;

			if (!IsConnected())
			{
				resHandler.OnLoginNotResponse();
				return;
			}

			// The Facebook id and token fill the same name and password fields that LoginPW uses.
			LoginReqMessage loginMsg = new LoginReqMessage(fbUserId, fbAccessToken);

			StringMessage msg = new StringMessage();
			msg.value = jsonService.ToJson(loginMsg);

			short msgType = MsgCode.LoginFB;

			fsm.CurrentState = State.WaitLogin;
			client.Send(msgType, msg);
		}

		public void GetGameData()
		{
			// These data requests check only the connection, not the state. They carry curUserID,
			// which is 0 before login.
			if (!IsConnected())
				return;

			StringMessage msg = new StringMessage();
			msg.uid = curUserID;
			msg.value = arguments.GetArgsJson(curUserID);

			client.Send(MsgCode.GetGameData, msg);
		}
		public void AddGold(int number)
		{
			if (!IsConnected())
				return;

			StringMessage msg = new StringMessage();
			msg.uid = curUserID;
			msg.value = arguments.GetArgsJson(curUserID, number);

			client.Send(MsgCode.AddGold, msg);
		}
		public void UseGold(int number)
		{
			if (!IsConnected())
				return;

			StringMessage msg = new StringMessage();
			msg.uid = curUserID;
			msg.value = arguments.GetArgsJson(curUserID, number);

			client.Send(MsgCode.UseGold, msg);
		}
		public void SetAvatar(int avatarId)
		{
			if (!IsConnected())
				return;

			StringMessage msg = new StringMessage();
			msg.uid = curUserID;
			msg.value = arguments.GetArgsJson(curUserID, avatarId);

			client.Send(MsgCode.SetAvatar, msg);
		}
		public void ShareFbGold()
		{
			if (!IsConnected())
				return;

			StringMessage msg = new StringMessage();
			msg.uid = curUserID;
			msg.value = arguments.GetArgsJson(curUserID);

			client.Send(MsgCode.ShareFbGold, msg);
		}
		public void WatchAdsGold()
		{
			if (!IsConnected())
				return;

			StringMessage msg = new StringMessage();
			msg.uid = curUserID;
			msg.value = arguments.GetArgsJson(curUserID);

			client.Send(MsgCode.WatchAdsGold, msg);
		}
		public void Win()
		{
			if (!IsConnected())
				return;

			StringMessage msg = new StringMessage();
			msg.uid = curUserID;
			msg.value = arguments.GetArgsJson(curUserID);

			client.Send(MsgCode.Win, msg);
		}
		public void Lose()
		{
			if (!IsConnected())
				return;

			StringMessage msg = new StringMessage();
			msg.uid = curUserID;
			msg.value = arguments.GetArgsJson(curUserID);

			client.Send(MsgCode.Lose, msg);
		}

		public void RequestMatching()
		{
			// Matching can start only from NotMatch. That state is reached after a successful
			// login, a failed or cancelled match, an opponent quit or timeout, or an end reply.
			if (fsm.CurrentState != State.NotMatch)
				return;

			if (!IsConnected())
			{
				resHandler.OnMatchingNotResponse();
				return;
			}
			fsm.CurrentState = State.WaitMatch;

			ActionMessage msg = msgFactory.GetActionMessage(curUserID);
			client.Send(MsgCode.Match, msg);
		}

		public void CancelMatching()
		{
			if (fsm.CurrentState != State.WaitMatch)
				return;

			if (!IsConnected())
				return;

			// The state stays WaitMatch until OnMatchCancelRes or OnMatch moves it.
			ActionMessage msg = msgFactory.GetActionMessage(curUserID);
			client.Send(MsgCode.MatchX, msg);
		}

		public void Surrender()
		{
			if (fsm.CurrentState != State.Play)
				return;

			if (!IsConnected())
				return;
			// Only OnEndResponse moves the machine out of WaitEnd.
			fsm.CurrentState = State.WaitEnd;

			ActionMessage msg = msgFactory.GetActionMessage(curUserID);
			client.Send(MsgCode.Quit, msg);
		}

		public void Move(MoveData moveInfo)
		{
			if (fsm.CurrentState != State.Play)
				return;

			if (!IsConnected())
			{
				resHandler.OnMoveNotResponse();
				return;
			}

			// A move does not change state; the game stays in Play while OnMoveRes and OnEnemyMove
			// are handled.
			MoveMessage msg = new MoveMessage();
			msg.uid = curUserID;
			msg.move = moveInfo;
			client.Send(MsgCode.Move, msg);
		}

		public void TimeUp()
		{
			if (fsm.CurrentState != State.Play)
				return;

			if (!IsConnected())
				return;
			// Unlike Surrender and End, time-up returns straight to NotMatch without waiting for a
			// reply.
			fsm.CurrentState = State.NotMatch;

			ActionMessage msg = msgFactory.GetActionMessage(curUserID);
			client.Send(MsgCode.TimeUp, msg);
		}

		public void End()
		{
			if (fsm.CurrentState != State.Play)
				return;

			if (!IsConnected())
				return;
			fsm.CurrentState = State.WaitEnd;

			ActionMessage msg = msgFactory.GetActionMessage(curUserID);
			client.Send(MsgCode.End, msg);
		}

		public bool IsConnected()
		{
			return client != null && client.isConnected;
		}

		public void Ping()
		{
			if (IsConnected())
			{
				EmptyMessage msg = msgFactory.GetEmptyMessage();
				client.Send(MsgCode.Ping, msg);
			}
		}

		////////////////////////////////////////////////
		/// ON MESSAGE HANDLERS
		////////////////////////////////////////////////
		private void OnConnect(NetworkMessage netMsg)
		{
			// Ignores the callback unless a connect is pending, for example after OnError has
			// already reset the state to NotConnect.
			if (fsm.CurrentState == State.WaitConnect)
			{
				logger.Log("client connect");
				fsm.CurrentState = State.NotLogin;
				resHandler.OnConnect();
			}
		}

		private void OnDisConnect(NetworkMessage netMsg)
		{
			// Prevents a second notice after OnError or an earlier disconnect has already reset
			// the state.
			if (fsm.CurrentState == State.NotConnect)
				return;

			logger.Log("client disconnect");
			// The previous state is kept to pick the callback. Play goes to OnDisConnectPlay,
			// WaitMatch to OnDisConnectMatching, and every other state, such as NotMatch or
			// WaitEnd, to OnDisConnectLogin.
			State prevState = fsm.CurrentState;
			fsm.CurrentState = State.NotConnect;

			// Discarding the client lets a later ConnectServer create a new one.
			client.Shutdown();
			client = null;

			IsLogin = false;
			if (prevState == State.Play)
			{
				resHandler.OnDisConnectPlay();
			}
			else if (prevState == State.WaitMatch)
			{
				resHandler.OnDisConnectMatching();
			}
			else
			{
				resHandler.OnDisConnectLogin();
			}
		}

		//when connect failed
		public void OnError(NetworkMessage netMsg)
		{
			if (fsm.CurrentState == State.NotConnect)
				return;

			logger.Log("Error connecting");
			// Same teardown as OnDisConnect, except that a failure during WaitMatch is reported
			// through OnDisConnectLogin.
			State prevState = fsm.CurrentState;
			fsm.CurrentState = State.NotConnect;

			client.Shutdown();
			client = null;

			IsLogin = false;
			if (prevState == State.Play)
			{
				resHandler.OnDisConnectPlay();
			}
			else
			{
				resHandler.OnDisConnectLogin();
			}
		}

		//sync message
		private void OnLogin(NetworkMessage netMsg)
		{
			if (fsm.CurrentState != State.WaitLogin)
				return;

			logger.Log("client OnLoginPW: " + netMsg.ToString());

			StringMessage netJson = netMsg.ReadMessage<StringMessage>();
			// The reply arrives as JSON inside a StringMessage and is decoded by the message
			// factory.
			LoginResMessage loginMsg = msgFactory.GetFromStringMessage<LoginResMessage>(netJson.value);
			bool isError = ErrorCode.IsError(loginMsg.error);

			logger.Log("client login error: " + isError);

			//login success
			if (!isError)
			{
				fsm.CurrentState = State.NotMatch;
				logger.Log("client login : " + loginMsg.userId + " , " + loginMsg.userName);

				// For a userId of "42", curUserID becomes 42. A non-numeric id leaves it at 0,
				// because TryParse writes 0 on failure.
				UInt32.TryParse(loginMsg.userId, out curUserID);
				logger.Log("curUserID = " + curUserID);

				IsLogin = true;
				resHandler.OnLoginSuccess(loginMsg.userId, loginMsg.userName);
			}
			//login error
			else
			{
				// A failed login returns to NotLogin so that LoginPW or LoginFB can be tried
				// again.
				fsm.CurrentState = State.NotLogin;
				resHandler.OnLoginError(loginMsg.error);
			}
		}

		private void OnMatch(NetworkMessage netMsg)
		{
			if (fsm.CurrentState != State.WaitMatch)
				return;

			logger.Log("client OnMatch: " + netMsg.ToString());
			// Unlike the login reply, the match reply is read as a typed message, not as JSON.
			MatchResMessage msg = netMsg.ReadMessage<MatchResMessage>();
			if (!ErrorCode.IsError(msg.error))
			{
				fsm.CurrentState = State.Play;
				resHandler.OnMatchingSuccess(msg.matchID, msg.enemy, msg.isWhite, msg.moveTime);
			}
			else
			{
				fsm.CurrentState = State.NotMatch;
				resHandler.OnMatchingError(msg.error);
			}
		}

		private void OnMatchCancelRes(NetworkMessage netMsg)
		{
			// If the match reply arrives first and moves the state to Play, this late cancel reply
			// is ignored.
			if (fsm.CurrentState != State.WaitMatch)
				return;

			logger.Log("client OnMatchCancelRes");
			fsm.CurrentState = State.NotMatch;
			resHandler.OnMatchCancelResponse();
		}

		private void OnMoveRes(NetworkMessage netMsg)
		{
			if (fsm.CurrentState != State.Play)
				return;

			logger.Log("client OnMoveRes");
			resHandler.OnMoveSuccess();
		}

		private void OnEnemyMove(NetworkMessage netMsg)
		{
			if (fsm.CurrentState != State.Play)
				return;

			logger.Log("client OnEnemyMove");
			MoveMessage msg = netMsg.ReadMessage<MoveMessage>();
			resHandler.OnEnemyMove(msg.move);
		}

		private void OnEnemyQuit(NetworkMessage netMsg)
		{
			if (fsm.CurrentState != State.Play)
				return;

			logger.Log("client OnEnemyQuit");
			fsm.CurrentState = State.NotMatch;
			resHandler.OnEnemyQuit();
		}

		private void OnEnemyTimeOut(NetworkMessage netMsg)
		{
			if (fsm.CurrentState != State.Play)
				return;

			logger.Log("client OnEnemyTimeOut");
			fsm.CurrentState = State.NotMatch;
			resHandler.OnEnemyTimeOut();
		}

		private void OnEndResponse(NetworkMessage netMsg)
		{
			if (fsm.CurrentState != State.WaitEnd)
				return;

			logger.Log("client OnEndResponse");
			fsm.CurrentState = State.NotMatch;
			resHandler.OnEndResponse();
		}

		private void OnGetGameData(NetworkMessage netMsg)
		{
			// These data handlers are not gated by state. They answer requests from GetGameData
			// and from the gold, avatar and result calls.
			logger.Log("client OnGetGameData");
			StringMessage netJson = netMsg.ReadMessage<StringMessage> ();
			logger.Log ("Message: " + netJson.value);

			// The payload is a JSON array, and only its first element is forwarded.
			GameData[] datas = jsonService.FromJson<GameData[]> (netJson.value);
			if (datas != null) {
				resHandler.OnNewGameData (datas[0]);
			}
		}

		private void OnAddGold(NetworkMessage netMsg)
		{
			logger.Log("client OnAddGold");
			StringMessage netJson = netMsg.ReadMessage<StringMessage> ();
			logger.Log ("Message: " + netJson.value);

			// Same decoding as OnGetGameData, taking the first array element.
			var data = jsonService.FromJson<GameData[]>(netJson.value)[0];
			resHandler.OnAddGold (data);
		}

		private void OnUseGold(NetworkMessage netMsg)
		{
			logger.Log("client OnUseGold");
			StringMessage netJson = netMsg.ReadMessage<StringMessage> ();
			logger.Log ("Message: " + netJson.value);

			var data = jsonService.FromJson<GameData[]>(netJson.value)[0];
			resHandler.OnUseGold (data);
		}

		private void OnSetAvatar(NetworkMessage netMsg)
		{
			logger.Log("client OnSetAvatar");
			StringMessage netJson = netMsg.ReadMessage<StringMessage> ();
			logger.Log ("Message: " + netJson.value);

			var data = jsonService.FromJson<GameData[]>(netJson.value)[0];
			resHandler.OnSetAvatar (data);
		}

		private void OnShareFbGold(NetworkMessage netMsg)
		{
			logger.Log("client OnShareFbGold");
			StringMessage netJson = netMsg.ReadMessage<StringMessage>();
			logger.Log ("Message: " + netJson.value);

			var data = jsonService.FromJson<GameData[]>(netJson.value)[0];
			resHandler.OnShareFbGold (data);
		}

		private void OnWatchAdsGold(NetworkMessage netMsg)
		{
			logger.Log("client OnWatchAdsGold");
			StringMessage netJson = netMsg.ReadMessage<StringMessage>();
			logger.Log ("Message: " + netJson.value);

			var data = jsonService.FromJson<GameData[]>(netJson.value)[0];
			resHandler.OnWatchAdsGold (data);
		}

		private void OnWin(NetworkMessage netMsg)
		{
			logger.Log("client OnWin");
			StringMessage netJson = netMsg.ReadMessage<StringMessage>();
			logger.Log ("Message: " + netJson.value);

			var data = jsonService.FromJson<GameData[]>(netJson.value)[0];
			resHandler.OnWin (data);
		}

		private void OnLose(NetworkMessage netMsg)
		{
			logger.Log("client OnLose");
			StringMessage netJson = netMsg.ReadMessage<StringMessage>();
			logger.Log ("Message: " + netJson.value);

			var data = jsonService.FromJson<GameData[]>(netJson.value)[0];
			resHandler.OnLose (data);
		}
	}
}
