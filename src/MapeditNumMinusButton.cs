/*
 * Sign key of the numeric keypad: it toggles a leading minus on the sibling Number/Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapeditNumMinusButton : MonoBehaviour {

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
        // An empty entry is left unchanged, so a lone "-" is never produced.
        if(this.number.text.Length > 0){
            // For example, "-3.5" becomes "3.5" and "3.5" becomes "-3.5".
            if(this.number.text[0] == '-'){
                this.number.text = this.number.text.Substring(1);
            }else{
                this.number.text = "-" + this.number.text;
            }
        }
        MenuAudioManager.Ok();
    }
}
