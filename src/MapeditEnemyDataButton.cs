using UnityEngine;
using UnityEngine.UI;

public class MapeditEnemyDataButton : MonoBehaviour {

    public EnemyDataVarListItem DataItem;
    public Text ListText;
    GameObject numInput;
    GameObject numInputObj;

    // Use this for initialization
    void Start () {
        this.numInput = Resources.Load<GameObject>("Prefabs/mapedit/NumInput");
        this.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    // Update is called once per frame
    void Update () {
    }

    public void OnClick(){
        this.numInputObj = Instantiate(this.numInput);
        // Parents the keypad under EnemyCanvas on the main camera, then resets position, scale and
        // size to fill it.
        this.numInputObj.transform.SetParent(Camera.main.transform.FindChild("EnemyCanvas"));
        this.numInputObj.transform.localPosition = Vector3.zero;
        this.numInputObj.transform.localScale = Vector3.one;
        this.numInputObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        Text number = this.numInputObj.transform.FindChild("Number").FindChild("Text").gameObject.GetComponent<Text>();
        // Seeds the field with the current value as text, so the user edits it rather than
        // starting blank.
        number.text = this.DataItem.data.ToString();

        Button ok = this.numInputObj.transform.FindChild("ok").gameObject.GetComponent<Button>();
        ok.onClick.AddListener(OnInputOk);
        MenuAudioManager.Ok();
    }

    public void OnInputOk(){
        Text number = this.numInputObj.transform.FindChild("Number").FindChild("Text").gameObject.GetComponent<Text>();
        // The text is read before the keypad is destroyed, because the field goes with it.
        string num = number.text;
        Destroy(numInputObj);
  
        float inputData = 0.0f;
        // Unparsable input such as "" or "-" leaves the stored value unchanged; the list text is
        // still refreshed.
        if(float.TryParse(num, out inputData)){
            this.DataItem.data = inputData;
        }
        this.ListText.text = this.DataItem.DisplayString();
        MenuAudioManager.Ok();
    }
}
