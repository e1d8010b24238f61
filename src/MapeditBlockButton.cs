/*
 * Button on the edit screen that opens the block and enemy selection list through the scene's
 * MapeditManager and plays the confirm sound.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * ブロック設置ボタン
 * 
 */
public class MapeditBlockButton : MonoBehaviour {
	private MapeditManager manager;

	private void Start () {
		//ボタンイベント登録
		GetComponent<Button>().onClick.AddListener(OnClick);
		manager = GameObject.Find("Manager").GetComponent<MapeditManager>();
	}
	
	private void Update () {
	}

	/*
	 * ボタン押下
	 */
	public void OnClick() {
		manager.OpenBlockList();
		MenuAudioManager.Ok();
	}
}
