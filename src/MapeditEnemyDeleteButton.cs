/*
 * Asks for confirmation before deleting the selected enemy. A click builds a confirm dialog from a
 * prefab under the camera's EnemyCanvas and puts the manager into operation mode. The dialog's ok
 * button deletes the enemy through the manager, closes the enemy set panel and destroys the
 * dialog. Cancel only destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapeditEnemyDeleteButton : MonoBehaviour {

    MapeditManager manager;

    GameObject confirmPrefab;
    GameObject confirmObj;
    Text message;
    Button ok;
    Button cancel;

    // Use this for initialization
    void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        this.manager = GameObject.Find("Manager").GetComponent<MapeditManager>();
        this.confirmPrefab = Resources.Load<GameObject>("Prefabs/mapedit/Confirm");
    }

    // Update is called once per frame
    void Update () {
    }

    public void OnClick(){
        // Each click instantiates a fresh dialog and wires that instance's buttons, so confirmObj
        // always points at the dialog that OnOkClick or OnCancelClick later destroys.
        this.confirmObj = Instantiate(this.confirmPrefab);
        this.confirmObj.transform.SetParent(Camera.main.transform.FindChild("EnemyCanvas"));
        this.confirmObj.transform.localPosition = Vector3.zero;
        this.confirmObj.transform.localScale = Vector3.one;
        // With a zero sizeDelta, the rect's size equals the area spanned by its anchors.
        this.confirmObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        this.message = this.confirmObj.transform.FindChild("Message").FindChild("Text").GetComponent<Text>();
        this.ok = this.confirmObj.transform.FindChild("OkButton").GetComponent<Button>();
        this.cancel = this.confirmObj.transform.FindChild("CancelButton").GetComponent<Button>();

        this.manager.SetOperation(true);
        this.message.text = "選択中の敵を削除します。\n削除してよろしいですか？";
        this.ok.onClick.AddListener(OnOkClick);
        this.cancel.onClick.AddListener(OnCancelClick);
        MenuAudioManager.Cancel();
    }

    public void OnOkClick(){
        manager.DeleteSelEnemy();
        manager.CloseEnemySet();
        Destroy(this.confirmObj);
        MenuAudioManager.Ok();
    }

    public void OnCancelClick(){
        Destroy(this.confirmObj);
        MenuAudioManager.Cancel();
    }
}
