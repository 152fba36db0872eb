/*
 * A thin view for a mine upgrade button: its setters write the cost and bonus labels and pass the
 * enabled state to the cost check button. Init must run before activeSelf or SetActive, which use
 * the cached object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMineUpgradeBtn : MonoBehaviour {
    public string StrCost {
        set { txtCost.text = value; }
    }

    public string StrAddValue {
        set { txtAddValue.text = value; }
    }

    public bool Enable {
        set { costCheckBtn.Enable = value; }
    }

    public Text txtCost;
    public Text txtAddValue;
    public UICostCheckBtn costCheckBtn;

    private GameObject myObj;

    public bool activeSelf {
        get { return myObj.activeSelf; }
    }

    public void Init() {
        myObj = gameObject;
    }

    public void SetActive(bool isActive) {
        myObj.SetActive(isActive);
    }
}
