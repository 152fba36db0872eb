/*
 * Shows the etc collection as a four-column grid of icon frames. The first enable starts a
 * coroutine that clones the sample frame once per item, one per frame, and fills each clone with
 * its icon, completion state and count. Later enables only rewrite the ratio, completion and
 * counts. A click on a frame opens the balloon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EtcCollection : MonoBehaviour {
    readonly Vector2 termScale = new Vector2(168f, 168f);

    public Text txtRatio;
    public Transform set;
    public UICollectionIconFrame sampleFrame;
    public UIEtcBalloon ballooon;

    UICollectionIconFrame[] etc;

    bool isInitialized;

    void OnEnable() {
        if (!isInitialized) {
            Init();
        } else {
            Refresh();
        }
    }

    void Init() {
        ballooon.Init();
        txtRatio.text = string.Format("{0}/{1}", UserData.collection.etc.GetCompleteCnt(), 50);

        StartCoroutine(MakeObjAction());
    }

    void Refresh() {
        txtRatio.text = string.Format("{0}/{1}", UserData.collection.etc.GetCompleteCnt(), 50);

        LargeFloat[] counts = UserData.collection.etc.count;

        for (int i = 0; i < counts.Length; ++i) {
            etc[i].IsComplete = counts[i] > 0;
            etc[i].Count = counts[i];
        }
    }

    IEnumerator MakeObjAction() {
        GameObject prefab = sampleFrame.gameObject;
        LargeFloat[] count = UserData.collection.etc.count;

        if (etc == null) {
            etc = new UICollectionIconFrame[count.Length];
        }

        // The sample frame takes slot 0, so only the remaining items are cloned from it.
        if (etc[0] == null) {
            etc[0] = sampleFrame;
        }

        for (int i = 0; i < count.Length; ++i) {
            if (etc[i] == null) {
                etc[i] = Instantiate(prefab).GetComponent<UICollectionIconFrame>();
            }

            etc[i].id = i + 1;
            etc[i].SetOnClickListener(OnClickEtcItem);
            // Icon must be set before SetParent and LocalPosition, because the frame caches its
            // RectTransform in the Icon setter.
            etc[i].Icon = Manager<SpriteMgr>.Instance.GetEtcIcon(EtcInfo.GetData(i + 1).iconName);
            etc[i].SetParent(set);
            etc[i].LocalPosition = GetPosition(i);
            etc[i].IsComplete = count[i] > 0;
            etc[i].Count = count[i];

            yield return new WaitForEndOfFrame();
        }

        isInitialized = true;
    }

    Vector3 GetPosition(int index){
        // Four per row, 168 units apart: index 5 gives column 1, row 1, so (168, -168).
        return new Vector3(termScale.x * (index % 4), -termScale.y * (index / 4));
    }

    public void OnClickEtcItem(Sprite icon, int id, Vector3 pos) {
        string title = StrMgr.Instance.GetCollectionName(id);
        string description = StrMgr.Instance.GetCollectionDesc(id);

        // id is 1-based, hence id - 1; the frame's own count Text is passed so the balloon copies
        // its text and color.
        ballooon.Pop(icon, title, description, etc[id - 1].txtCount, pos);
    }
}
