/*
 * Backspace key of the numeric keypad: it edits the sibling Number/Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapeditNumBackButton : MonoBehaviour {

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
        // The length check keeps Substring from failing on an empty entry; for example "12"
        // becomes "1", and "" stays "".
        if(this.number.text.Length > 0){this.number.text = this.number.text.Substring(0, this.number.text.Length - 1);}
        MenuAudioManager.Cancel();
    }
}
