/*
 * Button that asks the MapeditEnemyFuncFlowManager on its direct parent to open the editor for the
 * control option type, then plays the ok sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapeditEnemyFuncCtrlButton : MonoBehaviour {

    MapeditEnemyFuncFlowManager manager;

    // Use this for initialization
    void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        this.manager = this.transform.parent.gameObject.GetComponent<MapeditEnemyFuncFlowManager>();
    }

    // Update is called once per frame
    void Update () {
    }

    public void OnClick(){
        this.manager.OpenEdit(EnemyFuncOptionTypeEnum.ControlType);
        MenuAudioManager.Ok();
    }
}
