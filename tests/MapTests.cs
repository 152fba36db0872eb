using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The dungeon map that the next room is chosen on: a step opens the room and is drawn, the route
/// keeps 20 steps, a warp gate jumps, a treasure box pays once, a mimic drops an item.
/// </summary>
public class MapTests
{
	MapMgr map;
	TreasurePop treasurePop;

	public MapTests()
	{
		Play.NewGame();
		map = MapMgr.Instance;
		treasurePop = (TreasurePop)PopupMgr.Instance.GetPopupWIndow(PopupType.Treasure);
		map.Refresh();
	}

	/// <summary> Route marks are the shown copies of the map's sample route mark. </summary>
	int ShownRoutes()
	{
		int cnt = 0;
		foreach (Transform t in map.sampleRoute.transform.parent)
			if (t.gameObject.activeSelf && t.name.StartsWith(map.sampleRoute.name))
				cnt++;
		return cnt;
	}

	Sprite TileAt(int x, int y)
	{
		Vector3 pos = new Vector3(map.tileSize.x * x, map.tileSize.y * y, 0);
		foreach (Image img in map.GetComponentsInChildren<Image>(true))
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
