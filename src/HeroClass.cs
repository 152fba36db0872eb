/*
 * Shows a hero's grade as a bar whose width grows with the grade's integer value.
 */
using UnityEngine;
using UnityEngine.UI;
public class HeroClass : MonoBehaviour
{
    #region user values
    public Image fg;
    #endregion

    #region properties
    public HeroGrade Grade
    {
        get
        {
            return grade;
        }

        set
        {
            grade = value;

            // Width is 27 × (grade + 1) at height 24; value 0 gives 27, value 2 gives 81.
            fg.rectTransform.sizeDelta = new Vector2((int) value * 27 + 27, 24);
        }
    }
    #endregion

    #region fields
    HeroGrade grade;
    #endregion

    #region private variables
    #endregion
}
