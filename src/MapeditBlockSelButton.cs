/*
 * Selection-list entry button that passes its assigned number to MapeditManager.SelectList on
 * click; the manager sets number while it builds the list.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * ブロック選択ボタン
 * 
 */
public class MapeditBlockSelButton : MonoBehaviour {
	public int number;
	private MapeditManager manager;

	private void Start () {
		//ボタンイベント登録
		GetComponent<Button>().onClick.AddListener(OnClick);
		manager = GameObject.Find("Manager").GetComponent<MapeditManager>();
	}
	
	private void Update () {
	}

	/*
	 * ブロック選択
	 */
	public void OnClick() {
		manager.SelectList(number);
		MenuAudioManager.Ok();
	}
}
