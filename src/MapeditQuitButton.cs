/*
 * Leaves the map editor for the "menu" scene. When StaticData.editFile.cleard is set, it fades out
 * the music and loads the menu at once. Otherwise it shows the ConfPanel sibling with a warning
 * and puts the manager into operation mode. The panel's ok button then loads the menu, and its
 * cancel button hides the panel and clears that mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapeditQuitButton : MonoBehaviour {

    MapeditManager manager;
    GameObject confPanel;
    Text message;
    Button ok;
    Button cancel;

    // Use this for initialization
    void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        this.manager = GameObject.Find("Manager").GetComponent<MapeditManager>();
        // The panel is looked up once among this button's siblings and reused, shown and hidden
        // rather than created per click.
        this.confPanel = this.transform.parent.FindChild("ConfPanel").gameObject;
        this.message = this.confPanel.transform.FindChild("Message").FindChild("Text").gameObject.GetComponent<Text>();
        this.ok = this.confPanel.transform.FindChild("OkButton").gameObject.GetComponent<Button>();
        this.cancel = this.confPanel.transform.FindChild("CancelButton").gameObject.GetComponent<Button>();
        // Added once here, so each opening of the panel runs them once.
        this.ok.onClick.AddListener(OnOkClick);
        this.cancel.onClick.AddListener(OnCancelClick);
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void OnClick(){
        if(StaticData.editFile.cleard){
            MenuAudioManager.Cancel();
            MenuAudioManager.BgmFadeout();
            FadeManager.Instance.LoadLevel("menu", 1.0f);
        }else{
            // This mode stays set while the panel is visible and is cleared only by OnCancelClick.
            this.manager.SetOperation(true);
            this.confPanel.SetActive(true);
            this.message.text = "保存していないデータは失われます。\n終了してよろしいですか？";
            MenuAudioManager.Ok();
        }
    }

    public void OnOkClick(){
        MenuAudioManager.Load();
        MenuAudioManager.BgmFadeout();
        FadeManager.Instance.LoadLevel("menu", 1.0f);
        // Disabling both buttons once the fade and load have started stops a second press from
        // starting another load or hiding the panel mid-fade.
        this.ok.enabled = false;
        this.cancel.enabled = false;
    }

    public void OnCancelClick(){
        this.manager.SetOperation(false);
        this.confPanel.SetActive(false);
        MenuAudioManager.Cancel();
    }
}
