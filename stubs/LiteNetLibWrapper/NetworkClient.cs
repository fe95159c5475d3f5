// Stand-in for the UNET-like LiteNetLib wrapper (LiteNetLibWrapper): the client, over the LiteNetLib
// package. LiteNetLib's events are polled in Update, so every handler runs on the caller's thread.
using System;
using System.Collections.Generic;
using LiteNetLib;

namespace LiteNetLibWrapper
{
	public class NetworkClient
	{
		private readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
		private readonly Queue<NetworkMessage> inbox = new Queue<NetworkMessage>();
		private readonly NetManager manager;
		private NetPeer peer;
		private bool peerConnected;
		private bool stopped;

		public bool isConnected { get; private set; }

		public NetworkClient()
		{
			EventBasedNetListener listener = new EventBasedNetListener();
			listener.PeerConnectedEvent += p =>
			{
				peerConnected = true;
				isConnected = true;
				inbox.Enqueue(new NetworkMessage(NetworkMessage.Connect, p.Id, null));
			};
			// A connect that never got through also ends as a disconnect in LiteNetLib.
			listener.PeerDisconnectedEvent += (p, info) =>
			{
				isConnected = false;
				inbox.Enqueue(new NetworkMessage(peerConnected ? NetworkMessage.Disconnect : NetworkMessage.Error, p.Id, null));
				peerConnected = false;
			};
			listener.NetworkReceiveEvent += (p, packet, channel, method) =>
			{
				NetworkMessage msg = NetworkMessage.FromPacket(packet, p.Id);
				if (msg != null)
					inbox.Enqueue(msg);
			};
			manager = new NetManager(listener);
		}

		public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
		{
			handlers[msgType] = handler;
		}

		public void Connect(string serverIp, int serverPort)
		{
			if (stopped)
				return;
			if (!manager.IsRunning)
				manager.Start();
			peerConnected = false;
			try
			{
				peer = manager.Connect(serverIp, serverPort, string.Empty);
			}
			catch (Exception)
			{
				peer = null;
			}
			if (peer == null)
				inbox.Enqueue(new NetworkMessage(NetworkMessage.Error, -1, null));
		}

		public bool Send(short msgType, MessageBase msg)
		{
			if (!isConnected || peer == null)
				return false;
			peer.Send(NetworkWriter.Pack(msgType, msg), DeliveryMethod.ReliableOrdered);
			return true;
		}

		// Polls LiteNetLib and runs the handlers of what came in, on this thread.
		public void Update()
		{
			if (stopped)
				return;
			manager.PollEvents();
			while (inbox.Count > 0 && !stopped)
			{
				NetworkMessage msg = inbox.Dequeue();
				NetworkMessageDelegate handler;
				if (handlers.TryGetValue(msg.msgType, out handler))
					handler(msg);
			}
		}

		public void Disconnect()
		{
			isConnected = false;
			if (peer != null)
				peer.Disconnect();
		}

		public void Shutdown()
		{
			stopped = true;
			isConnected = false;
			inbox.Clear();
			handlers.Clear();
			manager.Stop();
		}
	}
}
