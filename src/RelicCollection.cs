/*
 * Shows the relic collection as a four-column grid. On first enable Init calls relic.Update, and
 * then a coroutine places the sample frame as relic 1. It clones that frame for each further
 * relic, one per frame, setting id, icon, position, completion and click handler. Later enables
 * only rewrite the ratio and completion flags. A click opens the balloon with the relic's name and
 * collection description.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RelicCollection : MonoBehaviour {
    readonly Vector2 termScale = new Vector2(168f, 168f);

    public Text txtRatio;
    public Transform relicSet;
    public UICollectionIconFrame sampleFrame;
    public UIRelicBalloon balloon;

    UICollectionIconFrame[] relic;
    bool isInitialized;

    void OnEnable() {
        if (!isInitialized) {
            Init();
        } else {
            Refresh();
        }
    }

    void Init() {
        // Update runs only on the first enable; Refresh reads isComplete without calling it.
        UserData.collection.relic.Update();
        balloon.Init();
        txtRatio.text = string.Format("{0}/{1}", UserData.collection.relic.GetCompleteCnt(), 20);

        StartCoroutine(MakeObjAction());
    }

    void Refresh() {
        txtRatio.text = string.Format("{0}/{1}", UserData.collection.relic.GetCompleteCnt(), 20);

        bool[] isComplete = UserData.collection.relic.isComplete;

        for (int i = 0; i < isComplete.Length; ++i) {
            relic[i].IsComplete = isComplete[i];
        }
    }

    IEnumerator MakeObjAction() {
        GameObject prefab = sampleFrame.gameObject;
        bool[] isComplete = UserData.collection.relic.isComplete;

        // The array is kept from an interrupted earlier run, so the frames it made are reused.
        if (relic == null) relic = new UICollectionIconFrame[isComplete.Length];
        relic[0] = sampleFrame;

        relic[0].id = 1;
        relic[0].Icon = Manager<SpriteMgr>.Instance.GetRelicIcon(RelicInfo.GetRelicData(1).iconName);
        relic[0].LocalPosition = GetPosition(0);
        relic[0].IsComplete = isComplete[0];
        relic[0].SetOnClickListener(OnClickRelic);

        yield return new WaitForEndOfFrame();       

        for (int i = 1; i < isComplete.Length; ++i) {

            if (relic[i] == null) {
                relic[i] = Instantiate(prefab).GetComponent<UICollectionIconFrame>();
            }

            relic[i].transform.SetParent(relicSet);
            relic[i].id = 1 + i;
            relic[i].Icon = Manager<SpriteMgr>.Instance.GetRelicIcon(RelicInfo.GetRelicData(1 + i).iconName);
            // Icon has to come before LocalPosition, because the frame's RectTransform is cached
            // in the Icon setter.
            relic[i].LocalPosition = GetPosition(i);
            relic[i].IsComplete = isComplete[i];
            relic[i].SetOnClickListener(OnClickRelic);

            yield return new WaitForEndOfFrame();
        }     

        // Set only after the last frame is built; if the panel is deactivated mid-build, the next
        // enable runs Init again, relic.Update included.
        isInitialized = true;
    }

    Vector3 GetPosition(int index){
        return new Vector3(termScale.x * (index % 4), -termScale.y * (index / 4));
    }

    /// <summary>
    /// id is 1-based, matching the ids set in MakeObjAction.
    /// </summary>
    public void OnClickRelic(Sprite icon, int id, Vector3 pos) {
        string title = StrMgr.Instance.GetRelicName(id);
        string description = StrMgr.Instance.GetRelicDescInCollection(id);
        balloon.Pop(icon, title, description , pos);
    }
}
