/*
 * Fills a pool with the Coin components found among this object's children and spawns coins from
 * it. Init must run before Spwan. Each coin spawned is tracked in activeList until it finishes its
 * flight and calls Disapear, which returns it to the pool.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CoinMgr : Manager<CoinMgr> {
    public Vector3 destination = new Vector3(-272, 143, 0);
    private ObjectPool<Coin> objectPool;
    private List<Coin> activeList;

    public void Init(Action<LargeFloat> getCoin) {
        objectPool = new ObjectPool<Coin>(transform.childCount);
        activeList = new List<Coin>();
        for (int i = 0; i < transform.childCount; i++) {
            Coin script = transform.GetChild(i).GetComponent<Coin>();
            if (script == null)
                continue;
            script.Init(destination, getCoin);
            objectPool.Push(script);
        }
    }

    public void Spwan(Vector3 localPosition, LargeFloat amount) {
        int dropCnt = 3;
        // The amount is scaled by the relic gold multiplier and split evenly over three coins. For
        // example, 90 with a multiplier of 2 becomes 60 per coin.
        amount *= UserData.relic.dropGold;
        amount /= dropCnt;
        for (int i = 0; i < dropCnt; i++) {
            Coin coin = objectPool.Pop();
            // With the pool empty, the shares of the coins not spawned are credited directly and
            // spawning stops.
            if (coin == null) {
                UnityEngine.Debug.Log("동전 " + activeList.Count + "개 사용중.");
                UnityEngine.Debug.LogError("동전이 모잘라~!");
                // Continuing that example, running out at the second coin credits 60 times 2, that
                // is 120.
                Manager<GameMgr>.Instance.GetCoin(amount * (dropCnt - i));
                return;
            }

            coin.Spwan(localPosition, amount);
            activeList.Add(coin);
        }
    }

    public void Disapear(Coin coin) {
        activeList.Remove(coin);
        objectPool.Push(coin);
    }
}
