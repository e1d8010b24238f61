/*
 * Keypad key that appends InputStr to the sibling Number/Text label, so "1" then "5" gives "15".
 * The text is parsed only later, by CloseNumInput.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapeditNumButton : MonoBehaviour {

    public string InputStr;
    Text number;

    // Use this for initialization
    void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        this.number = this.transform.parent.FindChild("Number").FindChild("Text").gameObject.GetComponent<Text>();
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void OnClick(){
        this.number.text += this.InputStr;
        MenuAudioManager.Ok();
    }
}
