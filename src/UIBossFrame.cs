/*
 * Marks a boss portrait as collected, with the completion marker shown and full color, or
 * uncollected, with the marker hidden and the image greyed.
 */
using UnityEngine;

public class UIBossFrame : MonoBehaviour {

	public GameObject completeObj;
	public UnityEngine.UI.Image imgBoss;

	public bool IsComplete {
		set {
			completeObj.SetActive(value);

            if (value) {
                imgBoss.material = null;
            } else {
                imgBoss.material = Manager<SpriteMgr>.Instance.grayScaleMagerial;
            }
		}
	}
}
