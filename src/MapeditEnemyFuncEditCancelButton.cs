/*
 * Cancel button of the function edit panel: it finds the MapeditEnemyFuncEditManager two levels
 * up, calls its CloseCancel on click, then plays the cancel sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapeditEnemyFuncEditCancelButton : MonoBehaviour {

    MapeditEnemyFuncEditManager manager;

    // Use this for initialization
    void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        this.manager = this.transform.parent.parent.gameObject.GetComponent<MapeditEnemyFuncEditManager>();
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void OnClick(){
        this.manager.CloseCancel();
        MenuAudioManager.Cancel();
    }
}
