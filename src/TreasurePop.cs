using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward window for a treasure box, a mimic or a coupon: set Cash, Gold or EtcItem, then pop it.
/// </summary>
public class TreasurePop : PopupWindow
{
	public Text txtTitle;
	public Text txtValue;
	public Image imgIcon;
	public Sprite sprCash;
	public Sprite sprGold;

	public LargeFloat Cash
	{
		set { SetData(StrMgr.Instance.GetStr(StrKey.GUI_CASH_TREASURE_POP), sprCash, value.ToIntString()); }
	}

	public LargeFloat Gold
	{
		set { SetData(StrMgr.Instance.GetStr(StrKey.GUI_GOLD_TRAASURE_POP), sprGold, value.ToIntString()); }
	}

	/// <summary> 도감 아이템 id (1..50) </summary>
	public int EtcItem
	{
		set
		{
			SetData(StrMgr.Instance.GetStr(StrKey.GUI_TREASURE_TITLE_ETC),
				Manager<SpriteMgr>.Instance.GetEtcIcon(EtcInfo.GetIconName(value)), StrMgr.Instance.GetCollectionName(value));
		}
	}

	void SetData(string title, Sprite icon, string value)
	{
		txtTitle.text = title;
		imgIcon.overrideSprite = icon;
		txtValue.text = value;
	}
}
