/*
 * Builds and parses binary messages for uploading and downloading stages. RegistData packs the
 * version, the user ids, the edit stage's name and its raw encrypted map and enemy files as
 * length-prefixed fields, then appends an HMAC-MD5 over all of it. GetData parses a downloaded
 * message into a WebSocketDownloadData and adds it to the shared data list, which ClearGetData
 * empties.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Text;
public class WebSocketDownloadData {
	public ulong id;
	public string name;
	public string author;
	public int time;
	public byte[] map;
	public byte[] enemy;
}
public class WebSocketManager {
	public static string ServerRegistURI = "ws://game-server.example:31217";
	public static string ServerGetURI = "ws://game-server.example:31218";
	public static float TimeOut = 6;
	private const byte Version = 0x00;
	public static List<WebSocketDownloadData> data = new List<WebSocketDownloadData>();

	public static byte[] RegistData(){
		List<byte> w = new List<byte>();
		// Integers are written big-endian, most significant byte first; for example, version 1
		// becomes 00 00 00 01.
		int o = int.Parse (Include.VERSION);
		w.Add((byte)((o >> 24) & 0xff));
		w.Add((byte)((o >> 16) & 0xff));
		w.Add((byte)((o >> 8) & 0xff));
		w.Add((byte)(o & 0xff));
		// Each string or blob is preceded by its length as four big-endian bytes, so UTF-8 text is
		// measured in bytes, not characters.
		byte[] wId = System.Text.Encoding.UTF8.GetBytes(UserInfo.id);
		w.Add((byte)((wId.Length >> 24) & 0xff));
		w.Add((byte)((wId.Length >> 16) & 0xff));
		w.Add((byte)((wId.Length >> 8) & 0xff));
		w.Add((byte)(wId.Length & 0xff));
		w.AddRange (wId);
		byte[] wSId = System.Text.Encoding.UTF8.GetBytes(UserInfo.srvId);
		w.Add((byte)((wSId.Length >> 24) & 0xff));
		w.Add((byte)((wSId.Length >> 16) & 0xff));
		w.Add((byte)((wSId.Length >> 8) & 0xff));
		w.Add((byte)(wSId.Length & 0xff));
		w.AddRange (wSId);
		// StaticData.editFile must be set to the stage being uploaded; its name and files are read
		// here.
		byte[] wName = System.Text.Encoding.UTF8.GetBytes(StaticData.editFile.name);
		w.Add((byte)((wName.Length >> 24) & 0xff));
		w.Add((byte)((wName.Length >> 16) & 0xff));
		w.Add((byte)((wName.Length >> 8) & 0xff));
		w.Add((byte)(wName.Length & 0xff));
		w.AddRange (wName);
		byte[] wMap = SaveManager.ReadMapRaw (StaticData.editFile);
		w.Add((byte)((wMap.Length >> 24) & 0xff));
		w.Add((byte)((wMap.Length >> 16) & 0xff));
		w.Add((byte)((wMap.Length >> 8) & 0xff));
		w.Add((byte)(wMap.Length & 0xff));
		w.AddRange (wMap);
		byte[] wEnemy = SaveManager.ReadEnemyRaw (StaticData.editFile);
		w.Add((byte)((wEnemy.Length >> 24) & 0xff));
		w.Add((byte)((wEnemy.Length >> 16) & 0xff));
		w.Add((byte)((wEnemy.Length >> 8) & 0xff));
		w.Add((byte)(wEnemy.Length & 0xff));
		w.AddRange (wEnemy);

		// The 16 raw HMAC-MD5 bytes close the message with no length prefix.
		var wD = SecurityManager.GetHmacMd5(w.ToArray());
		w.AddRange (wD);
		return w.ToArray();
	}
	public static void ClearGetData(){
		data.Clear ();
	}
	/// <summary>
	/// After one skipped leading byte come name, author, time as decimal text, map and enemy, each
	/// behind a four-byte big-endian length. If any length runs past the end, the method returns
	/// without adding anything.
	/// </summary>
	public static void GetData(ulong aId, byte[] aData){
		WebSocketDownloadData w = new WebSocketDownloadData();
		int o = 1;//1バイト目はとりあえず読まない
		if(aData.Length < (o + 4)){
			return;
		}
		// Combines four bytes big-endian; for example, 00 00 01 02 gives 258.
		int nameSize = (aData [o + 0] << 24) + (aData [o + 1] << 16) + (aData [o + 2] << 8) + aData [o + 3];
		o+=4;

		if(aData.Length < (o + nameSize)){
			return;
		}
		w.name = System.Text.Encoding.UTF8.GetString(aData, o, nameSize);

		o+=nameSize;

		if(aData.Length < (o + 4)){
			return;
		}
		int authorSize = (aData [o + 0] << 24) + (aData [o + 1] << 16) + (aData [o + 2] << 8) + aData [o + 3];
		o+=4;
		
		if(aData.Length < (o + authorSize)){
			return;

		}
		w.author = System.Text.Encoding.UTF8.GetString(aData, o, authorSize);
		
		o+=authorSize;

		if(aData.Length < (o + 4)){
			return;
		}
		int timeSize = (aData [o + 0] << 24) + (aData [o + 1] << 16) + (aData [o + 2] << 8) + aData [o + 3];
		o+=4;
		
		if(aData.Length < (o + timeSize)){
			return;
		}
		// The time text must parse as an int, or int.Parse throws.
		w.time = int.Parse(System.Text.Encoding.UTF8.GetString(aData, o, timeSize));

		o+=timeSize;

		if(aData.Length < (o + 4)){
			return;
		}
		int mapSize = (aData [o + 0] << 24) + (aData [o + 1] << 16) + (aData [o + 2] << 8) + aData [o + 3];
		o+=4;

		if(aData.Length < (o + mapSize)){
			return;
		}
		w.map = new byte[mapSize];
		System.Array.Copy(aData, o, w.map, 0, mapSize);
		o+=mapSize;

		if(aData.Length < (o + 4)){
			return;
		}
		int enemySize = (aData [o + 0] << 24) + (aData [o + 1] << 16) + (aData [o + 2] << 8) + aData [o + 3];
		o+=4;
		if(aData.Length < (o + enemySize)){
			return;
		}
		w.enemy = new byte[enemySize];
		System.Array.Copy(aData, o, w.enemy, 0, enemySize);
		o+=enemySize;
		// The id comes from the caller, not from the message, and any bytes after the enemy field
		// are ignored.
		w.id = aId;
		data.Add (w);



	}

}
