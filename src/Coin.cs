/*
 * A pooled coin that pops up near a point, bounces down onto it, and is then pulled toward a fixed
 * destination. There it reports its amount and returns itself to CoinMgr's pool. Init must run
 * first: it caches the transform and object, hides the coin, and stores the destination and the
 * callback that receives the amount. Spwan starts Drop, which hands over to FlyAni through Fly.
 * The speedVec field carries the velocity left over from the bounce into the flight.
 */
using UnityEngine;
using System;
using System.Collections;

public class Coin : MonoBehaviour {
    public tk2dSprite sprite;

    private Transform myTrans;
    private GameObject myObj;

    public int SortingOrder {
        get { return sprite.SortingOrder; }
        set { sprite.SortingOrder = value; }
    }

    private LargeFloat amount = 0;
    public LargeFloat Amount {
        get { return amount; }
    }
    private Vector3 destination;
    private Action<LargeFloat> getCoin;

    public void Init(Vector3 destination, Action<LargeFloat> getCoin) {
        myTrans = transform;
        myObj = gameObject;
        myObj.SetActive(false);
        this.getCoin = getCoin;
        this.destination = destination;
    }

    public void Spwan(Vector3 localPosition, LargeFloat amount) {
        myObj.SetActive(true);
        // The coin starts 100 units above the given point, plus a random offset within a circle of
        // radius 70. The landing point keeps that x but takes the given point's y.
        Vector3 randomVec = UnityEngine.Random.insideUnitCircle * 70;
        myTrans.localPosition = localPosition + Vector3.up * 100 + randomVec;
        this.amount = amount;

        Vector3 dropPosition = myTrans.localPosition;
        dropPosition.y = localPosition.y;
        StartCoroutine(Drop(dropPosition));
    }

    private Vector3 gravityVec = Vector3.down * 900;

    private Vector3 speedVec;
    private IEnumerator Drop(Vector3 dropPosition) {
        speedVec = gravityVec;
        int reverseCnt = 0;
        float dropTime = 0;

        // Bouncing ends after three landings, after three seconds, or once vertical speed is 1 or
        // less. Each landing snaps the coin to the landing point and reverses and halves its
        // speed, so 900 down becomes 450 up.
        while (reverseCnt < 3 && dropTime < 3 && Mathf.Abs(speedVec.y) > 1) {
            yield return new WaitForEndOfFrame();
            dropTime += Time.deltaTime;
            if (dropTime > 3)
                break;

            myTrans.localPosition += speedVec * Time.deltaTime;
            if (speedVec.y < 0) {
                if (myTrans.localPosition.y <= dropPosition.y) {
                    myTrans.localPosition = dropPosition;
                    speedVec *= -.5f;
                    reverseCnt++;
                    continue;
                }
            }
            speedVec += gravityVec * Time.deltaTime;
        }

        myTrans.localPosition = dropPosition;
        Fly();
    }

    private void Fly() {
        StartCoroutine(FlyAni());
    }

    private IEnumerator FlyAni() {
        float flyTime = 0;
        do {
            yield return new WaitForEndOfFrame();
            flyTime += Time.deltaTime;

            // Once the destination lies to the right, leftover horizontal speed is dropped so the
            // pull alone steers the coin.
            if (destination.x > myTrans.localPosition.x) {
                speedVec.x = 0;
            }

            float distance = Vector3.Distance(destination, myTrans.localPosition);
            // The pull grows as the coin nears: 2000 at 400 units or farther, 2500 at 200, and
            // 3000 at the destination.
            float pullPower = Mathf.Lerp(2000, 3000, 1 - Mathf.Clamp(distance, 0, 400) / 400);
            Vector3 pullVec = (destination - myTrans.localPosition).normalized * pullPower * Time.deltaTime;
            speedVec += pullVec;

            Vector3 realMoveVec = speedVec * Time.deltaTime;
            myTrans.localPosition += realMoveVec;
        } while (myTrans.localPosition.y > destination.y && flyTime < 2);

        // The flight ends when the coin is at or below the destination's height, or after 2
        // seconds. Either way it is snapped onto the destination before the amount is paid out.
        myTrans.localPosition = destination;
        getCoin(Amount);

        yield return new WaitForSeconds(0.1f);
        myObj.SetActive(false);
        Manager<CoinMgr>.Instance.Disapear(this);
    }

    private float GetPullPower() {
        float maxPower = 1000f;
        float minPower = 100f;
        float maxDistance = 400f;
        float distance = Mathf.Clamp(Vector3.Distance(destination, myTrans.localPosition), 0, maxDistance);

        return Mathf.Lerp(minPower, maxPower, 1 - distance / maxDistance);
    }
}
