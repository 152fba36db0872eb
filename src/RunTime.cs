/// <summary>
/// 실행 중 기록.
/// </summary>
public class RunTime
{
    /// <summary> 쿠폰 사용 기록 (UserData.coupon), one flag per CouponMgr code index. </summary>
    public class CouponData
    {
        public bool[] isUsed = new bool[20];

        /// <summary> false when the coupon was used already (or the index is unknown) </summary>
        public bool UseCoupon(int index)
        {
            if (index < 0 || index >= isUsed.Length || isUsed[index])
                return false;

            isUsed[index] = true;
            return true;
        }
    }
}
