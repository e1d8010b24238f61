/// <summary>
/// シーン間で受け渡すデータ（メニューで設定される）
/// </summary>
public class StaticData {
	/// <summary>
	/// Static, so the value outlives scene loads until the menu sets it again.
	/// </summary>
	public static ActionStateEnum actionState;
	public static DataFileData dataFile;
	public static EditFileData editFile;
	public static int playCount;
	public static int goalCount;
}
