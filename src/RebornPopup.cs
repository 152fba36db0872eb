/*
 * Fills the reborn popup with the bonus values read from UserData.relic each time it pops, and
 * passes the total to RebornResultPop. Each bonus setter writes its value as integer text; level,
 * stage and total are also kept in fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class RebornPopup : PopupWindow
{
    #region user values
    public Text txtLevelBonus;
    public Text txtStageBonus;
    public Text txtGradeBonus;
    public Text txtTotalBonus;
    #endregion

    #region properties
    LargeFloat LevelBonus
    {
        get
        {
            return levelBonus;
        }

        set
        {
            levelBonus = value;
            txtLevelBonus.text = value.ToIntString();
        }
    }

    LargeFloat StageBonus
    {
        get
        {
            return stageBonus;
        }

        set
        {
            // A negative stage bonus is stored and shown as zero.
            if (value < 0)
            {
                value = 0;
            }

            stageBonus = value;
            txtStageBonus.text = value.ToIntString();
        }
    }

    LargeFloat TotalBonus
    {
        get
        {
            return totalBonus;
        }

        set
        {
            totalBonus = value;
            txtTotalBonus.text = value.ToIntString();
        }
    }

    LargeFloat GradeBonus
    {
        set
        {
            txtGradeBonus.text = value.ToIntString();
        }
    }
    #endregion

    #region private variables
    LargeFloat levelBonus;
    LargeFloat stageBonus;
    LargeFloat totalBonus;
    #endregion

    #region public methods
    public override void Pop()
    {
        LevelBonus = UserData.relic.GetHeroLevelBonus();
        StageBonus = UserData.relic.GetStageBonus();
        GradeBonus = UserData.relic.GetHeroGradeBonus();
        TotalBonus = UserData.relic.GetTotalRebornPoint();
        // Reads back the total just set, so the result popup gets the same number shown here.
        RebornResultPop.instance.Star = TotalBonus;
        base.Pop();
    }
    #endregion
}
