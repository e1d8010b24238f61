using UnityEngine;
using UnityEngine.UI;

public class MapeditSaveButton : MonoBehaviour {

    MapeditManager manager;

    // Use this for initialization
    void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        // Looks up the manager by the scene object name "Manager" when the button starts.
        this.manager = GameObject.Find("Manager").GetComponent<MapeditManager>();
    }

    // Update is called once per frame
    void Update () {
    }

    public void OnClick(){
        // The sound plays before saving, so it is heard even if saving does not complete.
        MenuAudioManager.Ok();
        this.manager.SaveMapData();
    }
}
