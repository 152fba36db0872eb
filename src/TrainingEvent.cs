/*
 * Plays two training scenes with a hero, a princess and a valet. LevelUp shows the hero attacking
 * and levelling up while the princess cheers. TimeOut shows the valet walking in, the princess
 * leaving with him, and the hero left alone. Both calls initialize on first use, cancel any
 * running scene, reset the actors, fade in and start a timed coroutine that ends by hiding the
 * object and calling EventMgr.PlayEnd. OnClickSkip performs that same ending at once.
 */
using UnityEngine;
using System.Collections;

public class TrainingEvent : EventPopup
{
    public HeroAniCtrl hero;
    public PrincessAniCtrl princess;
    public ValetAniCtrl valet;
    
    /// <summary>
    /// The princess's resting spot is captured once in Init, so each scene can put her back after
    /// TimeOut has walked her off.
    /// </summary>
    Vector3 princessPosition;

    public int SortingOrder
    {
        set
        {
            // All three actors share one sorting order.
            hero.SortingOrder = value;
            princess.SortingOrder = value;
            valet.SortingOrder = value;
        }
    }
   
    protected override void Init()
    {
        valet.Init();
        princessPosition = princess.transform.localPosition;
        base.Init();
    }

    public TrainingEvent LevelUp(HeroData heroData, int princessIndex)
    {
        if (!isInitialzed)
        {
            Init();
        }
        // Stopping coroutines first cancels any scene still running, including its fades, so a new
        // call starts from a clean state.
        StopAllCoroutines();

        hero.Init(heroData);

        princess.transform.localScale = Vector3.one;
        princess.Init(princessIndex);
        princess.gameObject.SetActive(true);
        princess.SetLookDIr(Direction.Left);
        princess.transform.localPosition = princessPosition;
        valet.gameObject.SetActive(false);

        myObj.SetActive(true);

        FadeIn(0.9f);
        // The scene's action starts 0.1 seconds after the 0.9-second fade-in ends.
        StartCoroutine(LevelUpEvent(1f));

        return this;
    }

    IEnumerator LevelUpEvent(float delay)
    {
        yield return new WaitForSeconds(delay);
        hero.Attack();
        yield return new WaitForSeconds(0.75f);
        hero.LevelUp();
        princess.Play(PrincessAniCtrl.State.Wow);
        princess.Heart();
        // This gives 1.75 seconds of reaction, then a 0.5-second fade-out matched by the next
        // wait. The whole scene lasts about four seconds.
        yield return new WaitForSeconds(1.75f);
        FadeOut(0.5f);
        yield return new WaitForSeconds(0.5f);

        myObj.SetActive(false);
		Manager<EventMgr>.Instance.PlayEnd(this);
    }

    public TrainingEvent TimeOut(HeroData heroData, int princessIndex)
    {
        if (!isInitialzed)
        {
            Init();
        }
        StopAllCoroutines();

        princess.gameObject.SetActive(true);

        hero.Init(heroData);
        princess.Init(princessIndex);
        princess.transform.localPosition = princessPosition;
        princess.SetLookDIr(Direction.Left);
        valet.gameObject.SetActive(false);

        myObj.SetActive(true);

        FadeIn(0.9f);
        StartCoroutine(TimeOutEvent(1f));

        return this;
    }

    IEnumerator TimeOutEvent(float delay)
    {
        yield return new WaitForSeconds(delay);
        hero.Attack();
        hero.bubble.showTime = 2.5f;
        hero.bubble.Text = "YAP!";
        hero.bubble.Talk();

        yield return new WaitForSeconds(0.75f);
        princess.Play(PrincessAniCtrl.State.Idle);
        princess.Heart();

        // The valet walks in along y -40, from x 360 to x 86, in one second.
        Vector3 startPosition = new Vector3(360f, -40f, 0f);
        Vector3 endPosition = new Vector3(86f, -40f, 0f);
        valet.transform.localPosition = startPosition;
        valet.SetLookDIr(Direction.Left);
        valet.gameObject.SetActive(true);
        valet.Play("Walk");
        float time = 0f;
        float moveTime = 1f;
        while (time < moveTime)
        {
            valet.transform.localPosition = Vector3.Lerp(startPosition, endPosition, time / moveTime);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            
        }

        valet.transform.localPosition = endPosition;
        valet.Stop();
        valet.bubble.Text = "LADY";
        valet.bubble.Talk();

        yield return new WaitForSeconds(0.5f);

        // The princess looks right toward the valet and back left, says BYE, then turns right to
        // leave.
        princess.SetLookDIr(Direction.Right);

        yield return new WaitForSeconds(1f);

        princess.SetLookDIr(Direction.Left);

        yield return new WaitForSeconds(0.5f);

        princess.bubble.Init(UISpeechBubble.Mode.Txt);
        princess.bubble.Text = "BYE";
        princess.bubble.Talk();

        yield return new WaitForSeconds(1f);

        princess.SetLookDIr(Direction.Right);

        yield return new WaitForSeconds(0.25f);

        valet.SetLookDIr(Direction.Right);

        // The princess now walks to the valet's entry point at x 360, while the valet walks to x
        // 460, one hundred beyond it, so he stays ahead of her.
        endPosition = startPosition;
        Vector3 pStartPosition = princess.transform.localPosition;
        Vector3 vStartPosition = valet.transform.localPosition;
        Vector3 vEndPosition = endPosition + Vector3.right * 100f;

        time = 0f;
        valet.Play("Walk");
        while (time < moveTime)
        {
            float ratio = time / moveTime;
            valet.transform.localPosition = Vector3.Lerp(vStartPosition, vEndPosition, ratio);
            princess.transform.localPosition = Vector3.Lerp(pStartPosition, endPosition, ratio);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

        }
        
        // Both leave the scene, and the hero is left with a three-second "..." bubble.
        valet.gameObject.SetActive(false);
        princess.gameObject.SetActive(false);
        hero.bubble.showTime = 3f;
        hero.Talk("...");

        // One more second passes, then a 0.5-second fade-out.
        yield return new WaitForSeconds(1f);
        FadeOut(0.5f);
        yield return new WaitForSeconds(0.5f);

        myObj.SetActive(false);
		Manager<EventMgr>.Instance.PlayEnd(this);
    }
	
	public void OnClickSkip()
	{
		// Hiding the object stops the scene coroutines before EventMgr is told the scene ended.
		myObj.SetActive(false);
		Manager<EventMgr>.Instance.PlayEnd(this);		
	}

    public override void ChangeLayer(Transform layer, bool isMoveAction = true)
    {
        base.ChangeLayer(layer, isMoveAction);
        if (isMoveAction)
        {
            // One above the target canvas, so all actors draw over it.
            SortingOrder = layer.GetComponent<Canvas>().sortingOrder + 1;
        }
    }
}
