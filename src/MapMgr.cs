using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Dungeon map menu: draws UserData.record's 12 x 7 map (rooms, boss, treasure boxes, warp gates,
/// the moving route and the player) and hands out the treasure box and mimic rewards.
/// </summary>
public class MapMgr : Manager<MapMgr>
{
	const int MAP_COL_CNT = 12;
	const int MAP_ROW_CNT = 7;
	/// <summary> 도감의 아이템 최대 보유수 (UICollectionIconFrame "{0}/99") </summary>
	const int ETC_ITEM_MAX = 99;
	const int TREASURE_CASH = 10;

	/// <summary>
	/// Tile of room (0, 0); Init clones it for the other 83 rooms, tileSize apart (up = +y).
	/// </summary>
	public Image sampleTile;
	public Vector2 tileSize = new Vector2(60f, 60f);
	/// <summary> 이동 경로 표시; 경로의 칸마다 복제된다 </summary>
	public GameObject sampleRoute;
	public Transform player;
	public Text txtFloor;

	public Sprite sprClose;
	public Sprite sprOpen;
	public Sprite sprBoss;
	public Sprite sprTreasure;
	public Sprite sprWarpGate;

	Image[,] tiles;
	Vector3 origin;
	/// <summary> Route marks; the first movingRoute.Count of them are shown, oldest first. </summary>
	List<GameObject> routes = new List<GameObject>();

	public void Init()
	{
		Transform parent = sampleTile.transform.parent;
		origin = sampleTile.transform.localPosition;
		tiles = new Image[MAP_COL_CNT, MAP_ROW_CNT];

		for (int x = 0; x < MAP_COL_CNT; x++)
		{
			for (int y = 0; y < MAP_ROW_CNT; y++)
			{
				Image tile = sampleTile;
				if (x != 0 || y != 0)
				{
					tile = ((GameObject)Instantiate(sampleTile.gameObject)).GetComponent<Image>();
					tile.transform.SetParent(parent);
				}
				tile.transform.localPosition = GetPosition(x, y);
				tiles[x, y] = tile;
			}
		}

		routes.Clear();
		routes.Add(sampleRoute);
		Refresh();
	}

	Vector3 GetPosition(int x, int y)
	{
		return origin + new Vector3(tileSize.x * x, tileSize.y * y, 0f);
	}

	public void MovePlayer(Direction dir)
	{
		UserData.record.MovePlayer(dir);
		Refresh();
	}

	/// <summary>
	/// The record has already moved the player (warp gate or warp item) and restarted the route.
	/// </summary>
	public void Warp()
	{
		Refresh();
	}

	public void Refresh()
	{
		RecordData record = UserData.record;

		for (int x = 0; x < MAP_COL_CNT; x++)
		{
			for (int y = 0; y < MAP_ROW_CNT; y++)
			{
				MapState state = record.map[x, y].state;
				tiles[x, y].overrideSprite = state == MapState.Boss ? sprBoss : (state == MapState.Open ? sprOpen : sprClose);
			}
		}

		if (record.treasures != null)
		{
			for (int i = 0; i < record.treasures.Length; i++)
			{
				TreasureBox box = record.treasures[i];
				if (box != null && box.isShow)
				{
					tiles[box.point.x, box.point.y].overrideSprite = sprTreasure;
				}
			}
		}

		if (record.warpGates != null)
		{
			for (int i = 0; i < record.warpGates.Length; i++)
			{
				if (record.warpGates[i] != null)
				{
					tiles[record.warpGates[i].enter.x, record.warpGates[i].enter.y].overrideSprite = sprWarpGate;
				}
			}
		}

		for (int i = 0; i < record.movingRoute.Count; i++)
		{
			if (i == routes.Count)
			{
				GameObject clone = (GameObject)Instantiate(sampleRoute);
				clone.transform.SetParent(sampleRoute.transform.parent);
				routes.Add(clone);
			}
			routes[i].transform.localPosition = GetPosition(record.movingRoute[i].x, record.movingRoute[i].y);
			routes[i].SetActive(true);
		}
		for (int i = record.movingRoute.Count; i < routes.Count; i++)
		{
			routes[i].SetActive(false);
		}

		player.localPosition = GetPosition(record.playerPosition.x, record.playerPosition.y);
		txtFloor.text = string.Format("{0} F", (int)record.currentFloor);
	}

	public void RemoveLastMovingRoute(MapPoint point)
	{
		// Nothing to do: MovePlayer calls Refresh next, which redraws the whole route.
	}

	/// <summary>
	/// The player stepped on box index. Type 1 holds a collection item, 2 gold worth this floor's
	/// boss bonus, 3 cash. The box is taken off the map.
	/// </summary>
	public void GetTreasure(int index)
	{
		TreasureBox box = UserData.record.treasures[index];
		UserData.record.treasures[index] = null;

		TreasurePop pop = (TreasurePop)Manager<PopupMgr>.Instance.GetPopupWIndow(PopupType.Treasure);
		switch (box.type)
		{
			case 1:
				pop.EtcItem = AddRandomEtcItem();
				break;
			case 2:
				LargeFloat gold = MonsterInfo.GetBossGoldBonus((int)UserData.record.currentFloor);
				UserData.money.AddGold(gold);
				pop.Gold = gold;
				break;
			default:
				UserData.money.AddCash(TREASURE_CASH);
				pop.Cash = TREASURE_CASH;
				break;
		}
		ShowReward();
	}

	/// <summary>
	/// A killed mimic drops one collection item.
	/// </summary>
	public void GetMimicItem()
	{
		TreasurePop pop = (TreasurePop)Manager<PopupMgr>.Instance.GetPopupWIndow(PopupType.Treasure);
		pop.EtcItem = AddRandomEtcItem();
		ShowReward();
	}

	int AddRandomEtcItem()
	{
		LargeFloat[] count = UserData.collection.etc.count;
		int id = Random.Range(1, count.Length + 1);
		if (count[id - 1] < ETC_ITEM_MAX)
		{
			count[id - 1] += 1;
		}
		return id;
	}

	void ShowReward()
	{
		Manager<PopupMgr>.Instance.Pop(PopupType.Treasure);
		Manager<GameMgr>.Instance.display.UpdateAll();
	}
}
