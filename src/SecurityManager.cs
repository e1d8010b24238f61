/*
 * Computes keyed HMAC-MD5 hashes and formats them as lowercase hex with a leading comma, ready to
 * append as the last field of a comma-separated line. ExtraHmacMd5 strips the last field from a
 * line, hashes the rest and returns the hex without the comma. The result can then be compared
 * directly with the stored last field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Text;

public class SecurityManager {
	private const string md5Key = "HMAC_KEY_PLACEHOLDER";
	public static string GetHmacMd5(string aInput){
		byte[] wD = GetHmacMd5(Encoding.UTF8.GetBytes(aInput));
		return "," + System.BitConverter.ToString(wD).ToLower().Replace("-", string.Empty);
	}
	public static byte[] GetHmacMd5(byte[] aInput){
		HMACMD5 md5 = new HMACMD5(Encoding.UTF8.GetBytes(md5Key));
		var hs = md5.ComputeHash(aInput);
		md5.Clear();
		return hs;
	}
	public static string GetHmacMd5(string aMap, string aEnemy){
		List<byte> wL = new List<byte>();
		// A missing file contributes a single zero byte instead of its contents.
		if(File.Exists(aMap)){
			wL.AddRange(File.ReadAllBytes(aMap));
		}else{
			wL.Add((byte)0);
		}
		if(File.Exists(aEnemy)){
			wL.AddRange(File.ReadAllBytes(aEnemy));
		}else{
			wL.Add((byte)0);
		}
		var wD = GetHmacMd5(wL.ToArray());
		return "," + System.BitConverter.ToString(wD).ToLower().Replace("-", string.Empty);
	}
	public static string ExtraHmacMd5(string aInput){
		string[] w = aInput.Split (',');
		string o = string.Empty;
		for(int i=0;i < w.Length - 1;i++){
			o += (o != string.Empty ? "," : string.Empty) + w [i];
		}
		return GetHmacMd5 (o).Substring (1);
	}
}
