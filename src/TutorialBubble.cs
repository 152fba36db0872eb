/*
 * Shows one tutorial dialogue at a time. Play maps a tutorial index to a cat pose, a bubble
 * position and a highlight rectangle, then runs TextAction as a coroutine that types the matching
 * string line by line. A shared State field links that coroutine with Update. A press during
 * typing switches to Skip, which ends the loop and shows the whole text. A press while waiting
 * hides the touch marker and runs the callback given to Play. Init must run first, since it caches
 * the GameObject, prepares the background and spawns the touch marker one frame later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialBubble : MonoBehaviour
{
    public enum State
    {
        /// <summary>
        /// Set by Init and after a press in Wait; OnClick ignores presses in this state and in
        /// Skip.
        /// </summary>
        None,
        Play,       // 작성 중
        Wait,       // 작성 완료
        Skip,       // 작성 스킵
    }
    /// <summary>
    /// Member order matters: Down (0) and Up (1) index the cat row of position, while None (2) lies
    /// past that row and makes SetCatState hide the cat.
    /// </summary>
    public enum CatState
    {
        Down,
        Up,
        None,
    }
    /// <summary>
    /// Center through Training2 cast to 0–4 and index the bubble row of position, so this order
    /// must match that row; None (5) hides the bubble instead.
    /// </summary>
    public enum BubbleState
    {
        Center,
        Down,
        Bottom,
        Training,
        Training2,
        None,
    }
    private const int CAT = 0;
    private const int BUBBLE = 1;
    private const int CAT_INDEX = 0;
    private const int BUBBLE_INDEX = 1;

    /// <summary>
    /// Once typing reaches this line index (the seventh line), only the four lines before the
    /// current one stay on screen while it types.
    /// </summary>
    private const int MAX_LINE = 6;

    public UITutorialBG bg;
    public RectTransform objCat;
    public RectTransform objBubble;
    public Text txt;

    public GameObject objTouch;

    /// <summary>
    /// Row 0 holds the two cat positions and row 1 the five bubble positions, both in the parent's
    /// local space; the two-argument constructors give the same z of 0.
    /// </summary>
    Vector3[][] position = new Vector3[][]
    {
            // 고양이
            new Vector3[]
            {
                new Vector3(94f, -940f, 0f),
                new Vector3(0f, -334f, 0f),
            },
            // 대사
            new Vector3[]
            {
                new Vector3(0f, -470f, 0f),
                new Vector3(0f, -760f, 0f),
                new Vector3(0f, -760f, 0f),
                new Vector3(0f, -440f),
                new Vector3(0f, -220f),
            },
    };

    /// <summary>
    /// Highlight rectangles handed to bg.Play, chosen by the bgIntex that Play computes. Entry 0 is
    /// empty, and entries 25–30 are reached by tutorial indexes 34–40. GetBGRect shifts four of
    /// them by the ad height.
    /// </summary>
    Rect[] bgRect = new Rect[]
    {
            // 0. none
            new Rect(0f, 0f, 0f, 0f),
            // 1. 스테이터스
            new Rect(10f, 240f, 120f, 120f),
            // 2. 신발
            new Rect(460f, 360f, 140f, 140f ),
            // 3. 아이템창
            new Rect(200f, 100f, 320f, 320f ),
            // 4. 몬스터도감
            new Rect(90f, 1042f, 130f, 140f ),
            // 5. 스킬1번 , 이것부터 1단계 스킬 및 슬롯
            new Rect(278f, 750f, 100f, 100f ),
            // 6. 스킬2번
            new Rect(338f, 750f, 100f, 100f ),
            // 7. 주머니
            new Rect(190f, 446f, 320f, 330f ),
            // 8. 하단 버튼 홈
            new Rect(0f, 804f, 720f, 218f ),
            // 9. 하단 버튼 상점
            new Rect(160f, 804f, 240f, 218f ),
            // 10. 하단 버튼 스토리지
            new Rect(470f, 836f, 220f, 128f ),
            // 11. 하단 버튼 훈련
            new Rect(290f, 654f, 370f, 140f ),
            // 12. 하단 버튼 무기
            new Rect(190f, 1042f, 120f, 120f ),
            // 13 : 정보창
            new Rect(0f, 560f, 720f, 490f ),
            // 14 : 정보창 닫기
            new Rect(0f, 854f, 720f, 30f ),
            // 15 : 정보창 빨리감기
            new Rect(360 , 786f, 364f, 72f ),
            // 16 : 인포 연구 스텟
            new Rect(0f, 604f, 720f, 278f ),
            // 17 : 인포 연구 스텟 공격력
            new Rect(446f, 614f, 274f, 150f ),
            // 18 : 인포 연구 스텟 공속
            new Rect(220f, 674f, 374f, 148f ),
            // 19 : 인포 장비
            new Rect(0f , 800f , 720f, 256f ),
            // 20 : 몬스터 도감 창
            new Rect(0f, 220f , 720f, 620f ),
            // 21 : 맵 돋보기 버튼
            new Rect(294f, 1046f, 130f, 140f ),
            // 22 : 스킬 목록
            new Rect(18f, 598f, 686f, 198f ),
            // 23 : 맵 설정창
            new Rect(0f , 212f , 720f, 630f ),
            // 24 : 스톤 획인 버튼
            new Rect(500f, 1042f, 130f, 140f ),

            new Rect(0f, 90f, 150f, 150f),
            new Rect(114f, 90f, 150f, 150f),
            new Rect(230f, 90f, 150f, 150f),
            new Rect(344f, 90f, 150f, 150f),
            new Rect(456f, 90f, 150f, 150f),
            new Rect(570f, 90f, 150f, 150f),
    };

    /// <summary>
    /// Hides the bubble and prepares its parts; must run before Play, which relies on the cached
    /// myObj.
    /// </summary>
    public void Init()
    {
        state = State.None;
        myObj = gameObject;
        myObj.SetActive(false);

        bg.Init();
        StrMgr.instance.SetTextConfigure(txt);
        
        // The coroutine runs on GameMgr because this GameObject was just deactivated, and Unity
        // does not start coroutines on an inactive object.
        Manager<GameMgr>.Instance.StartCoroutine(MakeTouchObj());
    }

    /// <summary>
    /// Waits one frame, then replaces objTouch with a clone of the assigned object, parented under
    /// the bubble at a fixed offset; from then on every objTouch call affects the clone.
    /// </summary>
    IEnumerator MakeTouchObj()
    {
        yield return null;
        objTouch = Instantiate(objTouch);
        objTouch.transform.SetParent(objBubble.transform);
        objTouch.transform.localPosition = new Vector3(190f, -280f, 0f);

    }

    private void Update()
    {
        // Input.anyKeyDown also fires for mouse buttons, so any press skips or dismisses the text;
        // Update only runs while this GameObject is active.
        if (Input.anyKeyDown)
        {
            OnClick();
        }
    }

    void OnClick()
    {
        switch (state)
        {
            case State.Wait:
                objTouch.SetActive(false);
                // State is reset before the callback, so a callback that calls Play again keeps
                // the Play state that the new TextAction sets instead of having it overwritten
                // afterwards.
                state = State.None;
                if (onFinished != null)
                    onFinished();
                break;

            case State.Play:
                // TextAction checks the state on every frame and line, so Skip ends its loops and
                // the full text is shown at once.
                state = State.Skip;
                break;
        }
    }

    /// <summary>
    /// Guards each row's length: with 2 cat and 5 bubble entries, index 3 moves only the bubble and
    /// index 5 moves neither.
    /// </summary>
    private void SetPositions(int index)
    {
        if (position[CAT_INDEX].Length > index)
            objCat.localPosition = position[CAT_INDEX][index];
        if (position[BUBBLE_INDEX].Length > index)
            objBubble.localPosition = position[BUBBLE_INDEX][index];
    }

    /// <summary>
    /// Types str one line at a time, spending playTime seconds per line, then shows the full text
    /// and waits for a press.
    /// </summary>
    IEnumerator TextAction(string str, float playTime)
    {
        txt.text = null;

        var time = .0f;
        var line = str.Split('\n');
        string beforeStr = null;

        state = State.Play;
        for (int i = 0; i < line.Length && state == State.Play; i++)
        {
            // Finished lines are appended without a newline, so the separator is added when the
            // next line starts.
            if (i > 0)
                beforeStr += '\n';

            // M줄 이상은 j번부터 4줄까지 출력
            if (i >= MAX_LINE)
            {
                beforeStr = string.Empty;

                for (int n = 4; n > 0; n--)
                    beforeStr = beforeStr + line[i - n] + '\n';
            }

            // Empty lines only pause. Lerp from 1 toward a length of 0 still gives at least 1, and
            // Substring would then run past the end.
            if (string.IsNullOrEmpty(line[i]))
            {
                yield return new WaitForSeconds(playTime);
                continue;
            }

            time = 0f;
            while (time < playTime && state == State.Play)
            {
                // Shown characters grow from 1 to the full length over playTime; for a
                // 10-character line and playTime 0.5, at time 0.25 Lerp gives 5.5 and CeilToInt
                // shows 6.
                var strLength = Mathf.CeilToInt(Mathf.Lerp(1, line[i].Length, time / playTime));
                txt.text = beforeStr + line[i].Substring(0, strLength);

                yield return new WaitForEndOfFrame();
                // Time advances after each rendered frame, so every pass of the loop shows one
                // step of the line.
                time += Time.deltaTime;
            }

            beforeStr += line[i];
        }

        // Reached both on a natural end and on Skip; the whole string replaces any partial text,
        // including lines cut off by the four-line window.
        txt.text = str;
        state = State.Wait;
        // The marker only appears if Play asked for it; OnClick hides it again.
        objTouch.SetActive(isActiveTouchObj);
    }

    /// <summary>
    /// Set by Play and read when TextAction finishes; onFinished is run by OnClick on the press
    /// that dismisses the text.
    /// </summary>
    bool isActiveTouchObj;
    Action onFinished;
    /// <summary>
    /// Shows the bubble for one tutorial index. It picks cat pose, bubble position and highlight
    /// from the index, then types that index's string; onFinished runs when the player dismisses
    /// the finished text.
    /// </summary>
    public void Play(int index, bool isActiveTouchObj, Action onFinished = null)
    {
        myObj.SetActive(true);
        objTouch.SetActive(false);
        this.isActiveTouchObj = isActiveTouchObj;
        this.onFinished = onFinished;

        var catState = CatState.None;
        var bubbleState = BubbleState.None;
        int bgIntex = 0;

        // Ranged cases derive bgIntex from the index: 13 gives 13 - 7 = 6, 23 gives 23 - 8 = 15,
        // and 36 gives 36 - 9 = 27. Unlisted indexes fall to default, with the cat down, bubble
        // centred and no highlight.
        switch (index)
        {
            case 2:
            case 3:
                catState = CatState.Down;
                bubbleState = BubbleState.Center;
                bgIntex = 1;
                break;
            case 6:
                catState = CatState.Down;
                bubbleState = BubbleState.Center;
                bgIntex = 2;
                break;
            case 10:
            case 14:
                catState = CatState.Down;
                bubbleState = BubbleState.Center;
                bgIntex = 3;
                break;
            case 12:
            case 13:
                catState = CatState.Up;
                bubbleState = BubbleState.Center;
                bgIntex = index - 7;
                break;
            case 15:
                catState = CatState.None;
                bubbleState = BubbleState.Down;
                bgIntex = 7;
                break;
            case 16:
                catState = CatState.None;
                bubbleState = BubbleState.Center;
                bgIntex = 8;
                break;
            case 17:
            case 18:
                catState = CatState.Up;
                bubbleState = BubbleState.Center;
                bgIntex = index - 8;
                break;
            case 19:
                catState = CatState.Up;
                bubbleState = BubbleState.Down;
                bgIntex = 11;
                break;
            case 20:
            case 21:
                catState = CatState.Up;
                bubbleState = BubbleState.Down;
                bgIntex = 13;
                break;
            
            case 22:
            case 23:
                catState = CatState.Up;
                bubbleState = BubbleState.Training;
                bgIntex = index - 8;
                break;
            case 24:
            case 25:
                catState = CatState.Up;
                bubbleState = BubbleState.Bottom;
                bgIntex = index - 8;
                break;
            case 26:
                catState = CatState.Up;
                bubbleState = BubbleState.Training2;
                bgIntex = index - 8;
                break;
            case 27:
                catState = CatState.Up;
                bubbleState = BubbleState.Center;
                bgIntex = 19;
                break;
            case 28:
                catState = CatState.None;
                bubbleState = BubbleState.Bottom;
                bgIntex = 20;
                break;
            case 29:
                catState = CatState.Up;
                bubbleState = BubbleState.Center;
                bgIntex = 21;
                break;
            case 30:
                catState = CatState.Up;
                bubbleState = BubbleState.Down;
                bgIntex = 22;
                break;
            case 31:
                catState = CatState.None;
                bubbleState = BubbleState.Bottom;
                bgIntex = 23;
                break;
            case 34:
            case 35:
            case 36:
            case 37:
            case 38:
                catState = CatState.Down;
                bubbleState = BubbleState.Center;
                bgIntex = index - 9;
                break;
            case 39:
                catState = CatState.Down;
                bubbleState = BubbleState.Center;
                bgIntex = 29;
                break;
            case 40:
                catState = CatState.Down;
                bubbleState = BubbleState.Center;
                bgIntex = 30;
                break;
            case 41:
                catState = CatState.Up;
                bubbleState = BubbleState.Center;
                bgIntex = 0;
                break;

            default:
                catState = CatState.Down;
                bubbleState = BubbleState.Center;
                bgIntex = 0;
                break;
        }
        SetCatState(catState);
        SetBubbleState(bubbleState);
        SetBG(bgIntex);
        // The string comes from StrMgr under the same index, typed at 0.5 seconds per line;
        // StartCoroutine works here because the object was activated at the top of Play.
        StartCoroutine(TextAction(StrMgr.instance.GetTutorialStr(index), 0.5f));
    }

    public void SetCatState(CatState state)
    {
        switch (state)
        {
            case CatState.Down:
            case CatState.Up:
                // Down gives 0 and Up gives 1, the only two entries in the cat row.
                objCat.localPosition = position[CAT_INDEX][(int)state];
                objCat.gameObject.SetActive(true);
                break;

            default:
                objCat.gameObject.SetActive(false);
                break;
        }
    }

    void SetBubbleState(BubbleState state)
    {
        switch (state)
        {
            default:
                objBubble.gameObject.SetActive(false);
                break;
            
            case BubbleState.Bottom:
            case BubbleState.Center:
            case BubbleState.Down:
            case BubbleState.Training:
            case BubbleState.Training2:
                // Casts Center to 0 up through Training2 to 4; Down and Bottom share the same y of
                // -760.
                objBubble.localPosition = position[BUBBLE_INDEX][(int)state];
                objBubble.gameObject.SetActive(true);
                break;
        }
    }

    public void SetBG(int index)
    {
        bg.Play(GetBGRect(index));
    }

    /// <summary>
    /// Returns the highlight for an index, adjusting the entries near the ad area by the current ad
    /// height.
    /// </summary>
    Rect GetBGRect(int index)
    {
        switch (index)
        {
            // 광고가 달라짐에 따라 오프셋
            case 21:
            case 24:
            case 4:
            case 12:
                // Rect is a struct, so the shift changes a local copy and the table keeps its base
                // value.
                var rt = bgRect[index];
                // With AdHeight at its minimum of 110 there is no shift; at 120, entry 4's y goes
                // from 1042 to 1032.
                rt.y -= (Manager<TutorialMgr>.Instance.AdHeight - 110);
                return rt;
        }
        return bgRect[index];
    }

    GameObject myObj;
    /// <summary>
    /// Shared by TextAction, which writes Play and Wait, and OnClick, which writes Skip and None.
    /// </summary>
    State state;

    public void SetActive(bool isActive)
    {
        myObj.SetActive(isActive);
    }

    public void SetBgActive(bool isActive)
    {
        bg.SetActive(isActive);
    }

    public void SetBubleActive(bool isActive)
    {
        objBubble.gameObject.SetActive(isActive);
    }
}
