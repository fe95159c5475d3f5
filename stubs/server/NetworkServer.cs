// Stand-in for the game server's network side (the UNET-like wrapper's server half) over the
// LiteNetLib package: connections are LiteNetLib peers, messages are short msgType + body.
using System;
using System.Collections.Generic;
using LiteNetLib;
using LiteNetLibWrapper;

namespace Server
{
	public class NetworkServer
	{
		private readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
		private readonly Dictionary<int, NetPeer> peers = new Dictionary<int, NetPeer>();
		private readonly Queue<NetworkMessage> inbox = new Queue<NetworkMessage>();
		private readonly NetManager manager;

		public int Port { get { return manager.LocalPort; } }

		public NetworkServer()
		{
			EventBasedNetListener listener = new EventBasedNetListener();
			listener.ConnectionRequestEvent += request => request.Accept();
			listener.PeerConnectedEvent += p =>
			{
				peers[p.Id] = p;
				inbox.Enqueue(new NetworkMessage(NetworkMessage.Connect, p.Id, null));
			};
			listener.PeerDisconnectedEvent += (p, info) =>
			{
				peers.Remove(p.Id);
				inbox.Enqueue(new NetworkMessage(NetworkMessage.Disconnect, p.Id, null));
			};
			listener.NetworkReceiveEvent += (p, packet, channel, method) =>
			{
				NetworkMessage msg = NetworkMessage.FromPacket(packet, p.Id);
				if (msg != null)
					inbox.Enqueue(msg);
			};
			manager = new NetManager(listener);
		}

		public bool Start(int port)
		{
			return manager.Start(port);
		}

		public void Stop()
		{
			manager.Stop();
		}

		public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
		{
			handlers[msgType] = handler;
		}

		public void SendTo(int connectionId, short msgType, MessageBase msg)
		{
			NetPeer peer;
			if (peers.TryGetValue(connectionId, out peer))
				peer.Send(NetworkWriter.Pack(msgType, msg), DeliveryMethod.ReliableOrdered);
		}

		// Polls LiteNetLib and runs the handlers on this thread; a failing handler is logged and skipped.
		public void Update()
		{
			manager.PollEvents();
			while (inbox.Count > 0)
			{
				NetworkMessage msg = inbox.Dequeue();
				NetworkMessageDelegate handler;
				if (!handlers.TryGetValue(msg.msgType, out handler))
					continue;
				try
				{
					handler(msg);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[server] message " + msg.msgType + " failed: " + e.Message);
				}
			}
		}
	}
}
