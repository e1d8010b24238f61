/*
 * Keeps the user record and two stage catalogues on disk under the persistent data path:
 * downloaded "data" stages and editable "edit" stages. Each stage lives in a folder named by its
 * id, holding a map file and an enemy file. Each stage line and the user record end with HMAC
 * fields from SecurityManager; a stage line carries one hash over its map and enemy files and one
 * over the line itself. Loading drops any line whose hashes don't match. ReadFileList must run
 * before the list methods, because it sets the paths and lists they use, and ReadUserFile sets the
 * path the user writers need.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class CmnFileData {
	public ulong id;
	public string name;
	protected string folderName;
	public string folder{
		// Resolves to persistentDataPath/folderName/id; for example, folder "edit" with id 3 gives
		// .../edit/3. Subclasses set folderName in their constructors.
		get{return Application.persistentDataPath + "/" + folderName + "/" + id.ToString();}
	}
	public string mapFile{
		get{return folder + "/map";}
	}
	public string enemyFile{
		get{return folder + "/enemy";}
	}
}
public class DataFileData : CmnFileData{
	public bool enable;
	public bool cleard;
	public string author;
	public int goalTime;
	public DataFileData(ulong aId, string aName, string aAuthor, int aGoalTime, bool aCleard){
		id = aId;
		name = aName;
		author = aAuthor;
		goalTime = aGoalTime;
		cleard = aCleard;
		folderName = "data";
		// enable records whether the stage folder already exists on disk when the record is built.
		enable = Directory.Exists (folder);
	}
}
public class EditFileData : CmnFileData{
	public bool cleard;
	public int srvid;
	public EditFileData(ulong aId, string aName, string aSrvid){
		id = aId;
		name = aName;
		// An empty server id marks the stage as not cleared; a non-empty one must parse as an int
		// or int.Parse throws.
		cleard = aSrvid != string.Empty;
		if (cleard) {
			srvid = int.Parse (aSrvid);
		}
		folderName = "edit";
	}
	public string SaveLine(){
		string wLine = id.ToString () + "," + name + "," + (cleard ? srvid.ToString () : string.Empty);
		// GetHmacMd5 results already begin with a comma, so each append adds one trailing field:
		// first the hash of the map and enemy files, then the hash of the whole line built so far.
		wLine += SecurityManager.GetHmacMd5 (mapFile, enemyFile);

		return wLine + SecurityManager.GetHmacMd5 (wLine) + "\n";
	}
}

public class UserInfo{
	public static string id;
	public static string srvId;
	public static int num;
	public static string name = "名無しさん";
	public static string ShowName(){
		return name + "/" + num;
	}
}
public class FileManager {

	/// <summary>
	/// Stays null until ReadUserFile runs; RegistUserFile and ChangeUserName write to this path.
	/// </summary>
	static string userFile = null;
	static string dataFolder;
	static string dataListFile;
	static string editFolder;
	static string editListFile;
	static List<DataFileData> dataList;
	public static List<DataFileData> DataList{
		get{ return dataList;}
	}
	static List<EditFileData> editList;
	public static List<EditFileData> EditList{
		get{ return editList;}
	}
	public static bool ReadUserFile(){
		userFile = Application.persistentDataPath + "/user";
		if(File.Exists(userFile) == false){
			return false;
		}
		string wRawData = File.ReadAllText(userFile);
		string[] wData = wRawData.Split(',');
		// The last comma field must equal the HMAC of all the fields before it; ExtraHmacMd5 drops
		// the leading comma so the two can be compared.
		if(SecurityManager.ExtraHmacMd5(wRawData) != wData[wData.Length - 1]){
			return false;
		}
		// A missing file, a hash mismatch and an id shorter than 16 characters all return false,
		// leaving UserInfo unchanged.
		if(wData[0].Length < 16){
			return false;
		}
		UserInfo.id = wData[0];
		UserInfo.srvId = wData[1];
		UserInfo.num = int.Parse(wData[2]);
		// A comma in the name adds fields; the name runs up to the hash.
		UserInfo.name = string.Join(",", wData, 3, wData.Length - 4);
		return true;
	}
	public static void RegistUserFile(string aId, string aSrvId, string aNum){
		UserInfo.id = aId;
		UserInfo.srvId = aSrvId;
		UserInfo.num = int.Parse(aNum);
		// Uses the layout ReadUserFile expects: id,srvId,num,name followed by the ",hash" field.
		string wLine = aId + "," + aSrvId + "," + aNum + "," + UserInfo.name;
		File.WriteAllText(userFile, wLine + SecurityManager.GetHmacMd5(wLine));
	}
	public static void ChangeUserName(string aName){
		UserInfo.name = aName;
		string wLine = UserInfo.id + "," + UserInfo.srvId + "," + UserInfo.num.ToString() + "," + UserInfo.name;
		File.WriteAllText(userFile, wLine + SecurityManager.GetHmacMd5(wLine));
	}

	public static void ReadFileList(){
		// Loads only once; later calls return early while dataList is set.
		if(dataList != null){
			return;
		}
		dataFolder = Application.persistentDataPath + "/data";
		dataListFile = dataFolder + "/list";
		editFolder = Application.persistentDataPath + "/edit";
		editListFile = editFolder + "/list";
		if(Directory.Exists(dataFolder) == false){
			Directory.CreateDirectory(dataFolder);
		}
		if(File.Exists(dataListFile) == false){
			// Creating an empty list file lets ReadAllLines in LoadDataList succeed on the first
			// run.
			File.WriteAllText(dataListFile, string.Empty);
		}
		dataList = new List<DataFileData>();
		LoadDataList();

		if(Directory.Exists(editFolder) == false){
			Directory.CreateDirectory(editFolder);
		}
		if(File.Exists(editListFile) == false){
			// On the first run the edit catalogue is seeded with one default stage whose id is 0.
			CreateEditFile();
		}
		editList = new List<EditFileData>();
		LoadEditList();
	}
	private static void CreateEditFile(){
		Directory.CreateDirectory (editFolder + "/0");
		MapChip[,] wMap = MapManager.CreateDefMap();
		SaveManager.SaveMapCore(editFolder + "/0/map", wMap);
		SaveManager.SaveEnemyCore(editFolder + "/0/enemy", new EnemyManager());
		// The trailing comma leaves the server id empty, so this stage loads as not cleared.
		string wLine = "0,マイステージ1,";
		wLine += SecurityManager.GetHmacMd5 (editFolder + "/0/map", editFolder + "/0/enemy");
		File.WriteAllText (editListFile, wLine + SecurityManager.GetHmacMd5 (wLine) + "\n");
	}

	private static void LoadDataList(){
		string[] wLines = File.ReadAllLines(dataListFile);
		foreach (var item in wLines) {
			string[] wWords = item.Split (',');
			// At least 7 fields: a comma in the stage name adds fields, so those after it count from the end.
			if(wWords.Length < 7){continue;}
			// With n fields, the name spans fields 1 to n-6, and the last five are author, goal
			// time, clear flag and the two hashes; for example, 8 fields give a two-field name. A
			// clear flag of "c" means cleared.
			DataFileData w = new DataFileData(ulong.Parse(wWords[0]), string.Join(",", wWords, 1, wWords.Length - 6), wWords[wWords.Length - 5], int.Parse(wWords[wWords.Length - 4]),wWords[wWords.Length - 3] == "c");
			// GetHmacMd5 returns its hash with a leading comma, so the comma is prepended to the
			// stored field before comparing.
			if(SecurityManager.GetHmacMd5 (w.mapFile, w.enemyFile) != "," + wWords [wWords.Length - 2]){continue;}//ハッシュ比較
			if(SecurityManager.ExtraHmacMd5 (item) != wWords[wWords.Length - 1]){continue;}//ハッシュ全体比較
			dataList.Add (w);
		}
	}
	public static void WriteDataList(){
		// Rewrites the list from scratch, appending one line per entry, and includes entries whose
		// enable is false.
		File.Delete(dataListFile);
		foreach (var item in dataList) {
			string wLine = item.id + "," + item.name + "," + item.author + "," + item.goalTime.ToString() + "," + (item.cleard ? "c" : string.Empty);
			wLine += SecurityManager.GetHmacMd5 (item.mapFile, item.enemyFile);
			File.AppendAllText (dataListFile, wLine + SecurityManager.GetHmacMd5 (wLine) + "\n");
		}
	}

	public static void DeleteData(DataFileData aData){
		// Removes the stage folder but keeps the entry with enable set to false, so
		// AddDownloadData can reuse it on a later download.
		DirectoryInfo wFolder = new DirectoryInfo(aData.folder);
		wFolder.Delete(true);
		aData.enable = false;
		WriteDataList ();
	}
	public static int GetTotalGoal(){
		int wCount = 0;
		foreach (var item in dataList) {
			if(item.cleard){
				wCount++;
			}
		}
		return wCount;
	}
	public static bool AddDownloadData(WebSocketDownloadData aData){
		// An enabled entry with the same id blocks the download and returns false; a disabled
		// entry is reused and keeps its clear state and goal time.
		var q = dataList.Find(d => d.id == aData.id);
		if(q != null && q.enable){
			return false;
		}
		if(q == null){
			// New entries start with goal time 0 and not cleared.
			q = new DataFileData(aData.id, aData.name, aData.author, 0 , false);
			dataList.Add(q);
		}
		q.enable = true;
		Directory.CreateDirectory(q.folder);
		// Writes the map and enemy bytes as received; WriteDataList then recomputes the file hash
		// from them.
		File.WriteAllBytes (q.mapFile, aData.map);
		File.WriteAllBytes (q.enemyFile, aData.enemy);
		WriteDataList ();
		return true;
	}
	private static void LoadEditList(){
		string[] wLines = File.ReadAllLines(editListFile);
		foreach (var item in wLines) {
			string[] wWords = item.Split (',');
			// At least 5 fields: a comma in the name adds fields, so those after it count from the end.
			if(wWords.Length < 5){continue;}
			// With n fields, the name spans fields 1 to n-4, and the last three are the server id
			// and the two hashes.
			EditFileData w = new EditFileData(ulong.Parse(wWords[0]), string.Join(",", wWords, 1, wWords.Length - 4), wWords[wWords.Length - 3]);
			if(SecurityManager.GetHmacMd5 (w.mapFile, w.enemyFile) != "," + wWords [wWords.Length - 2]){continue;}//ハッシュ比較
			if(SecurityManager.ExtraHmacMd5 (item) != wWords[wWords.Length - 1]){continue;}//ハッシュ全体比較
			editList.Add (w);
		}
	}
	public static void WriteEditList(){
		File.Delete(editListFile);
		foreach (var item in editList) {
			string wLine = item.id + "," + item.name + "," + (item.cleard ? item.srvid.ToString() : string.Empty);
			wLine += SecurityManager.GetHmacMd5 (item.mapFile, item.enemyFile);
			File.AppendAllText (editListFile, wLine + SecurityManager.GetHmacMd5 (wLine) + "\n");
		}
	}
	public static EditFileData AddEditList(string aName){
		// Gives the new stage a default map and an empty enemy set, then appends only its own line
		// instead of rewriting the list.
		ulong wId = GetEditId ();
		EditFileData w = new EditFileData(wId, aName, string.Empty);
		editList.Add(w);
		Directory.CreateDirectory (w.folder);
		MapChip[,] wMap = MapManager.CreateDefMap();
		SaveManager.SaveMapCore(w.mapFile, wMap);
		SaveManager.SaveEnemyCore(w.enemyFile, new EnemyManager());
		File.AppendAllText (editListFile, w.SaveLine());
		return w;
	}
	public static EditFileData CopyEditList(EditFileData aData, string aName){
		ulong wId = GetEditId ();
		EditFileData w = new EditFileData(wId, aName, string.Empty);
		editList.Add(w);
		Directory.CreateDirectory (w.folder);
		// Copies the source files so the new stage starts identical; its server id is empty, so it
		// begins not cleared.
		File.Copy(aData.mapFile, w.mapFile);
		File.Copy(aData.enemyFile, w.enemyFile);
		File.AppendAllText (editListFile, w.SaveLine());
		return w;
	}
	public static void DeleteEditList(EditFileData aData){
		DirectoryInfo wFolder = new DirectoryInfo(aData.folder);
		wFolder.Delete(true);
		// Unlike a deleted data stage, an edit stage leaves the list entirely, and the file is
		// rewritten without it.
		editList.Remove(aData);
		WriteEditList ();
	}
	/// <summary>
	/// Starts one past the last entry's id and steps up until no entry uses that id. An empty list
	/// gives 0, ids 0,3 give 4, and ids 0,4,3 give 5 because 4 is taken.
	/// </summary>
	private static ulong GetEditId(){
		ulong wId = 0;
		if(editList.Count > 0){
			wId = editList [editList.Count - 1].id + 1;
		}
		while(true){
			if(editList.Find(e => e.id == wId) == null){
				break;
			}
			wId++;
		}
		return wId;
	}
}
