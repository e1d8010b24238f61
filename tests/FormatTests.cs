/*
 * Checks the stage formats exchanged with the server: parsing a download reply into
 * WebSocketManager.data, storing it as an enabled data stage, rejecting cut replies and repeats,
 * keeping deleted and cleared flags over a reload, and packing an upload that ends with an
 * HMAC-MD5.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public class FormatTests
{
	/// <summary>A server reply carrying edit stage 0's files.</summary>
	static byte[] Reply(string aName, string aTime)
	{
		// Name, author and time are UTF-8 text, and the map and enemy files are edit stage 0's raw
		// bytes, so in a new game the reply carries the default map.
		EditFileData stage = FileManager.EditList[0];
		return Player.Reply(Encoding.UTF8.GetBytes(aName), Encoding.UTF8.GetBytes("作者"), Encoding.UTF8.GetBytes(aTime),
			SaveManager.ReadMapRaw(stage), SaveManager.ReadEnemyRaw(stage));
	}

	[Fact]
	public void DownloadedStageIsStoredAndListedEnabled()
	{
		TestUtil.NewGame();
		WebSocketManager.GetData(42, Reply("とどいた", "1234"));
		WebSocketDownloadData got = Assert.Single(WebSocketManager.data);
		// The id passed to GetData becomes a ulong, and the time text "1234" becomes an int.
		Assert.Equal(new object[] { 42ul, "とどいた", "作者", 1234 }, new object[] { got.id, got.name, got.author, got.time });
		Assert.True(FileManager.AddDownloadData(got));

		StageFileTests.ReloadLists();
		DataFileData data = Assert.Single(FileManager.DataList);
		Assert.Equal(new object[] { 42ul, "とどいた", "作者", true }, new object[] { data.id, data.name, data.author, data.enable });
		Assert.Equal(MapManager.CreateDefMap(), SaveManager.ReadMap(data));
	}

	[Fact]
	public void CutReplyAddsNothingAndAnEnabledStageIsNotAddedTwice()
	{
		TestUtil.NewGame();
		byte[] reply = Reply("とどいた", "1234");
		// Every shorter prefix of the reply, from zero bytes up to one byte short, must be
		// rejected without adding an entry.
		for (int cut = 0; cut < reply.Length; cut++)
		{
			WebSocketManager.GetData(1, reply.Take(cut).ToArray());
		}
		Assert.Empty(WebSocketManager.data);

		WebSocketManager.GetData(1, reply);
		WebSocketDownloadData got = WebSocketManager.data[0];
		Assert.True(FileManager.AddDownloadData(got));
		Assert.False(FileManager.AddDownloadData(got));
		DataFileData data = FileManager.DataList[0];
		FileManager.DeleteData(data);
		Assert.False(data.enable);
		Assert.False(Directory.Exists(data.folder));
		// After deletion the same download can be added again, and the list still holds only one
		// entry.
		Assert.True(FileManager.AddDownloadData(got));
		Assert.Single(FileManager.DataList);
	}

	[Fact]
	public void DeletedAndClearedStagesKeepTheirStateAfterReload()
	{
		TestUtil.NewGame();
		byte[] reply = Reply("とどいた", "1234");
		foreach (ulong id in new ulong[] { 1, 2, 3 }) WebSocketManager.GetData(id, reply);
		foreach (WebSocketDownloadData got in WebSocketManager.data) FileManager.AddDownloadData(got);
		FileManager.DataList[0].cleard = true;
		FileManager.DataList[2].cleard = true;
		FileManager.DeleteData(FileManager.DataList[1]);

		StageFileTests.ReloadLists();
		Assert.Equal(new[] { true, false, true }, FileManager.DataList.Select(d => d.enable));
		// Only the two cleared stages count towards the goal total.
		Assert.Equal(2, FileManager.GetTotalGoal());
	}

	[Fact]
	public void RegistDataPacksStageOfUserWithHmacOfTheRest()
	{
		TestUtil.NewGame();
		StaticData.editFile = FileManager.EditList[0];
		byte[] sent = WebSocketManager.RegistData();

		int at = 4;
		// Reads a field as a four-byte big-endian length followed by that many bytes: with at = 4
		// and length bytes 0,0,0,5, n is 5, at moves to 13, and bytes 8 to 12 are returned.
		Func<byte[]> next = () =>
		{
			int n = (sent[at] << 24) | (sent[at + 1] << 16) | (sent[at + 2] << 8) | sent[at + 3];
			at += 4 + n;
			return sent.Skip(at - n).Take(n).ToArray();
		};
		Assert.Equal(new byte[] { 0, 0, 0, 1 }, sent.Take(4));
		Assert.Equal(UserInfo.id, Encoding.UTF8.GetString(next()));
		Assert.Equal(UserInfo.srvId, Encoding.UTF8.GetString(next()));
		Assert.Equal("マイステージ1", Encoding.UTF8.GetString(next()));
		Assert.Equal(SaveManager.ReadMapRaw(StaticData.editFile), next());
		Assert.Equal(SaveManager.ReadEnemyRaw(StaticData.editFile), next());
		// After the five fields exactly 16 bytes remain, the size of an MD5 digest, and they must
		// equal the HMAC of everything before them.
		Assert.Equal(at + 16, sent.Length);
		Assert.Equal(SecurityManager.GetHmacMd5(sent.Take(at).ToArray()), sent.Skip(at));
	}
}
