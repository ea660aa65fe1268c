// Stand-in for the game's login server and game server: a TCP listener on loopback (127.0.0.1
// and ::1 on the same port, since the client may resolve "localhost" to either) and one
// connection per client, cut into packets by the size field of the header.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandInServer
{
	public interface IPacketHandler
	{
		// One request, unscrambled (header included).
		void OnPacket(Session session, short type, short callbackID, byte[] plain);
		void OnClose(Session session);
	}

	public class Session
	{
		readonly Socket m_Socket;
		readonly object m_SendLock = new object();
		bool m_Closed;

		public readonly string Name;

		// Set by the game server at login.
		public PlayerState Player;

		public Session(Socket socket, string name)
		{
			m_Socket = socket;
			Name = name;
		}

		public bool IsClosed { get { return m_Closed; } }

		// Sends a packet under its own class's type code.
		public void Send(JPPacket packet, short error, short callbackID)
		{
			Send(packet, PacketCatalog.TypeCode(packet.GetType()), error, callbackID);
		}

		// Sends a packet under the given type code (for a class registered under another name).
		public void Send(JPPacket packet, short type, short error, short callbackID)
		{
			byte[] bytes;
			if (packet.Size() > Wire.MaxReplySize)
			{
				Log.Write(Name + ": " + packet.GetType().Name + " is longer than the client reads; sending the header only");
				bytes = Wire.EncodeHeader(type, error, callbackID);
			}
			else
			{
				bytes = Wire.Encode(packet, type, error, callbackID);
			}
			Write(bytes);
		}

		public void SendHeader(short type, short error, short callbackID)
		{
			Write(Wire.EncodeHeader(type, error, callbackID));
		}

		void Write(byte[] bytes)
		{
			lock (m_SendLock)
			{
				if (m_Closed)
					return;
				try
				{
					int sent = 0;
					while (sent < bytes.Length)
						sent += m_Socket.Send(bytes, sent, bytes.Length - sent, SocketFlags.None);
				}
				catch (SocketException)
				{
					Close();
				}
				catch (ObjectDisposedException)
				{
					m_Closed = true;
				}
			}
		}

		public void Close()
		{
			lock (m_SendLock)
			{
				if (m_Closed)
					return;
				m_Closed = true;
			}
			try { m_Socket.Shutdown(SocketShutdown.Both); } catch { }
			m_Socket.Close();
		}

		// Reads packets until the client closes; runs on the connection's own thread.
		internal void Run(IPacketHandler handler)
		{
			byte[] buffer = new byte[Wire.MaxRequestSize * 2];
			int filled = 0;
			try
			{
				while (!m_Closed)
				{
					int read = m_Socket.Receive(buffer, filled, buffer.Length - filled, SocketFlags.None);
					if (read <= 0)
						break;
					filled += read;

					int offset = 0;
					while (filled - offset >= Wire.HeaderSize)
					{
						short size = Wire.ReadSize(buffer, offset);
						if (size < Wire.HeaderSize || size > Wire.MaxRequestSize)
						{
							Log.Write(Name + ": wrong packet size " + size + ", closing");
							Close();
							return;
						}
						if (filled - offset < size)
							break;

						byte[] plain = new byte[size];
						Buffer.BlockCopy(buffer, offset, plain, 0, size);
						Wire.Crypt(plain, 0, size);
						offset += size;

						try
						{
							handler.OnPacket(this, Wire.ReadType(plain, 0), Wire.ReadCallbackID(plain, 0), plain);
						}
						catch (Exception e)
						{
							Log.Write(Name + ": request " + Wire.ReadType(plain, 0) + " failed: " + e);
						}
					}
					if (offset > 0)
					{
						Buffer.BlockCopy(buffer, offset, buffer, 0, filled - offset);
						filled -= offset;
					}
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			finally
			{
				Close();
				handler.OnClose(this);
			}
		}
	}

	public class Listener
	{
		readonly string m_Name;
		readonly IPacketHandler m_Handler;
		readonly List<Socket> m_Listeners = new List<Socket>();
		readonly List<Session> m_Sessions = new List<Session>();
		bool m_Stopped;

		public int Port { get; private set; }

		public Listener(string name, int port, IPacketHandler handler)
		{
			m_Name = name;
			Port = port;
			m_Handler = handler;
		}

		// Port 0 takes a free port (the same one on both addresses).
		public void Start()
		{
			Socket v4 = Bind(IPAddress.Loopback, Port);
			Port = ((IPEndPoint)v4.LocalEndPoint).Port;
			m_Listeners.Add(v4);
			if (Socket.OSSupportsIPv6)
			{
				try
				{
					m_Listeners.Add(Bind(IPAddress.IPv6Loopback, Port));
				}
				catch (SocketException e)
				{
					Log.Write(m_Name + ": no IPv6 loopback (" + e.SocketErrorCode + "), listening on 127.0.0.1 only");
				}
			}
			foreach (Socket s in m_Listeners)
			{
				Socket listener = s;
				Thread t = new Thread(() => AcceptLoop(listener));
				t.IsBackground = true;
				t.Name = m_Name + " accept";
				t.Start();
			}
			Log.Write(m_Name + " listening on port " + Port);
		}

		static Socket Bind(IPAddress address, int port)
		{
			Socket s = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			if (address.AddressFamily == AddressFamily.InterNetworkV6)
				s.DualMode = false;
			s.Bind(new IPEndPoint(address, port));
			s.Listen(16);
			return s;
		}

		void AcceptLoop(Socket listener)
		{
			while (!m_Stopped)
			{
				Socket client;
				try
				{
					client = listener.Accept();
				}
				catch (SocketException)
				{
					if (m_Stopped) return;
					continue;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				client.NoDelay = true;
				Session session = new Session(client, m_Name);
				lock (m_Sessions)
					m_Sessions.Add(session);
				Thread t = new Thread(() =>
				{
					session.Run(m_Handler);
					lock (m_Sessions)
						m_Sessions.Remove(session);
				});
				t.IsBackground = true;
				t.Name = m_Name + " connection";
				t.Start();
			}
		}

		public void Stop()
		{
			m_Stopped = true;
			foreach (Socket s in m_Listeners)
			{
				try { s.Close(); } catch { }
			}
			m_Listeners.Clear();
			Session[] sessions;
			lock (m_Sessions)
				sessions = m_Sessions.ToArray();
			foreach (Session s in sessions)
				s.Close();
		}
	}

	public static class Log
	{
		// Where the server's lines go (standard error by default; a test may silence it).
		public static TextWriter Output = Console.Error;

		public static void Write(string line)
		{
			TextWriter w = Output;
			if (w != null)
			{
				lock (w)
					w.WriteLine("[server] " + line);
			}
		}
	}
}
