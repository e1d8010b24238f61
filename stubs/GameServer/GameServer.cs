// Plain stand-in for the game server, written for this project.
// A small WebSocket server (TcpListener + hand-made HTTP upgrade) on the regist and get ports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class GameServer
{
	const string WebSocketGuid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";

	string mHost;
	int mRegistPort;
	int mGetPort;
	TcpListener mRegistListener;
	TcpListener mGetListener;
	CancellationTokenSource mCancel;
	int mStageCount;
	object mLock = new object();
	List<string> mReceived = new List<string>();
	List<byte[]> mUploads = new List<byte[]>();
	List<TcpClient> mClients = new List<TcpClient>();

	public GameServer(string aHost = "127.0.0.1", int aRegistPort = 31217, int aGetPort = 31218)
	{
		mHost = aHost;
		mRegistPort = aRegistPort;
		mGetPort = aGetPort;
	}

	public List<string> Received { get { lock (mLock) return new List<string>(mReceived); } }
	public List<byte[]> Uploads { get { lock (mLock) return new List<byte[]>(mUploads); } }

	public void Start()
	{
		IPAddress address;
		if (!IPAddress.TryParse(mHost, out address))
			address = IPAddress.Loopback;
		mCancel = new CancellationTokenSource();
		mRegistListener = new TcpListener(address, mRegistPort);
		mGetListener = new TcpListener(address, mGetPort);
		mRegistListener.Start();
		mGetListener.Start();
		Task.Run(() => AcceptLoop(mRegistListener, true));
		Task.Run(() => AcceptLoop(mGetListener, false));
	}

	public void Stop()
	{
		if (mCancel == null)
			return;
		mCancel.Cancel();
		try { mRegistListener.Stop(); } catch (Exception) { }
		try { mGetListener.Stop(); } catch (Exception) { }
		lock (mLock) {
			foreach (TcpClient client in mClients) {
				try { client.Close(); } catch (Exception) { }
			}
			mClients.Clear();
		}
		mCancel = null;
	}

	async Task AcceptLoop(TcpListener listener, bool regist)
	{
		CancellationToken token = mCancel.Token;
		while (!token.IsCancellationRequested) {
			TcpClient client;
			try {
				client = await listener.AcceptTcpClientAsync(token).ConfigureAwait(false);
			} catch (Exception) {
				return;
			}
			lock (mLock) mClients.Add(client);
			_ = Task.Run(() => HandleClient(client, regist, token));
		}
	}

	async Task HandleClient(TcpClient client, bool regist, CancellationToken token)
	{
		try {
			NetworkStream stream = client.GetStream();
			string key = ReadHandshakeKey(stream);
			if (key == null) {
				byte[] bad = Encoding.ASCII.GetBytes("HTTP/1.1 400 Bad Request\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
				stream.Write(bad, 0, bad.Length);
				return;
			}
			string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + WebSocketGuid)));
			byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
			stream.Write(response, 0, response.Length);
			using (System.Net.WebSockets.WebSocket socket = System.Net.WebSockets.WebSocket.CreateFromStream(stream, true, null, TimeSpan.FromSeconds(30)))
				await ServeMessages(socket, regist, token).ConfigureAwait(false);
		} catch (Exception) {
		} finally {
			lock (mLock) mClients.Remove(client);
			try { client.Close(); } catch (Exception) { }
		}
	}

	static string ReadHandshakeKey(Stream stream)
	{
		// Read byte by byte up to the blank line so no WebSocket frame byte is consumed.
		StringBuilder header = new StringBuilder();
		while (!header.ToString().EndsWith("\r\n\r\n", StringComparison.Ordinal)) {
			int b = stream.ReadByte();
			if (b < 0 || header.Length > 16384)
				return null;
			header.Append((char)b);
		}
		foreach (string line in header.ToString().Split("\r\n")) {
			int colon = line.IndexOf(':');
			if (colon > 0 && line.Substring(0, colon).Trim().Equals("Sec-WebSocket-Key", StringComparison.OrdinalIgnoreCase))
				return line.Substring(colon + 1).Trim();
		}
		return null;
	}

	async Task ServeMessages(System.Net.WebSockets.WebSocket socket, bool regist, CancellationToken token)
	{
		byte[] buffer = new byte[8192];
		MemoryStream message = new MemoryStream();
		while (socket.State == WebSocketState.Open && !token.IsCancellationRequested) {
			WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), token).ConfigureAwait(false);
			if (result.MessageType == WebSocketMessageType.Close) {
				await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ConfigureAwait(false);
				return;
			}
			message.Write(buffer, 0, result.Count);
			if (!result.EndOfMessage)
				continue;
			byte[] data = message.ToArray();
			message.SetLength(0);
			string text;
			lock (mLock) {
				if (result.MessageType == WebSocketMessageType.Binary) {
					text = "<binary " + data.Length + " bytes>";
					mUploads.Add(data);
				} else {
					text = Encoding.UTF8.GetString(data);
				}
				mReceived.Add(text);
			}
			Console.WriteLine((regist ? "[regist] " : "[get] ") + text);
			string answer = null;
			if (regist)
				answer = Interlocked.Increment(ref mStageCount).ToString();
			else if (result.MessageType == WebSocketMessageType.Text && (text.StartsWith("update,", StringComparison.Ordinal) || text.StartsWith("clear,", StringComparison.Ordinal) || text.StartsWith("clear_rank,", StringComparison.Ordinal)))
				answer = "ok";
			if (answer != null)
				await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(answer)), WebSocketMessageType.Text, true, token).ConfigureAwait(false);
		}
	}

	static void Main(string[] args)
	{
		string host = args.Length > 0 ? args[0] : "127.0.0.1";
		int registPort = args.Length > 1 ? int.Parse(args[1]) : 31217;
		int getPort = args.Length > 2 ? int.Parse(args[2]) : 31218;
		GameServer server = new GameServer(host, registPort, getPort);
		server.Start();
		Console.WriteLine("GameServer listening on " + host + ":" + registPort + " and " + host + ":" + getPort);
		Thread.Sleep(Timeout.Infinite);
	}
}
