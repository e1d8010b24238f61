using UnityEngine;
using UnityEngine.UI;

public class MapeditEnemyInfoButton : MonoBehaviour {

    public EnemyDataInfoListItem InfoItem;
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
        switch(this.InfoItem.type){
        case EnemyDataInfoListEnum.Bool:
            // A Bool row flips at once.
            EnemyDataInfoListItemBool item = (EnemyDataInfoListItemBool)this.InfoItem;
            item.value = !item.value;
            this.ListText.text = this.InfoItem.DisplayString();
            MenuAudioManager.Ok();
            break;
        case EnemyDataInfoListEnum.Number:
            // A Number row takes its value from the keypad, as MapeditEnemyDataButton does.
            this.numInputObj = MapeditEnemyDataButton.OpenNumInput(this.numInput, this.InfoItem.GetNumber().ToString(), OnInputOk);
            MenuAudioManager.Ok();
            break;
        }
    }

    public void OnInputOk(){
        float inputData = 0.0f;
        if(MapeditEnemyDataButton.CloseNumInput(this.numInputObj, out inputData)){
            ((EnemyDataInfoListItemNum)this.InfoItem).value = inputData;
        }
        this.ListText.text = this.InfoItem.DisplayString();
        MenuAudioManager.Ok();
    }
}
