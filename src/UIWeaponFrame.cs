/*
 * Serves as a weapon tile in the collection grid. Setters store its id, icon, position and
 * completion look, and OnClick sends the id and current local position to a single static listener
 * shared by every tile.
 */
using UnityEngine;

public class UIWeaponFrame : MonoBehaviour {
    public GameObject objComplete;
    public UnityEngine.UI.Image imgWeapon;
    public UnityEngine.UI.Image imgBg;

    RectTransform rTrans;

    /// <summary>
    /// Static, so one SetOnClickListener call covers the sample frame and all its clones.
    /// </summary>
    static System.Action<int, Vector3> onClickListener = null;

    int weaponID;

    public static void SetOnClickListener(System.Action<int, Vector3> listener) {
        onClickListener = listener;
    }

    public int WeaponID {
        set {
            weaponID = value;
        }
    }

    public Sprite WeaponIcon {
        set {
            imgWeapon.overrideSprite = value;
            // The RectTransform is cached only when the icon is set, so WeaponIcon must come
            // before LocalPosition or OnClick.
            rTrans = gameObject.GetComponent<RectTransform>();
        }
    }

    public bool IsComplete {
        set {
            objComplete.SetActive(value);

            if (value) {
                imgWeapon.material = null;
                imgBg.material = null;
            } else {
                imgWeapon.material = Manager<SpriteMgr>.Instance.grayScaleMagerial;
                imgBg.material = Manager<SpriteMgr>.Instance.grayScaleMagerial;
            }
        }
    }

    public Vector3 LocalPosition {
        set {
            rTrans.localPosition = value;
        }
    }

    public void OnClick() {
        // Throws if SetOnClickListener was never called.
        onClickListener(weaponID, rTrans.localPosition);
    }
}
