/*
 * Refreshes the boss collection screen on each enable: the cleared count over
 * RecordData.MAX_FLOOR, and each frame's cleared state matched by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossCollection : MonoBehaviour
{
    public Text txtRatio;
    public UIBossFrame[] frames;

    void OnEnable()
    {
        txtRatio.text = string.Format("{0}/{1}", UserData.collection.boss.GetCompleteCnt(), RecordData.MAX_FLOOR);
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i].IsComplete = UserData.collection.boss.isComplete[i];
        }
    }
}
