/*
 * Redeems a typed coupon code. The input is normalized and passed to the coupon manager, and the
 * reward type it returns decides the outcome: an error message, or credited cash followed by a
 * save, the treasure popup and a display refresh. Every path closes the menu popup and then this
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CouponPop : PopupWindow
{
	/// <summary> 입력필드 </summary>
	public InputField inputField;
	/// <summary> 쿠폰 버튼 눌렀을 때 보상을 보여줄 팝업 창 </summary>
	private TreasurePop treasurePop;

	public override void Init()
	{
		base.Init();
		// Fetched once here so that OnClickConfirm can set its Cash and pop it, which means Init
		// must run before any confirm click.
		treasurePop = Manager<PopupMgr>.Instance.GetPopupWIndow(PopupType.Treasure) as TreasurePop;
	}

	public void OnClickConfirm()
	{
		// Trims the text, strips dashes and upper-cases it, so " ab-12-cd " becomes "AB12CD".
		string code = inputField.text.Trim().Replace("-", string.Empty).ToUpper();
		CouponMgr.RewardType type = Manager<CouponMgr>.Instance.UseCouoon(code);

		// A reward type that matches no case still runs the save and popup steps below, with
		// treasurePop.Cash left unchanged.
		switch (type)
		{
		case CouponMgr.RewardType.Used:
			Manager<SystemMsgMgr>.Instance.Print("ERROR CODE : USED");
			Manager<PopupMgr>.Instance.Close(PopupType.Menu);
			Close();
			return;
		case CouponMgr.RewardType.Wrong:
			Manager<SystemMsgMgr>.Instance.Print("ERROR CODE : WORONG ID");
			Manager<PopupMgr>.Instance.Close(PopupType.Menu);
			Close();
			return;
		case CouponMgr.RewardType.Cash_100:
			UserData.money.AddCash(100);
			treasurePop.Cash = 100;
			break;
		case CouponMgr.RewardType.Cash_300:
			UserData.money.AddCash(300);
			treasurePop.Cash = 300;
			break;
		case CouponMgr.RewardType.Cash_500:
			UserData.money.AddCash(500);
			treasurePop.Cash = 500;
			break;
		case CouponMgr.RewardType.Cash_1000:
			UserData.money.AddCash(1000);
			treasurePop.Cash = 1000;
			break;
		}

		inputField.text = string.Empty;
		// Saving comes after AddCash, so the stored data already holds the credited cash.
		Manager<SaveNLoader>.Instance.SaveToLocalDrive();
		treasurePop.Pop();
		Manager<GameMgr>.Instance.display.UpdateAll();
		Manager<PopupMgr>.Instance.Close(PopupType.Menu);
		Close();
	}
}
