using UnityEngine;
using UnityEngine.UI;

public class MapeditMsgButton : MonoBehaviour {

    MapeditManager manager;

    // Use this for initialization
    void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        // Looks up the scene object named "Manager"; a missing object or component surfaces as a
        // null reference on the first click.
        this.manager = GameObject.Find("Manager").GetComponent<MapeditManager>();
    }

    // Update is called once per frame
    void Update () {
    }

    public void OnClick(){
        this.manager.MsgClose();
        MenuAudioManager.Ok();
    }
}
