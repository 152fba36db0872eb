/*
 * Positions a tutorial highlight frame over a numbered UI spot. Each step index picks a size from
 * sizeList and a position from positionList, so both tables share index order. For steps 4, 12, 22
 * and 25, GetPosition shifts y by the tutorial manager's ad height. Init must run before other
 * calls because it caches the object and the RectTransform. The touch and pointing helpers derive
 * points from the same tables and default to the last step set.
 */
using UnityEngine;

public class UISelect : MonoBehaviour
{
	
	RectTransform rectTrans;
	GameObject myObj;
	int curIndex;

	/// <summary>
	/// Width and height for each step index; some steps have zero size.
	/// </summary>
	readonly Vector2[] sizeList = new Vector2[] {
		new Vector2(120f,120f),//0
		new Vector2(0f,0f),//1
		new Vector2(140f,140f),
		new Vector2(320f,320f),
		new Vector2(130f,140f),
		new Vector2(100f,100f),//5
		new Vector2(100f,100f),
		new Vector2(320f,320f),
		new Vector2(720f,218f),
		new Vector2(240f,218f),
		new Vector2(220f,128f),//10
		new Vector2(370f,140f),
		new Vector2(130f,140f),
		new Vector2(248f,140f),
		new Vector2(720f,30f),
		new Vector2(364f,74f),//15
		new Vector2(720f,278f),
		new Vector2(274f,150f),
		new Vector2(374f,148f),
		new Vector2(720f,256f),
		new Vector2(720f,620f),//20
		new Vector2(0f,0f),
		new Vector2(130f,140f),
		new Vector2(220f,136f),
		new Vector2(230f,101f),
		new Vector2(130f,140f),//25
		new Vector2(150f,150f),
		new Vector2(150f,150f),
		new Vector2(150f,150f),
		new Vector2(150f,150f),
		new Vector2(150f,150f),//30
		new Vector2(150f,150f),
	};
	readonly Vector3[] positionList = new Vector3[] {
		new Vector3(-350f, -240f, 0f),//0
		new Vector3(-290f, -710f, 0f),
		new Vector3(100f,-360f, 0f),
		new Vector3(-160f,-100f, 0f),
		new Vector3(-270f,-1042f, 0f),
		new Vector3(-82f,-750f, 0f),//5
		new Vector3(-22f, -750f, 0f),
		new Vector3(-170f, -446f, 0f),
		new Vector3(-360f, -804f, 0f),
		new Vector3(-200f, -804f, 0f),
		new Vector3(110f, -836f, 0f),//10
		new Vector3(-70f, -654f, 0f),
		new Vector3(-170f, -1042f, 0f),
		new Vector3(-326f, -638f, 0f),
		new Vector3(-360f, -854, 0f),
		new Vector3(-4f, -786f, 0f),//15
		new Vector3(-360f, -604),
		new Vector3(86f, -614),
		new Vector3(-140f, -674, 0f),
		new Vector3(-360f, -800f),
		new Vector3(-360f, -220f),//20
		new Vector3(228f, -910f, 0f),
		new Vector3(-66f, -1042f, 0f),
		new Vector3(108f, -628f, 0f),
		new Vector3(-112f, -694f, 0f),
		new Vector3(140f,-1042f, 0f),
		new Vector3(-360f,-90f),//26
		new Vector3(-246f,-90f),
		new Vector3(-130f,-90f),
		new Vector3(-16f,-90f),
		new Vector3(96f,-90f),//30
		new Vector3(210f,-90f),
	};

	//Tutorial 용 - 페이지 없는 튜토리얼용
	public void Init ()
	{
		myObj = gameObject;
		rectTrans = myObj.GetComponent<RectTransform> ();
	}

	public Vector3 LocalPosition {
		get {
			return rectTrans.localPosition;
		}
		set {
			rectTrans.localPosition = value;
		}
	}

	public Vector2 Size {
		get {
			return rectTrans.sizeDelta;
		}
		set {
			rectTrans.sizeDelta = value;
		}
	}

	//Tutorial 용
	public void SetStep (int stepIndex)
	{
		// Stored so the touch and pointing helpers can default to this step.
		curIndex = stepIndex;
		Size = sizeList [stepIndex];
		LocalPosition = GetPosition (stepIndex);
		myObj.SetActive (true);
	}

	/// <summary>
	/// 해당 칸의 포지션 반환 - 광고에 따른 위치 적용.
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="pIndex">P index.</param>
	Vector3 GetPosition (int pIndex)
	{
		Vector3 retVec = positionList [pIndex];
		switch (pIndex) {//Close 버튼 있는 친구들
		case 22:
		case 25:
		case 4:
		case 12:
			// Example: AdHeight 150 raises y by 40, while AdHeight 110 leaves it unchanged.
			retVec.y += TutorialMgr.Instance.AdHeight - 110;
			break;
		}
		return retVec;
	}

	public Vector3 GetTouchPosition (int index = -1)
	{
		// -1 means the step last passed to SetStep; curIndex is 0 before any call.
		if (index == -1) {
			index = curIndex;
		}

		// Adds half the width and subtracts half the height from the position: for step 0, (60,
		// -60) plus (-350, -240) gives (-290, -300).
		Vector3 retVec = sizeList [index] * 0.5f;
		retVec.y *= -1f;
		retVec += GetPosition (index);
		return retVec;
	}

	public Vector3 GetPointingPosition (int index = -1)
	{
		if (index == -1) {
			index = curIndex;
		}

		Vector3 retVec = GetPosition (index);
		// The horizontal middle of the frame, 16 units above its position; step 0 gives (-290,
		// -224).
		retVec.x += 0.5f * sizeList [index].x;
		retVec.y += 16f;
		return retVec;
	}
	//Tutorial 용 끝
	
	public void SetActive(bool isActive){
		myObj.SetActive (isActive);
	}
}
