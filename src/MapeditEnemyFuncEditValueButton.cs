using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One option (or the kind) of the step being edited: a click lists its choices, and the chosen
/// one goes to the edit panel; the plain number choice takes a number from the keypad.
/// </summary>
public class MapeditEnemyFuncEditValueButton : MonoBehaviour {

    public MapeditEnemyFuncEditManager Manager;
    public int Option;
    public List<string> Choices;

    GameObject list;
    GameObject numInput;
    GameObject numInputObj;

    // Use this for initialization
    void Start () {
        this.numInput = Resources.Load<GameObject>("Prefabs/mapedit/NumInput");
        this.list = this.Manager.transform.FindChild("List").gameObject;
        this.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    // Update is called once per frame
    void Update () {
    }

    public void OnClick(){
        ClearList();
        GameObject wPrefab = Resources.Load<GameObject>("Prefabs/mapedit/FuncItemBase");
        for(int i = 0; i < this.Choices.Count; i++){
            GameObject wNew = Instantiate(wPrefab);
            GameObject wButton = wNew.transform.FindChild("Button").gameObject;
            wButton.transform.FindChild("Text").GetComponent<Text>().text = this.Choices[i];
            MapeditEnemyFuncEditListItemButton wItem = wButton.AddComponent<MapeditEnemyFuncEditListItemButton>();
            wItem.ParentButton = this;
            wItem.Index = i;
            wNew.transform.FindChild("DelButton").gameObject.SetActive(false);
            wNew.transform.SetParent(this.list.transform);
            wNew.transform.localScale = Vector3.one;
        }
        MenuAudioManager.Ok();
    }

    public void OnItemClick(int aIndex, string aText){
        ClearList();
        // The plain number choice is typed on the keypad, and the number itself becomes the option.
        if(aText == EnemyFuncOption.GetValueName(EnemyFuncValueEnum.Value)){
            this.numInputObj = MapeditEnemyDataButton.OpenNumInput(this.numInput, string.Empty, OnInputOk);
        }else{
            this.Manager.SetValue(this.Option, aIndex, aText);
        }
        MenuAudioManager.Ok();
    }

    public void OnInputOk(){
        float inputData = 0.0f;
        // An entry that is not a number changes nothing.
        if(MapeditEnemyDataButton.CloseNumInput(this.numInputObj, out inputData)){
            this.Manager.SetValue(this.Option, -1, inputData.ToString());
        }
        MenuAudioManager.Ok();
    }

    void ClearList(){
        foreach(Transform wChild in this.list.transform) Destroy(wChild.gameObject);
    }
}
