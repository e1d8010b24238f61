/*
 * Tests stage upload and clear reporting against a local GameServer or a bare WebSocket listener.
 * A cleared test stage is sent as a signed, length-prefixed binary record and then locked in the
 * editor, a failed send leaves the stage uncleared, and a better time on a downloaded stage is
 * sent once.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class NetworkTests
{
	static int Int(byte[] aData, ref int aAt)
	{
		// Reads a big-endian 4-byte integer and moves aAt past it, so the bytes 00 00 01 02 give
		// 258.
		aAt += 4;
		return (aData[aAt - 4] << 24) + (aData[aAt - 3] << 16) + (aData[aAt - 2] << 8) + aData[aAt - 1];
	}

	static byte[] Field(byte[] aData, ref int aAt)
	{
		// A field is a 4-byte length followed by that many bytes, and aAt ends just after them.
		int length = Int(aData, ref aAt);
		aAt += length;
		return aData.Skip(aAt - length).Take(length).ToArray();
	}

	/// <summary>From the menu, test-plays stage 0 to the goal and answers Yes to the upload;
	/// returns the dialog's text once the server's answer (or its failure) is in.</summary>
	static string SendStage0()
	{
		TestUtil.ToMenu();
		TestUtil.Run("test 0");
		TestUtil.Run(TestUtil.ToGoal);
		TestUtil.Run("wait 155", "click Canvas/Confirm(Clone)/YesButton");
		// Waits at most 600 frames until the dialog stops showing the sending message, that is,
		// until the reply or the failure has arrived.
		TestUtil.Until(o => TestUtil.TextAt("Canvas/Confirm(Clone)/Message/Text") != "ステージをゲームサーバへ送信中...\n");
		return TestUtil.TextAt("Canvas/Confirm(Clone)/Message/Text");
	}

	[Fact]
	public void TestClearedStageIsUploadedAndThenLockedInTheEditor()
	{
		string folder = TestUtil.NewGame();
		var server = new GameServer();
		server.Start();
		try
		{
			Assert.Equal("送信完了しました。\n", SendStage0());

			byte[] upload = Assert.Single(server.Uploads);
			int at = 0;
			// The upload holds a leading 1, then the user id, the edit stage id, the stage name,
			// and the raw map and enemy files, each as a length-prefixed field.
			Assert.Equal(1, Int(upload, ref at));
			Assert.Equal(UserInfo.id, Encoding.UTF8.GetString(Field(upload, ref at)));
			Assert.Equal("0", Encoding.UTF8.GetString(Field(upload, ref at)));
			Assert.Equal("マイステージ1", Encoding.UTF8.GetString(Field(upload, ref at)));
			Assert.Equal(SaveManager.ReadMapRaw(FileManager.EditList[0]), Field(upload, ref at));
			Assert.Equal(SaveManager.ReadEnemyRaw(FileManager.EditList[0]), Field(upload, ref at));
			// Whatever follows the last field is the HMAC-MD5 of all the bytes before it.
			Assert.Equal(SecurityManager.GetHmacMd5(upload.Take(at).ToArray()), upload.Skip(at).ToArray());
			Assert.Contains("scene: mapedit", TestUtil.Run("wait 60"));

			TestUtil.NewGame(true, folder);
			EditFileData edit = FileManager.EditList.Single();
			Assert.True(edit.cleard);
			// After a reload the stage stays cleared with server id 1, and the editor drops its
			// Test and Save buttons.
			Assert.Equal(1, edit.srvid);
			TestUtil.ToMenu();
			TestUtil.Run("edit 0", "wait 1");
			Assert.Null(Player.Find("Canvas/Test"));
			Assert.Null(Player.Find("Canvas/Save"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void UploadWithNoServerOrAnAnswerThatIsNoNumberSaysItFailedAndLetsTheUserTryAgain()
	{
		TestUtil.NewGame();
		using (var listener = new HttpListener())
		{
			// A server on the upload port that answers the stage with an error text.
			listener.Prefixes.Add("http://127.0.0.1:31217/");
			listener.Start();
			Task.Run(async () =>
			{
				// Accepts one WebSocket, reads one message of up to 4096 bytes and answers with
				// text that is no number.
				var socket = (await (await listener.GetContextAsync()).AcceptWebSocketAsync(null)).WebSocket;
				await socket.ReceiveAsync(new ArraySegment<byte>(new byte[4096]), CancellationToken.None);
				await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes("error")), WebSocketMessageType.Text, true, CancellationToken.None);
			});
			Assert.StartsWith("送信に失敗しました。", SendStage0());
		}
		// The listener is disposed by now, so this second attempt finds no server at all.
		Assert.StartsWith("送信に失敗しました。", SendStage0());
		Assert.False(FileManager.EditList[0].cleard);
		Assert.Contains("scene: mapedit", TestUtil.Run("click Canvas/Confirm(Clone)/NoButton", "wait 60"));
	}

	[Fact]
	public void BetterTimeIsSentOnceAsClearWithOneRetryDialog()
	{
		TestUtil.NewGame();
		var server = new GameServer();
		server.Start();
		try
		{
			TestUtil.ToMenu();
			TestUtil.Run("download 3 0");
			DataFileData data = FileManager.DataList[0];
			data.cleard = true;
			// A cleared entry with a very large time makes any new time a better one.
			data.goalTime = 99999;
			FileManager.WriteDataList();
			TestUtil.Run("play 3");
			TestUtil.Run(TestUtil.ToGoal);
			TestUtil.Run("wait 200");
			TestUtil.Until(o => Player.Find("Canvas/Confirm(Clone)") != null);
			Assert.InRange(data.goalTime, 500, 700);
			Assert.Equal(1, StaticData.goalCount);
			Assert.Equal(1, Player.Find("Canvas").transform.Cast<UnityEngine.Transform>().Count(t => t.gameObject.name == "Confirm(Clone)"));
			// Exactly one clear message is received, and the last comma field of each message is
			// cut off before comparing.
			Assert.Equal(new[] { "clear," + UserInfo.id + ",0,3," + data.goalTime }, server.Received.Select(m => m.Substring(0, m.LastIndexOf(','))));
		}
		finally
		{
			server.Stop();
		}
	}
}
