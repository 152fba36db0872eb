using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 리본하고 나오는 결과창
/// </summary>
public class RebornResultPop : PopupWindow
{
	/// <summary>
	/// 획득한 별 텍스트
	/// </summary>
	public Text txtPoint;

	public static RebornResultPop instance;

	/// <summary>
	/// Write-only; it only updates the earned-star text.
	/// </summary>
	public LargeFloat Star
	{
		set
		{
			txtPoint.text = value.ToIntString();
		}
	}

	public override void Init()
	{
		base.Init();
		// The static instance is set in Init, so it stays null until Init runs.
		instance = this;
	}

	public override void Pop()
	{
		base.Pop();
	}
}
