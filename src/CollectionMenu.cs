/*
 * Drives a tabbed collection screen. Start records each section's scroll offset, greys every tab
 * and opens tab 0. A click highlights one tab and then either scrolls the shared content to that
 * section or, for index 5, opens the achievements view. OnScroll switches off sections outside the
 * visible strip.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionMenu : MonoBehaviour {
    public const string STATUS_FORMAT = "{0}/{1}";
    public const int HEIGHT = 840;

    public RectTransform content;
    public RectTransform[] subContent;
    public CollectionBtn[] btns;
    GameObject[] subObject;

    Vector3[] positions;

    int activeIndex = -1;
    int restoreIndex = -1;

    readonly float[] c_start_y = {0f, 466f, 1375f, 4837f, 5779f};
    readonly float[] c_end_y = {442f, 1365f, 4822f, 5764f, 8055f};

    void Start() {
        positions = new Vector3[subContent.Length];
        subObject = new GameObject[subContent.Length];

        for (int i = 0; i < positions.Length; ++i) {
            positions[i] = subContent[i].localPosition;
            // Negating y turns the section's offset inside content into the content position that
            // brings that section into view.
            positions[i].y *= -1f;
            btns[i].IsSelect = false;

            subObject[i] = subContent[i].gameObject;
        }

        // Button 5 is reset on its own; it is the index that OnClickBtn sends to achievements
        // instead of a section.
        btns[5].IsSelect = false;

        OnClickBtn(0);
    }

    public void OnClickBtn(int index) {
        if (activeIndex != -1) {
            btns[activeIndex].IsSelect = false;
        }

        btns[index].IsSelect = true;
        activeIndex = index;

        if (index == 5) {
            restoreIndex = activeIndex;
            Manager<AchieveMgr>.Instance.ShowAchievements();
        } else {
            content.localPosition = positions[index];
        }
    }

    public void Restore() {
        if (restoreIndex != -1) {
            OnClickBtn(restoreIndex);
        }
    }

    public void OnScroll(Vector2 pos){

        float yS = content.localPosition.y;
        float yE = yS + HEIGHT;

        for( int i =0; i < subObject.Length; ++i){
            // A section stays active while its vertical range overlaps the 840-unit window: at
            // content y 1000 the window runs 1000 to 1840, so only sections 1 and 2 stay on.
            subObject[i].SetActive( yS <= c_end_y[i] && yE >= c_start_y[i] );
        }
    }
}
