using UnityEngine;

/// <summary>
/// 게이지바
/// </summary>
public class ProgressBar : MonoBehaviour
{
	/// <summary>
	/// 채워질 이미지
	/// </summary>
	public tk2dClippedSprite fgSprite;

	/// <summary>
	/// 현재 값
	/// </summary>
	private float val;

	public float Val
	{
		get { return val; }
		set
		{
			val = value;
			// Val is a 0..1 fill fraction that sets the clip width.
			fgSprite.ClipRect = new Rect(0, 0, value, 1);
		}
	}
}
