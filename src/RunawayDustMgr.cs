/*
 * Shows one dust animation per child of dustSet, chosen by index. Play positions, shows and plays
 * it with a sound, and each play bumps a per-index counter. If index 2 plays twice 0.5 s apart,
 * the first coroutine sees 2, not 1, and leaves the dust visible for the second play.
 */
using UnityEngine;
using System.Collections;

public class RunawayDustMgr : MonoBehaviour
{
        
    public Transform dustSet;

    private tk2dSpriteAnimator[] dustAni;
    private int[] plays;
    // Use this for initialization
    private void Start()
    {
        dustAni = new tk2dSpriteAnimator[dustSet.childCount];
        plays = new int[dustSet.childCount];
        for (int i = 0; i < dustSet.childCount; i++)
        {
            dustAni[i] = dustSet.GetChild(i).GetComponent<tk2dSpriteAnimator>();
            dustAni[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The index must be below dustSet's child count.
    /// </summary>
    public void Play(int index, Vector3 position)
    {
        dustAni[index].transform.localPosition = position;
        dustAni[index].gameObject.SetActive(true);
        dustAni[index].Play();
        Manager<AudioManager>.Instance.Play("Skitter");
        // Hidden after a fixed 1.2 s, by the latest play of that index only.
        StartCoroutine(AniEnd(1.2f, dustAni[index].gameObject, index, ++plays[index]));
    }

    IEnumerator AniEnd(float playTime, GameObject aniObj, int index, int play)
    {
        yield return new WaitForSeconds(playTime);
        if (plays[index] == play)
            aniObj.SetActive(false);
    }
}
