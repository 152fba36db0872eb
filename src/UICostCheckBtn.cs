using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buy or upgrade button whose face shows whether the cost can be paid. Clicks still reach the
/// handler, which checks the money itself and prints the shortage message.
/// </summary>
public class UICostCheckBtn : MonoBehaviour {
    public Image imgBtn;
    public Sprite enableSprite;
    public Sprite disableSprite;

    public bool Enable {
        set { imgBtn.overrideSprite = value ? enableSprite : disableSprite; }
    }
}
