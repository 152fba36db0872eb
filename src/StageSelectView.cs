/*
 * Runs the stage-select screen: it shows a direction button for each move the record allows, marks
 * the boss direction, and sends the hero and map the chosen way. Init links each button's
 * ImageTwinkle to OnFinishBtnAction and must run before Show, which uses those arrays. Show
 * unlocks input and, in auto-route mode, makes a pick after a delay. A pick locks input and plays
 * that button's twinkle; when the twinkle finishes, goNextStage runs and the view hides.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class StageSelectView : MonoBehaviour
{

    private const float AUTO_DELAY = 2f;

    public Image background;
    public Button btnAuto;
    public Image autoBtnImg;
    public Sprite nonAutoSprite;
    public Sprite autoSprite;
    public Button btnDirUp;
    public Button btnDirDown;
    public Button btnDirLeft;
    public Button btnDirRight;
    public RectTransform rTransBoss;

    private GameObject objBoss;
    private GameObject[] btnsObj;
    private ImageTwinkle[] twinkle;

    public Sprite[] normalBtnSprite;
    public Sprite[] bossBtnSprite;

    private System.Action goNextStage;

    /// <summary>
    /// Starts true so clicks before Show are ignored; Show clears it and each pick sets it again,
    /// allowing one move per showing.
    /// </summary>
    bool btnLock = true;

    private bool IsAutoRoute { get { return UserData.record.isAutoRoute; } }

    /// <summary>
    /// Indexed by the Direction value of the boss direction, so the entries must follow the
    /// Direction order.
    /// </summary>
    readonly Vector3[] bossObjPosition = new Vector3[]
    {
        new Vector3(90f, -130f, 0f),
        new Vector3(88f, -406f, 0f),
        new Vector3(-180f, -210f, 0f),
        new Vector3(154f, -320f, 0f)
    };

    public void Init(System.Action goNextStage)
    {
        this.goNextStage = goNextStage;

        objBoss = rTransBoss.gameObject;
        btnsObj = new GameObject[(int)Direction.END];
        twinkle = new ImageTwinkle[(int)Direction.END];

        btnsObj[(int)Direction.Up] = btnDirUp.gameObject;
        btnsObj[(int)Direction.Down] = btnDirDown.gameObject;
        btnsObj[(int)Direction.Left] = btnDirLeft.gameObject;
        btnsObj[(int)Direction.Right] = btnDirRight.gameObject;

        for (int i = 0; i < (int)Direction.END; ++i)
        {
            twinkle[i] = btnsObj[i].GetComponent<ImageTwinkle>();
            twinkle[i].onFinish = OnFinishBtnAction;
            twinkle[i].SetSprites(normalBtnSprite);
        }

        RefreshAutoBtnImage();
    }

    public void Show()
    {
        btnLock = false;
        gameObject.SetActive(true);

        RefreshAutoBtnImage();
        RefreshDirBtn();

        if (IsAutoRoute)
        {
            StartCoroutine("AutoSelectDelay");
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void RefreshDirBtn()
    {
        var dirs = UserData.record.GetMoveableDir();

        // Hides every button first so only directions in the current moveable list stay visible.
        for (Direction i = Direction.Up; i < Direction.END; ++i)
        {
            SetActiveDirBtn(i, false);
        }

        for (int i = 0; i < dirs.Count; ++i)
        {
            SetActiveDirBtn(dirs[i], true);
            // Resets to normal sprites so a boss sprite from an earlier stage does not linger.
            twinkle[(int)dirs[i]].SetSprites(normalBtnSprite);
        }

        Direction[] bossDir = UserData.record.GetBossDir();

        objBoss.SetActive(bossDir != null);

        if (bossDir != null)
        {
            // Only the first boss direction is marked; its boss sprites are set after the loop, so
            // they replace the normal ones.
            int index = (int)bossDir[0];
            rTransBoss.localPosition = bossObjPosition[index];
            twinkle[index].SetSprites(bossBtnSprite);
        }
    }

    void RefreshAutoBtnImage()
    {
        autoBtnImg.overrideSprite = UserData.record.isAutoRoute ? autoSprite : nonAutoSprite;
    }

    void SetActiveDirBtn(Direction dir, bool isActive)
    {
        btnsObj[(int)dir].SetActive(isActive);
    }

    public void OnClickAutoRoute()
    {
        if (btnLock)
        {
            return;
        }

        // During the MapDesc tutorial, auto mode is not toggled; at step 10 the press instead
        // advances the tutorial.
        if (TutorialMgr.Instance.CurrentKey == TutorialKey.MapDesc)
        {
            if (TutorialMgr.Instance.Step == 10)
            {
                TutorialMgr.Instance.OnClickTouchObj();
            }
            return;
        }

        UserData.record.isAutoRoute = !UserData.record.isAutoRoute;

        RefreshAutoBtnImage();
        
        // Turning auto on picks at once instead of waiting, and turning it off cancels any pending
        // delayed pick.
        if (IsAutoRoute)
        {
            OnClickDirBtn((int)UserData.record.GetAutoDirection());
        } else
        {
            StopCoroutine("AutoSelectDelay");
        }
    }

    public void OnClickTutorial()
    {
        UserData.record.isAutoRoute = true;

        RefreshAutoBtnImage();
        
        // Routed through OnClickDirBtn, so the lock and tutorial checks still apply.
        OnClickDirBtn((int)Direction.Right);
    }

    public void OnClickDirBtn(int dir)
    {
        if (btnLock)
        {
            return;
        }

        if (TutorialMgr.Instance.CurrentKey == TutorialKey.MapDesc)
        {
            return;
        }
        btnLock = true;
        twinkle[dir].Play();

        // Cancels a pending delayed auto pick, since this move has already been made.
        StopCoroutine("AutoSelectDelay");

        Direction d = (Direction)dir;

        Manager<HeroMgr>.Instance.WalkToNextRoom(d);
        Manager<MapMgr>.Instance.MovePlayer(d);
    }

    /// <summary>
    /// Enables or disables only the Button components; btnLock is left unchanged.
    /// </summary>
    public void SetBtnEnalbe(bool enabled)
    {
        btnAuto.enabled = enabled;
        btnDirDown.enabled = enabled;
        btnDirLeft.enabled = enabled;
        btnDirRight.enabled = enabled;
        btnDirUp.enabled = enabled;
    }

    /// <summary>
    /// Each button's twinkle calls this when its press animation ends.
    /// </summary>
    public void OnFinishBtnAction()
    {
        goNextStage();

        Hide();
    }

    /// <summary>
    /// Waits AUTO_DELAY (2 s) and then picks the record's auto direction, still subject to the lock
    /// check.
    /// </summary>
    IEnumerator AutoSelectDelay()
    {
        yield return new WaitForSeconds(AUTO_DELAY);
        OnClickDirBtn((int)UserData.record.GetAutoDirection());
    }
}
