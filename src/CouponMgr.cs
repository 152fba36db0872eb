/*
 * Redeems coupon codes. UseCouoon finds the code's position in coupons by exact match and reads
 * the reward at the same position in rewards. UserData.coupon.UseCoupon decides whether that index
 * can still be redeemed. Two helper methods build random selections and random strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class CouponMgr : Manager<CouponMgr> {
    public enum RewardType {
        Wrong,
        Used,
        Cash_100,
        Cash_300,
        Cash_500,
        Cash_1000
    }

    const int WRONG_INDEX = -1;

    string stringSample = "ABACEFGHIJKLMNOPQRSTUVWXYZ0123456789";

    readonly string[] coupons = new string[] {
        //100
        "DI30FK39VA8F","ABID371ZJF39","BL93JF08A8FJ", "8FLO19FH38A1", "AVH83HAA9BNP",
        //300
        "V93NF83019FA", "BLKJ617FJ398","I93MNF9ANV83", "Q93HJG93NF98", "Y8BBN2TANZ91",
        //500
        "BMI498AFN10F", "L93JFN91A9BN", "M298FNACHIG4", "CH982INGIA9F", "BNA01HALFGG3",
        //1,000
        "U8GN209SBN8Q", "P09BN39SANBZ", "Z9BNM39ANGJ3", "NC93NGOA9C7B", "H8VBH3YHA9B9"
    };

    /// <summary>
    /// Runs parallel to coupons, five entries per tier; an index found in coupons is used here
    /// directly, so both arrays must keep the same length and order.
    /// </summary>
    readonly RewardType[] rewards = new RewardType[] {
        RewardType.Cash_100,RewardType.Cash_100,RewardType.Cash_100,RewardType.Cash_100,RewardType.Cash_100,
        RewardType.Cash_300,RewardType.Cash_300,RewardType.Cash_300,RewardType.Cash_300,RewardType.Cash_300,
        RewardType.Cash_500,RewardType.Cash_500,RewardType.Cash_500,RewardType.Cash_500,RewardType.Cash_500,
        RewardType.Cash_1000,RewardType.Cash_1000,RewardType.Cash_1000,RewardType.Cash_1000,RewardType.Cash_1000
    };

    public RewardType UseCouoon(string id) {
        int index = GetCouponIndex(id);

        if (index == WRONG_INDEX) {
            return RewardType.Wrong;
        }

        // A false result is reported as Used, not Wrong, because the code itself matched.
        if (UserData.coupon.UseCoupon(index)) {
            return rewards[index];
        }

        return RewardType.Used;
    }

    int GetCouponIndex(string id) {
        for (int i = 0; i < coupons.Length; ++i) {
            // The comparison is exact and case-sensitive, so a lowercase or padded code ends as
            // -1; a null id throws here.
            if (id.Equals(coupons[i])) {
                return i;
            }
        }

        return -1;
    }

    string[] GetRandomGacha(string[] sample, int cnt) {
        string[] strs = new string[cnt];
        List<string> list = new List<string>(sample);

        for (int i = 0; i < strs.Length; ++i) {
            // Picks distinct entries by removing each pick from a working copy; a cnt above
            // sample.Length empties the list and the index read throws.
            int removeIndex = Random.Range(0, list.Count);
            strs[i] = list[removeIndex];
            list.RemoveAt(removeIndex);
        }

        return strs;
    }

    string GetRadomStr(int strLength) {
        System.Text.StringBuilder result = new System.Text.StringBuilder();

        for (int i = 0; i < strLength; ++i) {
            // Each character is drawn uniformly from stringSample, since the upper bound of the
            // int Random.Range is exclusive.
            result.Append(stringSample[Random.Range(0, stringSample.Length)]);
        }

        return result.ToString();
    }

}
