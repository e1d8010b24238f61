using UnityEngine;
using UnityEngine.UI;

public class MapeditEnemyFuncButton : MonoBehaviour {

    MapeditManager manager;

    public EnemyFunc func;

    // Use this for initialization
    void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        this.manager = GameObject.Find("Manager").GetComponent<MapeditManager>();
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void OnClick(){
        // Passes the EnemyFunc assigned to this button to the manager for selection.
        this.manager.SelectEnemyFunc(this.func);
        MenuAudioManager.Ok();
    }
}
