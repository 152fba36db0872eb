/*
 * Shows weapons in a grid with one column per hero index (4) and one row per grade. The first
 * enable registers OnClickWeapon as the static listener of every UIWeaponFrame and readies the
 * balloon pool. It then starts a coroutine that uses the sample frame as weapon 1 and clones it
 * for each other slot, one per frame. Later enables only refresh the ratio text and completion
 * looks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WeaponCollection : MonoBehaviour {
    readonly Vector2 termScale = new Vector2(168f, 168f);

    public Text txtRatio;
    public Transform weaponSet;
    public UIWeaponFrame sampleFrame;
    public UIWeaponNameBalloon[] balloons;
    /// <summary>
    /// Indexed [hIndex, wGrade], matching UserData.collection.weapon.isComplete.
    /// </summary>
    UIWeaponFrame[,] weapons;

    bool isInitialized;
    int balloonIndex = 0;

    void OnEnable() {
        if (!isInitialized) {
            Init();
        } else {
            Refresh();
        }
    }

    void Init() {
        UIWeaponFrame.SetOnClickListener(OnClickWeapon);

        for (int i = 0; i < balloons.Length; ++i) {
            balloons[i].Init();
        }

        StartCoroutine(MakeObjAction());
    }

    void Refresh() {
        txtRatio.text = string.Format("{0}/{1}", UserData.collection.weapon.GetCompleteCnt(), WeaponInfo.GRADE_COUNT * 4);

        for (int wGrade = 0; wGrade < WeaponInfo.GRADE_COUNT; ++wGrade) {
            for (int hIndex = 0; hIndex < 4; ++hIndex) {
                weapons[hIndex, wGrade].IsComplete = UserData.collection.weapon.isComplete[hIndex, wGrade];
            }
        }
    }

    IEnumerator MakeObjAction() {
        GameObject prefab = sampleFrame.gameObject;

        if (weapons == null) {
            weapons = new UIWeaponFrame[4, WeaponInfo.GRADE_COUNT];
        }

        // The sample frame always fills [0, 0], and unlike the clones it is not reparented.
        weapons[0, 0] = sampleFrame;

        weapons[0, 0].WeaponID = 1;
        weapons[0, 0].WeaponIcon = Manager<SpriteMgr>.Instance.GetWeaponIcon(WeaponInfo.GetData(1).iconName);
        weapons[0, 0].LocalPosition = GetPosition(0, 0);
        weapons[0, 0].IsComplete = UserData.collection.weapon.isComplete[0, 0];

        yield return new WaitForEndOfFrame();

        for (int i = 1; i < 4; ++i) {
            if (weapons[i, 0] == null) {
                weapons[i, 0] = Instantiate(prefab).GetComponent<UIWeaponFrame>();
            }

            weapons[i, 0].transform.SetParent(weaponSet);
            weapons[i, 0].WeaponID = i + 1;
            weapons[i, 0].WeaponIcon = Manager<SpriteMgr>.Instance.GetWeaponIcon(WeaponInfo.GetData(i + 1).iconName);
            weapons[i, 0].LocalPosition = GetPosition(i, 0);
            weapons[i, 0].IsComplete = UserData.collection.weapon.isComplete[i, 0];

            yield return new WaitForEndOfFrame();
        }

        // Weapon ids run row by row: hIndex 2 at grade 1 gives id 2 + 1 + 4 = 7, placed at (336,
        // -168).
        for (int wGrade = 1; wGrade < WeaponInfo.GRADE_COUNT; ++wGrade) {
            for (int hIndex = 0; hIndex < 4; ++hIndex) {
                if (weapons[hIndex, wGrade] == null) {
                    weapons[hIndex, wGrade] = Instantiate(prefab).GetComponent<UIWeaponFrame>();
                }

                weapons[hIndex, wGrade].transform.SetParent(weaponSet);
                weapons[hIndex, wGrade].WeaponID = hIndex + 1 + wGrade * 4;
                weapons[hIndex, wGrade].WeaponIcon = Manager<SpriteMgr>.Instance.GetWeaponIcon(WeaponInfo.GetData(hIndex + 1 + wGrade * 4).iconName);
                weapons[hIndex, wGrade].LocalPosition = GetPosition(hIndex, wGrade);
                weapons[hIndex, wGrade].IsComplete = UserData.collection.weapon.isComplete[hIndex, wGrade];


                yield return new WaitForEndOfFrame();
            }
        }

        // The ratio text is written only once every frame exists; if the object is deactivated
        // mid-build, isInitialized stays false and the next enable runs Init again, reusing the
        // frames already made.
        txtRatio.text = string.Format("{0}/{1}", UserData.collection.weapon.GetCompleteCnt(), WeaponInfo.GRADE_COUNT * 4);
        isInitialized = true;
    }

    Vector3 GetPosition(int hIndex, int grade){
        return new Vector3(termScale.x * hIndex, -termScale.y * grade);
    }

    public void OnClickWeapon(int weaponID, Vector3 position) {
        // Balloons are used in turn and wrap around; with three balloons the clicks use 0, 1, 2,
        // 0, so a new click does not cut off a label still showing in another balloon.
        balloons[balloonIndex++].Pop(StrMgr.instance.GetWeaponName(weaponID), position);
        balloonIndex %= balloons.Length;
    }



}
