/*
 * Shows a hero portrait in the collection. SetHero builds the on and off sprite names from hero
 * type and grade. IsComplete shows the on sprite in white or the off sprite tinted black, then
 * resizes the image to that sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroFrame : MonoBehaviour {
    static ResourceLibrary<Sprite> spriteLibrary = new ResourceLibrary<Sprite>(16, "Img/HeroCollection");

    const string ON_SPRITE_FORMAT = "{0}{1}On";
    const string OFF_SPRITE_FORMAT = "{0}{1}Off";

    public GameObject completeIcon;
    public Image heroImg;

    string heroShowName;
    string heroHideName;

    public bool IsComplete {
        set {
            completeIcon.SetActive(value);

            if (value) {
                heroImg.overrideSprite = spriteLibrary.GetItem(heroShowName);
                heroImg.color = Color.white;
            } else {
                heroImg.overrideSprite = spriteLibrary.GetItem(heroHideName);
                heroImg.color = Color.black;
            }

            heroImg.SetNativeSize();
        }
    }

    public void SetHero(HeroType type, HeroGrade grade, bool isComplete) {
        // HeroType.Flame with a grade named G gives FlameGOn and FlameGOff, looked up in the
        // shared static library.
        heroShowName = string.Format(ON_SPRITE_FORMAT, type.ToString(), grade.ToString());
        heroHideName = string.Format(OFF_SPRITE_FORMAT, type.ToString(), grade.ToString());

        IsComplete = isComplete;
    }
}
