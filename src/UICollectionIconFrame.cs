/*
 * Serves as a clickable collection icon tile: setters switch its completion look and count text,
 * and OnClick hands its sprite, id and current local position to the listener that was registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICollectionIconFrame : MonoBehaviour {
    const string COUNT_FORMAT = "{0}/99";

    public GameObject objComplete;
    public Image imgIcon;
    public Image imgBg;
    public Text txtCount;
    public int id;

    RectTransform rTrans;
    System.Action<Sprite, int, Vector3> onClickListener;

    public void SetOnClickListener(System.Action<Sprite, int, Vector3> listener) {
        onClickListener = listener;
    }

    public Sprite Icon {
        set {
            imgIcon.overrideSprite = value;
            // The RectTransform is cached only here, so Icon must be set before LocalPosition,
            // SetParent or OnClick, which would otherwise hit a null reference.
            rTrans = gameObject.GetComponent<RectTransform>();
        }
    }

    public bool IsComplete {
        set {
            objComplete.SetActive(value);

            if (value) {
                imgIcon.material = null;
                imgBg.material = null;
            } else {
                imgIcon.material = Manager<SpriteMgr>.Instance.grayScaleMagerial;
                imgBg.material = Manager<SpriteMgr>.Instance.grayScaleMagerial;
            }
        }
    }

    public LargeFloat Count {
        set {
            txtCount.text = string.Format(COUNT_FORMAT, value);

            // A count of 99 or more is shown in yellow, anything below in white.
            if (value >= 99) {
                txtCount.color = Color.yellow;
            } else {
                txtCount.color = Color.white;
            }
        }
    }

    public Vector3 LocalPosition {
        set {
            rTrans.localPosition = value;
        }
    }

    public void SetParent(Transform parent){
        rTrans.SetParent(parent);
    }

    public void OnClick(){
        // Throws if no listener was set through SetOnClickListener.
        onClickListener(imgIcon.overrideSprite, id, rTrans.localPosition);
    }

}
