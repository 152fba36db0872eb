/*
 * Types out each line of Msg letter by letter, one line after another, and repeats the whole
 * message while the bubble is active. Play runs on enable, and only after Awake has cached the
 * object and a message has been set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIAutoSpeechBubble : MonoBehaviour {
    public Text txt;
    private string msg = null;
    private string[] msgList = null;

    public string Msg { get { return msg; } set { msg = value; msgList = msg.Split('\n'); } }

    private int myID = 0;
    private GameObject myObj = null;

    private float cycleSec = 2;
    private float nextTermDelay = 1;
    private float finishDelay = 3;

    void Awake() {
        myObj = gameObject;
    }

    public void Play() {
        if (myObj != null && msgList != null && msgList.Length > 0) {
            StartCoroutine(SpeechAction());
        }
    }

    void OnEnable() {
        Play();
    }

    private IEnumerator SpeechAction() {
        // Each start takes a new id. An older loop stops at its next check, so only the latest
        // Play keeps typing.
        int curID = ++myID;
        while (curID == myID && myObj.activeSelf) {
            for (int i = 0; i < msgList.Length && curID == myID; i++) {
                string curMsg = msgList[i];
                int strLength = 0;
                float time = 0;
                float multiplier = 1 / cycleSec;
                while (time < cycleSec) {
                    // Characters are revealed in proportion to elapsed time over cycleSec. A
                    // 10-character line at 0.5 s shows ceil(2.5), that is 3 characters.
                    strLength = Mathf.CeilToInt(curMsg.Length * multiplier * time);
                    txt.text = curMsg.Substring(0, strLength);
                    yield return new WaitForEndOfFrame();
                    time += Time.deltaTime;
                }
                if (curID == myID) {
                    txt.text = curMsg;
                    yield return new WaitForSeconds(nextTermDelay);
                }
            }
            if (curID == myID) {
                // After the last line's 1 s pause, this waits 2 s more, so the finished line stays
                // 3 s before the message starts over.
                yield return new WaitForSeconds(finishDelay - nextTermDelay);
            }
        }
    }
}
