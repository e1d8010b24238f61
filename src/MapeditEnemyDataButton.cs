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
        this.numInputObj = OpenNumInput(this.numInput, this.DataItem.data.ToString(), OnInputOk);
        MenuAudioManager.Ok();
    }

    /// <summary>
    /// Opens the keypad seeded with aValue; aOk is called by its ok button.
    /// </summary>
    public static GameObject OpenNumInput(GameObject aPrefab, string aValue, UnityEngine.Events.UnityAction aOk){
        GameObject numInputObj = Instantiate(aPrefab);
        // Parents the keypad under EnemyCanvas on the main camera, then resets position, scale and
        // size to fill it.
        numInputObj.transform.SetParent(Camera.main.transform.FindChild("EnemyCanvas"));
        numInputObj.transform.localPosition = Vector3.zero;
        numInputObj.transform.localScale = Vector3.one;
        numInputObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        Text number = numInputObj.transform.FindChild("Number").FindChild("Text").gameObject.GetComponent<Text>();
        // Seeds the field with the current value as text, so the user edits it rather than
        // starting blank.
        number.text = aValue;

        Button ok = numInputObj.transform.FindChild("ok").gameObject.GetComponent<Button>();
        ok.onClick.AddListener(aOk);
        return numInputObj;
    }

    public void OnInputOk(){
        float inputData = 0.0f;
        // Unparsable input such as "" or "-" leaves the stored value unchanged; the list text is
        // still refreshed.
        if(CloseNumInput(this.numInputObj, out inputData)){
            this.DataItem.data = inputData;
        }
        this.ListText.text = this.DataItem.DisplayString();
        MenuAudioManager.Ok();
    }

    /// <summary>
    /// Reads the keypad's number and closes the keypad; false when the entry is not a number.
    /// </summary>
    public static bool CloseNumInput(GameObject aNumInput, out float aValue){
        Text number = aNumInput.transform.FindChild("Number").FindChild("Text").gameObject.GetComponent<Text>();
        // The text is read before the keypad is destroyed, because the field goes with it.
        string num = number.text;
        Destroy(aNumInput);
        return float.TryParse(num, out aValue);
    }
}
