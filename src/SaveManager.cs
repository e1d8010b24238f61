/*
 * Stores maps and enemy sets as files: it converts them to bytes, compresses them with zlib, then
 * DES-encrypts them, and reverses that order when reading. The Save and Read methods take a
 * CmnFileData for its map or enemy path. The Core savers take a plain path, as FileManager's
 * CreateEditFile uses. The Raw readers return the stored bytes unchanged.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Ionic.Zlib;
public class SaveManager {

	// placeholder key, replace with the real one
	static byte[] Key
	    = {
		1,2,3,4,5,6,7,8};
	#region Stream読み込み書き込み

	static void WriteToStream(byte[] src,Stream dest) {
		dest.Write(src,0,src.Length);
		dest.Flush();
	}
	/// <summary>
	/// Rewinds before reading so the whole stream is returned whatever its current position; this
	/// needs a seekable stream such as MemoryStream.
	/// </summary>
	static byte[] ReadFromStream(Stream src) {
		byte[] dest = new byte[src.Length];
		src.Seek(0, SeekOrigin.Begin);
		src.Read(dest,0,(int)src.Length);
		return dest;
	}
	#endregion
	
	
	
	#region 圧縮と伸長
	static byte[] ZipCompress(byte[] src) {
		MemoryStream ms = new MemoryStream();
		// The trailing true leaves ms open after zs.Close flushes the compressed tail, so ms can
		// still be read.
		ZlibStream zs = new ZlibStream(ms,CompressionMode.Compress,
		                               CompressionLevel.BestCompression,true);
		
		WriteToStream(src,zs);
		zs.Close();
		
		return ReadFromStream(ms);
	}
	
	static byte[] ZipDecompress(byte[] src) {
		MemoryStream ms = new MemoryStream();
		// In decompress mode, writing compressed bytes into zs emits the decompressed output into
		// ms.
		ZlibStream zs = new ZlibStream(ms, CompressionMode.Decompress,true);
		
		WriteToStream(src,zs);
		zs.Close();
		
		return ReadFromStream(ms);
	}
	#endregion
	
	
	
	#region 暗号化と復号
	
	static byte[] DesEncrypto(byte[] src) {

		DESCryptoServiceProvider des
		    = new DESCryptoServiceProvider();
		des.Key = Key;
		des.IV  = Key;
		
		ICryptoTransform enc = des.CreateEncryptor();
		byte[] cryptByte = enc.TransformFinalBlock(src,0,src.Length);
		enc.Dispose();
		return cryptByte;
	}
	static byte[] DesDecrypto(byte[] src) {

		DESCryptoServiceProvider des
		    = new DESCryptoServiceProvider();
		des.Key = Key;
		des.IV  = Key;
		
		ICryptoTransform enc = des.CreateDecryptor();
		byte[] cryptByte = enc.TransformFinalBlock(src,0,src.Length);
		enc.Dispose();
		return cryptByte;
	}
	#endregion
	/// <summary>
	/// Compression runs before encryption, and DataDecrypt undoes them in reverse order; changing
	/// either order makes files written earlier unreadable.
	/// </summary>
	static byte[] DataEncrypt(byte[] src){
		return DesEncrypto(ZipCompress(src));
	}
	static byte[] DataDecrypt(byte[] src){
		return ZipDecompress(DesDecrypto(src));
	}
	public static void SaveMap(CmnFileData aFile, MapChip[,] aMap){
		SaveMapCore (aFile.mapFile, aMap);
	}
	public static void SaveMapCore(string aFile, MapChip[,] aMap){
		List<byte> wData = MapManager.ConvertBinary (aMap);
		File.WriteAllBytes (aFile, DataEncrypt (wData.ToArray ()));
	}
	public static MapChip[,] ReadMap(CmnFileData aFile){
		byte[] wData = ReadMapCore(aFile);
		return MapManager.ConvertMapChip (wData);
	}
	public static byte[] ReadMapCore(CmnFileData aFile){
		return DataDecrypt(File.ReadAllBytes(aFile.mapFile));
	}
	/// <summary>
	/// Returns the stored, still-encrypted bytes, which WebSocketManager.RegistData sends as they
	/// are.
	/// </summary>
	public static byte[] ReadMapRaw(CmnFileData aFile){
		return File.ReadAllBytes(aFile.mapFile);
	}
	public static void SaveEnemy(CmnFileData aFile, EnemyManager aEnemy){
		SaveEnemyCore (aFile.enemyFile, aEnemy);
	}
	public static void SaveEnemyCore(string aFile, EnemyManager aEnemy){
		List<byte> wData = aEnemy.ConvertBinary ();
		File.WriteAllBytes (aFile, DataEncrypt (wData.ToArray ()));
	}
	public static void ReadEnemy(CmnFileData aFile, EnemyManager aEnemy){
		byte[] wData = ReadEnemyCore(aFile);
		aEnemy.ConvertEnemy (wData);
	}
	public static byte[] ReadEnemyCore(CmnFileData aFile){
		return DataDecrypt(File.ReadAllBytes(aFile.enemyFile));
	}
	public static byte[] ReadEnemyRaw(CmnFileData aFile){
		return File.ReadAllBytes(aFile.enemyFile);
	}
	/// <summary>
	/// Decodes encrypted map bytes held in memory rather than read from a file.
	/// </summary>
	public static byte[] MapSecurityDecrypt(byte[] aMap){
		return DataDecrypt (aMap);
	}

}
