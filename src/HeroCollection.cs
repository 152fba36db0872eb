/*
 * Shows 16 heroes as four element rows by four grade columns. The first enable has each frame
 * build its sprite names through SetHero and sets the completion flags from
 * UserData.collection.hero.isComplete. Later enables only reapply those flags and the count text.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroCollection : MonoBehaviour {
    public Text txtStatus;

    public UIHeroFrame[] flameHero;
    public UIHeroFrame[] forestHero;
    public UIHeroFrame[] lightHero;
    public UIHeroFrame[] waterHero;

    bool isInitalized = false;

    void Init() {
        for (int i = 0; i < 4; ++i) {
            HeroGrade grade = (HeroGrade)i;

            // The first index of isComplete picks the element row, in the order Flame, Forest,
            // Light, Water, and the second index picks the grade.
            flameHero[i].SetHero(HeroType.Flame, grade, UserData.collection.hero.isComplete[0, i]);
            forestHero[i].SetHero(HeroType.Forest, grade, UserData.collection.hero.isComplete[1, i]);
            lightHero[i].SetHero(HeroType.Light, grade, UserData.collection.hero.isComplete[2, i]);
            waterHero[i].SetHero(HeroType.Water, grade, UserData.collection.hero.isComplete[3, i]);
        }

        txtStatus.text = string.Format("{0}/{1}", UserData.collection.hero.GetCompleteCnt(), 16);

        isInitalized = true;
    }

    /// <summary>
    /// Relies on Init having stored sprite names in each frame, since IsComplete looks them up.
    /// </summary>
    void Refresh() {
        txtStatus.text = string.Format("{0}/{1}", UserData.collection.hero.GetCompleteCnt(), 16);

        for (int i = 0; i < 4; ++i) {
            flameHero[i].IsComplete = UserData.collection.hero.isComplete[0, i];
            forestHero[i].IsComplete = UserData.collection.hero.isComplete[1, i];
            lightHero[i].IsComplete = UserData.collection.hero.isComplete[2, i];
            waterHero[i].IsComplete = UserData.collection.hero.isComplete[3, i];
        }


    }

    void OnEnable() {
        if (isInitalized) {
            Refresh();
        } else {
            Init();
        }
    }
}
