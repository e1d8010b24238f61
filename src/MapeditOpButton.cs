using UnityEngine;
using UnityEngine.UI;

public class MapeditOpButton : MonoBehaviour {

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
        this.manager.ChangeOperation();
        MenuAudioManager.Ok();
    }
}
