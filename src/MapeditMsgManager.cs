/*
 * Builds and removes the modal message dialog. Show instantiates the MsgCanvas prefab under the
 * main camera, centres it, fills in the text and attaches MapeditMsgButton to its button; Close
 * destroys it. Only the most recent dialog is kept, so Close removes just that one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/*
 * 
 * メッセージダイアログを表示
 * 
 */
public class MapeditMsgManager {
	private GameObject msgDialog;
	/// <summary>
	/// Texts for map-check failures; Show(MapCheckEnum) throws KeyNotFoundException for any code
	/// not added here, such as NoError.
	/// </summary>
	private Dictionary<MapCheckEnum, string> message;

	public MapeditMsgManager() {
		Dictionary<MapCheckEnum, string> dic = new Dictionary<MapCheckEnum, string>();
		dic.Add(MapCheckEnum.NoStart, "スタートを1つ作ってください。\n");
		dic.Add(MapCheckEnum.DupStart, "スタートは1つだけ作ってください。\n");
		dic.Add(MapCheckEnum.NoGoal, "ゴールを1つ作ってください。\n");
		dic.Add(MapCheckEnum.DupGoal, "ゴールは1つだけ作ってください。\n");
		message = dic;
	}

	public void Show(MapCheckEnum aMsg) {
		Show(message[aMsg]);
	}

	public void Show(string aMsg) {
		//ダイアログプレハブロード
		msgDialog = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/mapedit/MsgCanvas"));
		//ダイアログ親設定
		msgDialog.transform.SetParent(Camera.main.transform);
		msgDialog.GetComponent<Canvas>().sortingOrder = Include.ORDER_GUIMSG;
		msgDialog.transform.localPosition = new Vector3(0, 0, msgDialog.transform.localPosition.z);

		//メッセージ表示
		msgDialog.transform.FindChild("Panel").FindChild("Message").gameObject.GetComponent<Text>().text = aMsg;

		//クリックで閉じれるように
		msgDialog.transform.FindChild("Panel").FindChild("Button").gameObject.AddComponent<MapeditMsgButton>();
	}

	public void Close() {
		GameObject.Destroy(msgDialog);
		msgDialog = null;
	}
}
