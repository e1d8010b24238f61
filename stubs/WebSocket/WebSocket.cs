// Replacement, written for this project, of the WebSocket add-on class the game scripts use.
// It runs over System.Net.WebSockets.ClientWebSocket and needs only the .NET base library.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class WebSocket
{
	Uri mUrl;
	ClientWebSocket mSocket = new ClientWebSocket();
	ConcurrentQueue<string> mMessages = new ConcurrentQueue<string>();
	Task mReceiveTask;
	object mSendLock = new object();
	volatile bool mConnected;
	volatile bool mClosed;
	volatile string mError;

	public WebSocket(Uri url)
	{
		mUrl = url;
	}

	public string Error { get { return mError; } }

	public IEnumerator Connect()
	{
		Task task = null;
		try {
			task = mSocket.ConnectAsync(mUrl, CancellationToken.None);
		} catch (Exception e) {
			mError = e.Message;
			yield break;
		}
		while (!task.IsCompleted)
			yield return null;
		if (task.IsFaulted || task.IsCanceled || mSocket.State != WebSocketState.Open) {
			Exception e = task.Exception != null ? task.Exception.GetBaseException() : null;
			mError = e != null ? e.Message : "WebSocket connection failed";
			yield break;
		}
		mConnected = true;
		mReceiveTask = Task.Run(ReceiveLoop);
	}

	async Task ReceiveLoop()
	{
		byte[] buffer = new byte[8192];
		MemoryStream message = new MemoryStream();
		try {
			while (!mClosed) {
				WebSocketReceiveResult result = await mSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
				if (result.MessageType == WebSocketMessageType.Close) {
					if (!mClosed)
						mError = "WebSocket closed by server";
					return;
				}
				message.Write(buffer, 0, result.Count);
				if (result.EndOfMessage) {
					mMessages.Enqueue(Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length));
					message.SetLength(0);
				}
			}
		} catch (Exception e) {
			if (!mClosed)
				mError = e.GetBaseException().Message;
		}
	}

	public void SendString(string str)
	{
		SendFrame(Encoding.UTF8.GetBytes(str ?? ""), WebSocketMessageType.Text);
	}

	public void Send(byte[] buffer)
	{
		SendFrame(buffer ?? new byte[0], WebSocketMessageType.Binary);
	}

	void SendFrame(byte[] data, WebSocketMessageType type)
	{
		if (!mConnected || mClosed) {
			mError = "WebSocket is not connected";
			return;
		}
		try {
			lock (mSendLock)
				mSocket.SendAsync(new ArraySegment<byte>(data), type, true, CancellationToken.None).Wait();
		} catch (Exception e) {
			mError = e.GetBaseException().Message;
		}
	}

	public string RecvString()
	{
		string message;
		return mMessages.TryDequeue(out message) ? message : null;
	}

	public void Close()
	{
		mClosed = true;
		try {
			if (mSocket.State == WebSocketState.Open || mSocket.State == WebSocketState.CloseReceived)
				mSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait(1000);
			if (mReceiveTask != null)
				mReceiveTask.Wait(1000);
		} catch (Exception) {
		}
		try {
			mSocket.Dispose();
		} catch (Exception) {
		}
	}
}
