using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The dungeon map that the next room is chosen on: a step opens the room and is drawn, the route
/// keeps 20 steps, a warp gate jumps, a treasure box pays once, a mimic drops an item.
/// </summary>
public class MapTests
{
	static MapMgr map;
	static TreasurePop treasurePop;

	static T Add<T>(Transform parent) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	static Sprite NewSprite()
	{
		return Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
	}

	public MapTests()
	{
		if (map == null)
			Build();
		UserData.SetDefault();
		map.Refresh();
	}

	/// <summary>
	/// What the reward path needs of the Main scene: sound, popups with the treasure window, the
	/// money display and the sprites.
	/// </summary>
	static void Build()
	{
		Transform root = new GameObject("Main").transform;
		Add<AudioManager>(root).Init();
		Add<SpriteMgr>(root);

		var gameMgrObj = new GameObject("GameMgr");
		gameMgrObj.SetActive(false);	// no Awake: the title would load
		var display = gameMgrObj.AddComponent<GameMgr>().display = new GameMgr.DisplayText();
		display.goldCounter = Add<UICounter>(root);
		display.goldCounter.txt = Add<Text>(root);
		display.starText = Add<Text>(root);
		display.cashText = Add<Text>(root);

		var popupMgr = Add<PopupMgr>(root);
		popupMgr.backgroundObj = new GameObject("bg");
		popupMgr.objInGameTouchBlinder = new GameObject("blinder");
		popupMgr.popupWindows = new PopupWindow[System.Enum.GetValues(typeof(PopupType)).Length];
		for (int i = 0; i < popupMgr.popupWindows.Length; i++)
		{
			var go = new GameObject(((PopupType)i).ToString(), typeof(RectTransform));
			go.transform.SetParent(root);
			popupMgr.popupWindows[i] = (PopupType)i == PopupType.Treasure ? go.AddComponent<TreasurePop>() : go.AddComponent<PopupWindow>();
			popupMgr.popupWindows[i].myType = (PopupType)i;
		}
		treasurePop = (TreasurePop)popupMgr.popupWindows[(int)PopupType.Treasure];
		treasurePop.txtTitle = Add<Text>(root);
		treasurePop.txtValue = Add<Text>(root);
		treasurePop.imgIcon = Add<Image>(root);
		popupMgr.Init();

		map = Add<MapMgr>(root);
		map.sampleTile = Add<Image>(map.transform);
		map.sampleRoute = Add<Image>(map.transform).gameObject;
		map.player = new GameObject("player").transform;
		map.txtFloor = Add<Text>(root);
		map.sprClose = NewSprite();
		map.sprOpen = NewSprite();
		map.sprBoss = NewSprite();
		map.sprTreasure = NewSprite();
		map.sprWarpGate = NewSprite();
		UserData.SetDefault();
		map.Init();
	}

	/// <summary> Route marks are the map's images without a sprite of their own. </summary>
	static int ShownRoutes()
	{
		int cnt = 0;
		foreach (Image img in map.GetComponentsInChildren<Image>())
			if (img.overrideSprite == null)
				cnt++;
		return cnt;
	}

	static Sprite TileAt(int x, int y)
	{
		Vector3 pos = new Vector3(map.tileSize.x * x, map.tileSize.y * y, 0);
		foreach (Image img in map.GetComponentsInChildren<Image>())
			if (img.overrideSprite != null && img.transform.localPosition == pos)
				return img.overrideSprite;
		return null;
	}

	[Fact]
	public void StepOpensTheRoomAndMovesTheMarker()
	{
		RecordData record = UserData.record;
		Vector3 start = map.player.localPosition;

		map.MovePlayer(Direction.Right);

		Assert.Equal(new MapPoint(4, 3), record.playerPosition);
		Assert.Equal(MapState.Open, record.map[4, 3].state);
		Assert.Equal(1, (int)record.currentStage);	// the tutorial layout: stage 1, 2, then the boss
		Assert.Equal(start + new Vector3(map.tileSize.x, 0, 0), map.player.localPosition);
		Assert.Equal(map.sprOpen, TileAt(4, 3));
		Assert.Equal(map.sprClose, TileAt(5, 3));
		Assert.Equal(map.sprBoss, TileAt(6, 3));
		Assert.Equal(2, ShownRoutes());
	}

	[Fact]
	public void RouteKeepsTheLastTwentySteps()
	{
		for (int i = 0; i < 25; i++)
			map.MovePlayer(i % 2 == 0 ? Direction.Up : Direction.Down);

		Assert.Equal(20, UserData.record.movingRoute.Count);
		Assert.Equal(20, ShownRoutes());
	}

	[Fact]
	public void WarpGateJumpsToItsExitOnce()
	{
		RecordData record = UserData.record;
		record.warpGates = new WarpGate[] { new WarpGate { enter = new MapPoint(3, 4), exit = new MapPoint(10, 0) } };
		map.Refresh();
		Assert.Equal(map.sprWarpGate, TileAt(3, 4));

		map.MovePlayer(Direction.Up);

		Assert.Equal(new MapPoint(10, 0), record.playerPosition);
		Assert.Equal(MapState.Open, record.map[10, 0].state);
		Assert.Null(record.warpGates[0]);
		Assert.Single(record.movingRoute);
	}

	[Fact]
	public void TreasureBoxPaysOnceAndLeavesTheMap()
	{
		RecordData record = UserData.record;
		var box = new TreasureBox(new MapPoint(2, 3));
		box.type = 3;
		record.treasures[0] = box;
		map.Refresh();
		Assert.Equal(map.sprTreasure, TileAt(2, 3));
		LargeFloat cash = UserData.money.Cash;

		map.MovePlayer(Direction.Left);
		map.MovePlayer(Direction.Right);
		map.MovePlayer(Direction.Left);

		Assert.Equal(cash + 10, UserData.money.Cash);
		Assert.Null(record.treasures[0]);
		Assert.Equal((LargeFloat)1, (LargeFloat)record.cumulativeBoxCnt);
		Assert.Equal(map.sprOpen, TileAt(2, 3));
		Assert.Equal("10", treasurePop.txtValue.text);
		Assert.True(treasurePop.gameObject.activeSelf);
	}

	[Fact]
	public void MimicDropsOneCollectionItem()
	{
		map.GetMimicItem();

		LargeFloat total = 0;
		foreach (LargeFloat c in UserData.collection.etc.count)
			total += c;
		Assert.Equal((LargeFloat)1, total);
	}
}
