/*
 * Shows the game-over text by activating the FailText child of Canvas. Completion is reported by
 * that object's ActionFailManager, which also animates the text.
 */
using UnityEngine;

public class ActionFail
{
	// ゲームオーバー画像の親オブジェクト
	GameObject	obj;
	// 成功失敗フェード
	ActionFailManager	fail;

	// 終わったことを知らせる
	public ActionFail()
	{
		// 親オブジェクトの作成
		obj = GameObject.Find("Canvas").transform.FindChild("FailText").gameObject;
		obj.transform.SetParent(GameObject.Find("Canvas").transform);
		obj.SetActive(true);

		// 構成員を取ってくる
		fail = obj.GetComponent<ActionFailManager>();
	}
	
	// 終わったかどうか
	public bool IsComplete()
	{
		return fail.IsComplete();
	}
}
