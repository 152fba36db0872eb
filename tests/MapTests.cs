using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The dungeon map that the next room is chosen on: it shows the floor, where the player is, the
/// opened rooms and a box; a step opens the room and is drawn, the route keeps 20 steps, a mimic
/// drops an item.
/// </summary>
public class MapTests
{
	MapMgr map;

	public MapTests()
	{
		Play.NewGame();
		map = MapMgr.Instance;
	}

	/// <summary> Route marks are the shown copies of the map's sample route mark. </summary>
	int ShownRoutes()
	{
		Transform marks = map.sampleRoute.transform.parent;
		int cnt = 0;
		for (int i = 0; i < marks.childCount; i++)
			if (marks.GetChild(i).gameObject.activeSelf && marks.GetChild(i).name.StartsWith(map.sampleRoute.name))
				cnt++;
		return cnt;
	}

	int Tiles(Sprite sprite)
	{
		int cnt = 0;
		foreach (Image tile in map.sampleTile.transform.parent.GetComponentsInChildren<Image>())
			if (tile.overrideSprite == sprite)
				cnt++;
		return cnt;
	}

	[Fact]
	public void TheMapShowsTheFloorThePlayerTheOpenedRoomsAndABoxAndAStepIsDrawn()
	{
		UserData.record.treasures[0] = new TreasureBox(new MapPoint(2, 3));
		Play.Open(TutorialKey.MapDesc, MenuMgr.MenuType.DungeonMap);
		Assert.True(map.gameObject.activeSelf);
		Assert.Contains("MapMgr/txtFloor: 1 F", Host.Exec("show"));
		Assert.Equal((1, 1, 1), (Tiles(map.sprTreasure), Tiles(map.sprBoss), Tiles(map.sprOpen)));
		Vector3 at = map.player.localPosition;

		map.MovePlayer(Direction.Right);						// the next room, as a chosen door leads

		Assert.Equal(new MapPoint(4, 3), UserData.record.playerPosition);
		Assert.Equal(1, (int)UserData.record.currentStage);	// the tutorial layout: stage 1, 2, then the boss
		Assert.Equal(at + new Vector3(map.tileSize.x, 0, 0), map.player.localPosition);
		Assert.Equal(2, Tiles(map.sprOpen));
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
	public void MimicDropsOneCollectionItem()
	{
		map.GetMimicItem();

		LargeFloat total = 0;
		foreach (LargeFloat c in UserData.collection.etc.count)
			total += c;
		Assert.Equal((LargeFloat)1, total);
	}
}
