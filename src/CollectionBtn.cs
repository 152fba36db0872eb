/*
 * Switches a tab button between a selected look, with the highlight background and a full-color
 * icon, and a normal look with the icon greyed by the shared grayscale material.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionBtn : MonoBehaviour {
    public Image imgBg;
    public Image imgIcon;

    public Sprite bgNormal;
    public Sprite bgSelect;

    public bool IsSelect {
        set {
            if (value) {
                imgBg.overrideSprite = bgSelect;
                imgIcon.material = null;
            } else {
                imgBg.overrideSprite = bgNormal;
                imgIcon.material = Manager<SpriteMgr>.Instance.grayScaleMagerial;
            }
            imgBg.SetNativeSize();
        }
    }
}
