/*
 * List entry that reports its Index and label text to ParentButton's OnItemClick when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapeditEnemyFuncEditListItemButton : MonoBehaviour {

    public MapeditEnemyFuncEditValueButton ParentButton;
    public int Index;

    Text text;

    // Use this for initialization
    void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        this.text = this.transform.FindChild("Text").gameObject.GetComponent<Text>();
    }

    /// <summary>
    /// The label is read at click time, so its current text is passed.
    /// </summary>
    public void OnClick(){
        this.ParentButton.OnItemClick(Index, this.text.text);
    }

}
