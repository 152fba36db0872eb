/*
 * Keeps one run's map and play records: a 12-by-7 grid of MapData tiles; the player, boss,
 * treasure and warp-gate positions; the recent moving route; floor and stage numbers; kill counts;
 * buffs; and shop purchase counts. The constructor builds the grid, lays out floor 1 through Reset
 * and GetMapData, then overwrites some tiles with a fixed tutorial layout. MovePlayer and
 * WarpPlayer change the position, then check treasures and gates, open closed tiles and update
 * currentStage. ClearStage on the boss tile advances the floor and rebuilds the map through
 * GetMapData, and RestMapData rebuilds it around a random player tile. GetAutoDirection picks
 * automatic moves, mostly toward the boss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using System;

[System.Serializable]
public class TreasureBox
{
    public MapPoint point;
    public bool isShow;
    public int type = 1;

    public TreasureBox(MapPoint point)
    {
        this.point = point;
        isShow = true;
        // Random.Range with int arguments excludes the upper bound, so type is 1, 2 or 3.
        type = UnityEngine.Random.Range(1, 4);
    }

    /// <summary>
    /// Manhattan distance in tiles. Example: a box at (5,2) with the player at (3,3) gives 2 + 1 =
    /// 3.
    /// </summary>
    public int GetDistance(MapPoint playerPoint)
    {
        var dist = point - playerPoint;
        return Mathf.Abs(dist.x) + Mathf.Abs(dist.y);
    }
}

/// <summary>
/// One-way gate: stepping on enter moves the player to exit, and CheckWarpGate then removes the
/// gate, so each gate fires once.
/// </summary>
[System.Serializable]
public class WarpGate
{
    public MapPoint enter;
    public MapPoint exit;
}

public class RecordData
{
    /// <summary>
    /// movingRoute keeps at most this many points; older points are dropped from the front.
    /// </summary>
    const int MOVING_ROUTE_MAX_CNT = 20;
    public const int MAX_FLOOR = 35;
    const int WARP_START_FLOOR = 10;
    /// <summary>
    /// The map is indexed [x, y]: x runs 0 to 11 across MAP_COL_CNT, and y runs 0 to 6 across
    /// MAP_ROW_CNT.
    /// </summary>
    const int MAP_ROW_CNT = 7;
    const int MAP_COL_CNT = 12;
    const int TREASURE_MAX_CNT = 3;
    const int TREASURE_MIN_CNT = 2;
    const int BOSS_DISTANCE = 8;
    /// <summary>
    /// GetAutoDirection returns this many moves toward the boss before it may return one that moves
    /// away.
    /// </summary>
    const int RIGHT_ANSWER_COUNT = 3;
    const int WRONG_ANSWER_COUNT = 1;

    public ObscuredInt currentFloor;
    public ObscuredInt currentStage;
    public ObscuredLargeFloat monsterKillCount;
    public TimeSpan bossTime;
    /// <summary>
    /// Init creates every tile once; later layouts change only each tile's state and stageNumber,
    /// never the tile objects.
    /// </summary>
    public MapData[,] map;
    public MapPoint playerPosition;
    public MapPoint lastPlayerPosition;
    public MapPoint bossPosition;
    public TreasureBox[] treasures;
    public WarpGate[] warpGates;
    /// <summary>
    /// Positions the player has stepped on, oldest first, capped at MOVING_ROUTE_MAX_CNT; a warp or
    /// a new layout restarts it with only the current tile.
    /// </summary>
    public List<MapPoint> movingRoute;
    
    public bool isEventOn = true;
    public bool isAutoRoute;

    public ObscuredLargeFloat cumulativeBoxCnt;
    public ObscuredInt rebornCount = 0;

    public ObscuredLargeFloat totalMonsterKillCount;
    public ObscuredLargeFloat maximumMonsterKillCount;
    public ObscuredLargeFloat totalBossKillCount;

    public ObscuredInt maximumFloor = 0;

    public MonsterData[] monData;
    /// <summary>
    /// KillMonsterRecord trims this to the three most recent monster names, oldest first.
    /// </summary>
    public Queue<string> lastKillMonster = new Queue<string>();

    public DateTime startTime;
    public DateTime lastUpdatePlayTime;
    public TimeSpan playTime;

    readonly MapPoint playerStartPosition = new MapPoint(3, 3);
    public bool[] tutorialCondition;

    //보스60초광고
    public long adCountBoss;
    //배속광고
    public long adCountSpeed;
    //오토광고
    public long adCountAutoSkill;

    public AchievementData achieveData;

    /// <summary>
    /// Counters for the GetAutoDirection cycle; Init zeroes them, and one wrong move resets both.
    /// </summary>
    int rightAnswerCnt;
    int wrongAnswerCnt;

    public BuffItem buffDoubleSpeed = new BuffItem(BuffItem.Type.DoubleSpeed);
    public BuffItem buffAutoSkill = new BuffItem(BuffItem.Type.AutoSkill);
    public BuffItem buffSmartPath = new BuffItem(BuffItem.Type.SmartPath);

    public AnalyticsEventData eventData = AnalyticsEventData.Create();

    public ObscuredInt secomCount = 0;
    /// <summary>
    /// Shop item id to purchase count; ids never added read as 0 through GetShopItemCount.
    /// </summary>
    private Dictionary<ObscuredInt, ObscuredInt> shopItemCount = new Dictionary<ObscuredInt, ObscuredInt>();

    public RecordData()
    {
        // Init must run before Reset, because Reset's GetMapData writes into the grid that Init
        // creates.
        Init();
        Reset();
        totalMonsterKillCount = 0;
        totalBossKillCount = 0;
        cumulativeBoxCnt = 0;
        startTime = DateTime.Now;
        playTime = TimeSpan.Zero;
        lastUpdatePlayTime = startTime;
        // Replacing the array after Reset loses nothing on floor 1, where GetMapData places no
        // treasures.
        treasures = new TreasureBox[TREASURE_MAX_CNT];

        tutorialCondition = TutorialMgr.default_condition;

        achieveData = new AchievementData();

        SetTutorialData();
    }

    public bool IsBossStage
    {
        // Compares coordinates only; tile state is not consulted.
        get { return bossPosition.x == playerPosition.x && bossPosition.y == playerPosition.y; }
    }

    private void Init()
    {
        movingRoute = new List<MapPoint>();
        playerPosition = playerStartPosition;
        map = new MapData[MAP_COL_CNT, MAP_ROW_CNT];

        rightAnswerCnt = 0;
        wrongAnswerCnt = 0;

        for (int i = 0; i < MAP_COL_CNT; ++i)
        {
            for (int j = 0; j < MAP_ROW_CNT; ++j)
            {
                // Each tile stores its own point, so a MapData taken from a list still knows its
                // (x, y).
                map[i, j] = new MapData(new MapPoint(i, j));
            }
        }
    }

    private void Reset()
    {
        // Restarts at floor 1, stage 1 and lays out a new map around the current playerPosition,
        // which Reset does not move.
        currentFloor = 1;
        currentStage = 1;
        monsterKillCount = 0;
        monData = null;
        lastKillMonster.Clear();
        lastPlayerPosition = playerStartPosition;
        
        GetMapData();
    }

    public void Reborn()
    {
        rebornCount++;
        Reset();
    }

    public void SetTutorialData()
    {
        // The previous boss tile first becomes a closed stage-7 room. The boss then goes 3 tiles
        // right of the player, with stages 1 and 2 between them. Example: a player at (3,3) gives
        // stage 1 at (4,3), stage 2 at (5,3) and the boss at (6,3). The player's x must be 8 or
        // less for this to stay inside the grid.
        map[bossPosition.x, bossPosition.y].stageNumber = 7;
        map[bossPosition.x, bossPosition.y].state = MapState.Close;
        
        bossPosition = playerPosition;
        bossPosition.x += 3;
        map[bossPosition.x, bossPosition.y].stageNumber = MonsterInfo.BOSS_STAGE;
        map[bossPosition.x, bossPosition.y].state = MapState.Boss;

        map[playerPosition.x + 1, playerPosition.y].stageNumber = 1;
        map[playerPosition.x + 1, playerPosition.y].state = MapState.Close;

        map[playerPosition.x + 2, playerPosition.y].stageNumber = 2;
        map[playerPosition.x + 2, playerPosition.y].state = MapState.Close;

    }

    /// <summary>
    /// 보물상자 획득 체크
    /// </summary>
    private void CheckTreasureBox()
    {
        if (treasures == null) { return; }
        for (int i = 0; i < treasures.Length; ++i)
        {
            if (treasures[i] == null) { continue; }
            // Every box on the player's tile is reported to MapMgr by index and counted; this
            // method does not null the entry itself.
            if (treasures[i].point == playerPosition)
            {
                Manager<MapMgr>.Instance.GetTreasure(i);
                cumulativeBoxCnt++;
            }
        }
    }

    /// <summary>
    /// 워프게이트 체크
    /// </summary>
    private void CheckWarpGate()
    {
        if (warpGates != null)
        {
            for (int i = 0; i < warpGates.Length; ++i)
            {
                // Only the first matching gate fires. It is nulled so it works once, and the route
                // is cleared because the player jumps rather than walks.
                if (warpGates[i] != null && warpGates[i].enter == playerPosition)
                {
                    playerPosition = warpGates[i].exit;
                    movingRoute.Clear();
                    warpGates[i] = null;
                    Manager<MapMgr>.Instance.Warp();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 플레이어 이동
    /// </summary>
    /// <param name="dir"></param>
    public MapData MovePlayer(Direction dir)
    {
        // No bounds check is made here; dir must come from GetMoveableDir, or the map lookup below
        // goes out of range.
        lastPlayerPosition = playerPosition;

        switch (dir)
        {
            case Direction.Up:
                playerPosition.y += 1;
                break;
            case Direction.Down:
                playerPosition.y -= 1;
                break;
            case Direction.Left:
                playerPosition.x -= 1;
                break;
            case Direction.Right:
                playerPosition.x += 1;
                break;
        }

        // Treasure is checked before the warp, so a box on an entrance tile is collected; after a
        // warp, the tile, stage and route below use the exit tile.
        CheckTreasureBox();
        CheckWarpGate();

        var mapData = map[playerPosition.x, playerPosition.y];
        if(mapData.state == MapState.Close)
        {
            mapData.state = MapState.Open;
        }
        // The stage to play is taken from the tile the player finally stands on.
        currentStage = mapData.stageNumber;

        movingRoute.Add(new MapPoint(playerPosition));
        // When the 21st point arrives, the oldest is removed and MapMgr is told which point was
        // dropped.
        if (movingRoute.Count > MOVING_ROUTE_MAX_CNT)
        {
            var removePoint = movingRoute[0];
            movingRoute.RemoveAt(0);
            Manager<MapMgr>.Instance.RemoveLastMovingRoute(removePoint);
        }
        return mapData;
    }

    public void WarpPlayer(MapPoint movePoint)
    {
        // Works like MovePlayer without a direction, but the route restarts with only the new
        // position instead of growing.
        playerPosition = movePoint;
        CheckTreasureBox();
        CheckWarpGate();
        var mapData = map[playerPosition.x, playerPosition.y];
        if (mapData.state == MapState.Close)
        {
            mapData.state = MapState.Open;
        }
        UserData.record.currentStage = mapData.stageNumber;

        movingRoute.Clear();
        movingRoute.Add(new MapPoint(playerPosition));
    }

    /// <summary>
    /// 이동 가능한 방향을 리턴합니다.
    /// </summary>
    public List<Direction> GetMoveableDir()
    {
        // Only the grid edges limit the result; tile state is not checked. Example: at (0,6) only
        // Right and Down remain.
        List<Direction> result = new List<Direction>();

        if (playerPosition.x > 0) result.Add(Direction.Left);
        if (playerPosition.x < MAP_COL_CNT - 1) result.Add(Direction.Right);
        if (playerPosition.y > 0) result.Add(Direction.Down);
        if (playerPosition.y < MAP_ROW_CNT - 1) result.Add(Direction.Up);

        return result;
    }

    public Direction[] GetBossDir()
    {
        // Returns one direction only when the boss tile is directly adjacent; it returns null for
        // diagonal tiles, tiles farther away and the boss tile itself.
        var distToBoss = bossPosition - playerPosition;
        if (distToBoss.y == 0)
        {
            if (distToBoss.x == 1)
            {
                return new Direction[]{ Direction.Right };
            }
            else if (distToBoss.x == -1)
            {
                return new Direction[] { Direction.Left };
            }
            else
            {
                return null;
            }
        }
        else if (distToBoss.x == 0)
        {
            if (distToBoss.y == 1)
            {
                return new Direction[] { Direction.Up };
            }
            else if (distToBoss.y == -1)
            {
                return new Direction[] { Direction.Down };
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    public bool[] GetDoorState()
    {
        bool[] state = new bool[(int)Direction.END];
        var dist = bossPosition - playerPosition;

        // Every flag stays false on the boss tile.
        if (IsBossStage) { return state; }      // 보스스테이지일 경우 모든 상황을 능가함

        // Each flag is true when a step that way brings the player nearer the boss. Example: boss
        // at (6,1), player at (3,3) gives Right and Down.
        state[(int)Direction.Right] = dist.x > 0;
        state[(int)Direction.Left] = dist.x < 0;
        state[(int)Direction.Up] = dist.y > 0;
        state[(int)Direction.Down] = dist.y < 0;
        return state;
    }

    /// <summary>
    /// 비주얼 리셋 적용시 보스를 만났을 때 리셋 이전 방향으로 다시 가는 문제가 있기 때문에 보스가 있는 방향으로 랜덤하게 가도록 임시 처리
    /// </summary>
    /// <returns></returns>
    public Direction GetAutoDirection()
    {
        // A wrong move from the previous call clears both counters, so the cycle begins again
        // toward the boss.
        if (wrongAnswerCnt >= 1)
        {
            rightAnswerCnt = 0;
            wrongAnswerCnt = 0;
        }

        var shortcutDir = GetShortcutDirection();
        var movableDir = GetMoveableDir();

        var dist = GetDistance(bossPosition, playerPosition);

        // Moves toward the boss when adjacent to it, during the first three moves of a cycle, when
        // every legal move is a shortcut, or while the smart path buff runs. Example cycle: three
        // calls toward the boss, one away, then a reset.
        if (dist == 1 || rightAnswerCnt < RIGHT_ANSWER_COUNT || (movableDir.Count == shortcutDir.Count) || UserData.record.buffSmartPath.IsRun())
        {
            rightAnswerCnt++;
            return shortcutDir[UnityEngine.Random.Range(0, shortcutDir.Count)];
        }
        else
        {
            // The fallback picks among legal moves that are not shortcuts, and each such step adds
            // one to the Manhattan distance from the boss.
            for( int i = 0; i < shortcutDir.Count;i++ )
            {
                movableDir.Remove(shortcutDir[i]);
            }
            wrongAnswerCnt++;
            int result = UnityEngine.Random.Range(0, movableDir.Count);
            return movableDir[result];
        }
    }

    /// <summary>
    /// Up to two directions, at most one per axis, each cutting the distance to the boss by one;
    /// the list is empty on the boss tile.
    /// </summary>
    List<Direction> GetShortcutDirection()
    {
        List<Direction> dir = new List<Direction>();
        var dist = bossPosition - playerPosition;
        if (dist.x > 0)
        {
            dir.Add(Direction.Right);
        }
        else if (dist.x < 0)
        {
            dir.Add(Direction.Left);
        }

        if (dist.y > 0)
        {
            dir.Add(Direction.Up);
        }
        else if (dist.y < 0)
        {
            dir.Add(Direction.Down);
        }

        return dir;
    }

    int GetDistance(MapPoint a, MapPoint b)
    {
        var dist = a - b;
        return Mathf.Abs(dist.x) + Mathf.Abs(dist.y);
    }

    /// <summary>
    /// Rebuilds the floor around a randomly chosen player tile. Unlike GetMapData, it keeps every
    /// tile's stageNumber except the old boss tile, the new player tile and the new boss tile, and
    /// it hands out no new stage numbers.
    /// </summary>
    public void RestMapData()
    {
        // 기존 맵 데이터 닫힘 처리
        List<MapData> pointList = new List<MapData>();

        for (int i = 0; i < MAP_COL_CNT; ++i)
        {
            for (int j = 0; j < MAP_ROW_CNT; ++j)
            {
                map[i, j].state = MapState.Close;
                pointList.Add(map[i, j]);
            }
        }
        #region 기존 플레이어와 보스 닫힘 처리

        // The old boss tile is a plain room again before the player's tile is chosen, which may be it.
        map[bossPosition.x, bossPosition.y].stageNumber = 9;

        // 플레이어 체크
        var playerData = pointList[UnityEngine.Random.Range(0, pointList.Count)];
        playerData.state = MapState.Open;
        pointList.Remove(playerData);
        playerPosition = playerData.point;

        // The chained assignment sets both the tile's stage and currentStage to 1.
        currentStage = map[playerPosition.x, playerPosition.y].stageNumber = 1;
        lastPlayerPosition = playerPosition;
        movingRoute.Clear();
        movingRoute.Add(new MapPoint(playerPosition));

        // 보스 체크
        // The boss is always exactly 8 steps away in Manhattan distance.
        bossPosition = GetBossPoint(playerPosition, BOSS_DISTANCE);
        var bossData = map[bossPosition.x, bossPosition.y];

        bossData.stageNumber = MonsterInfo.BOSS_STAGE;
        bossData.state = MapState.Boss;
        // The player and boss tiles leave pointList, so treasure cannot be placed on them.
        pointList.Remove(bossData);
        #endregion

        #region 보물 랜덤 체크
        int treasureCnt;

        if (currentFloor == 1)
        {
            treasureCnt = TREASURE_MIN_CNT;     // 1층의 경우 최소값으로 고정
        }
        else
        {
            // The int overload excludes the top value, so the count is 2 or 3.
            treasureCnt = UnityEngine.Random.Range(TREASURE_MIN_CNT, TREASURE_MAX_CNT + 1);
        }

        if (treasures == null)
        {
            treasures = new TreasureBox[TREASURE_MAX_CNT];
        }

        // Every slot is cleared first, so a floor with fewer boxes keeps no stale entries from the
        // last layout.
        for (int i = 0; i < treasures.Length; ++i)
        {
            treasures[i] = null;
        }

        // Floor 1 gets no boxes, even though treasureCnt was set to the minimum.
        if (currentFloor > 1)
        {
            var treaPoints = new MapPoint[treasureCnt];
            var treaPointDatas = new MapData[treasureCnt];

            for (int i = 0; i < treasureCnt; ++i)
            {
                treaPointDatas[i] = pointList[UnityEngine.Random.Range(0, pointList.Count)];  // 20151201 범위 수정
                pointList.Remove(treaPointDatas[i]);
                treasures[i] = new TreasureBox(treaPointDatas[i].point);
                treaPoints[i] = treaPointDatas[i].point;
            }

            for (int i = 0; i < treasureCnt; ++i)
            {
                pointList.Add(treaPointDatas[i]);
            }   // 리스트에 포인트를 넣는 이유는 플레이어공용으로 사용하기 위해서 (무기강화와 방어구강화에 따라 스테이지 넘버가 추가됨)
        }
        #endregion

        // 워프게이트 체크
        warpGates = GetWarpGates((currentFloor < WARP_START_FLOOR) ? 0 : 1); // 10층 부터 입구 및 출구 생성
    }

    /// <summary>
    /// 맵 데이터를 리턴합니다.
    /// </summary>
    /// <returns></returns>
    private MapData[,] GetMapData()
    {
        // Lays out the current floor around the current player tile: every tile is reset, the
        // boss, treasures and gates are placed, and then stage numbers 2 and up are handed out.
        lastPlayerPosition = playerPosition;
        // 맵 데이터 랜덤 생성
        List<MapData> pointList = new List<MapData>();

        for (int i = 0; i < MAP_COL_CNT; ++i)
        {
            for (int j = 0; j < MAP_ROW_CNT; ++j)
            {
                map[i, j].state = MapState.Close;
                // All 84 tiles start as closed stage-1 rooms, and the loop at the end relies on
                // that default.
                map[i, j].stageNumber = 1;
                pointList.Add(map[i, j]);
            }
        }

        movingRoute.Clear();
        movingRoute.Add(new MapPoint(playerPosition));

        // 플레이어 체크
        var playerData = map[playerPosition.x, playerPosition.y];
        playerData.stageNumber = 1;
        playerData.state = MapState.Open;
        pointList.Remove(playerData);

        // 보스 체크
        bossPosition = GetBossPoint(playerPosition, BOSS_DISTANCE);
        var bossData = map[bossPosition.x, bossPosition.y];
        bossData.state = MapState.Boss;
        bossData.stageNumber = MonsterInfo.BOSS_STAGE;
        // Removing the boss tile keeps it out of both the treasure draw and the stage numbering
        // below.
        pointList.Remove(bossData);

        // 보물 랜덤 체크
        int treasureCnt;

        if (currentFloor == 1)
        {
            treasureCnt = TREASURE_MIN_CNT;     // 1층의 경우 최소값으로 고정
        }
        else
        {
            treasureCnt = UnityEngine.Random.Range(TREASURE_MIN_CNT, TREASURE_MAX_CNT + 1);
        }

        MapPoint[] treasurePoints = null;

        if (treasures == null)
        {
            treasures = new TreasureBox[TREASURE_MAX_CNT];
        }

        for (int i = 0; i < treasures.Length; ++i)
        {
            treasures[i] = null;
        }

        // Treasure tiles are drawn without repeats, then put back so that they also receive stage
        // numbers.
        if (currentFloor > 1)
        {
            treasurePoints = new MapPoint[treasureCnt];
            var treaPointDatas = new MapData[treasureCnt];

            for (int i = 0; i < treasureCnt; ++i)
            {
                treaPointDatas[i] = pointList[UnityEngine.Random.Range(0, pointList.Count)];
                pointList.Remove(treaPointDatas[i]);

                treasures[i] = new TreasureBox(treaPointDatas[i].point);
            }

            for (int i = 0; i < treasureCnt; ++i)
            {
                pointList.Add(treaPointDatas[i]);
                treasurePoints[i] = treaPointDatas[i].point;
            }   // 리스트에 포인트를 넣는 이유는 플레이어공용으로 상요하기 위해서 (무기강화와 방어구강화에 따라 스테이지 넘버가 추가됨)
        }
        // 워프게이트 체크
        warpGates = GetWarpGates((currentFloor < WARP_START_FLOOR) ? 0 : 1); // 10층 부터 입구 및 출구 생성

        // 각 스테이지별 리스트에 추가
        for (int i = 2; i < MonsterInfo.BOSS_STAGE; ++i)
        {
            // Stage i receives 2*(BOSS_STAGE - i) tiles, so higher stages are rarer: the last
            // stage, BOSS_STAGE - 1, gets 2 tiles and the one before it gets 4.
            var tileCnt = 2 * (MonsterInfo.BOSS_STAGE - i);  //스테이지에 갯수지정 변경

            // Numbering stops early once the tiles run out; later stages then get fewer tiles or
            // none.
            if (pointList.Count == 0) { break; }

            for (int j = 0; j < tileCnt && pointList.Count > 0; ++j)
            {
                var point = pointList[UnityEngine.Random.Range(0, pointList.Count)];        // 20151201 범위 수정
                point.stageNumber = i;
                pointList.Remove(point);
            }
        }

        // 남은 포인트 1스테이지로 배정
        for (int i = 0; i < pointList.Count; ++i)
        {
            // Tiles not drawn for any stage are set to stage 1.
            pointList[i].stageNumber = 1;
        }

        return map;
    }

    /// <summary>
    /// 거리가 distance인 보스 포인트를 얻습니다.
    /// </summary>
    private MapPoint GetBossPoint(MapPoint pPosition, int distance)
    {
        // Scans a box around the player, clamped to the grid with exclusive upper bounds, and
        // keeps the tiles exactly distance steps from pPosition; one of them is then picked at
        // random. Both callers pass playerPosition, which the bounds also read. Example: for (3,3)
        // and 8, the tile (10,2) qualifies because 7 + 1 = 8.
        var distPointList = new List<MapPoint>();

        int minCol = Mathf.Clamp(playerPosition.x - distance, 0, MAP_COL_CNT - 1);
        int maxCol = Mathf.Clamp(playerPosition.x + distance, 0, MAP_COL_CNT);
        int minRow = Mathf.Clamp(playerPosition.y - distance, 0, MAP_ROW_CNT - 1);
        int maxRow = Mathf.Clamp(playerPosition.y + distance, 0, MAP_ROW_CNT);
        for (int i = minCol; i < maxCol; ++i)
        {
            for (int j = minRow; j < maxRow; ++j)
            {
                if (Mathf.Abs(pPosition.x - i) + Mathf.Abs(pPosition.y - j) == distance)
                {
                    distPointList.Add(new MapPoint(i, j));
                }
            }
        }

        return distPointList[UnityEngine.Random.Range(0, distPointList.Count)];
    }

    /// <summary>
    /// 지금 스테이지를 클리어 처리한다.
    /// 맵을 재생성 한다.
    /// </summary>
    public bool ClearStage(out bool isUpdateMaximumFloor)
    {
        // Acts only on the boss tile. It records floor currentFloor-1 in the boss collection and
        // advances the floor up to MAX_FLOOR, so 35 stays 35. It then regenerates the map around
        // the player's tile, which is the old boss tile.
        isUpdateMaximumFloor = false;
        if (map[playerPosition.x, playerPosition.y].state == MapState.Boss)
        {
            UserData.collection.boss.Complete(currentFloor-1);
            if (currentFloor < MAX_FLOOR)
            {
                currentFloor++;
            }
            currentStage = 1;

            // isUpdateMaximumFloor tells the caller the best floor just rose, for example on a
            // first arrival at floor 12.
            if (currentFloor > maximumFloor)
            {
                maximumFloor = currentFloor;
                isUpdateMaximumFloor = true;
            }

            GetMapData();

            return true;
        }
        return false;
    }

    public void KillMonsterRecord(string monsterName, bool isBoss)
    {
        // monsterKillCount counts this run only, since Reset zeroes it; maximumMonsterKillCount
        // keeps the highest run value reached.
        monsterKillCount++;
        totalMonsterKillCount++;

        if (isBoss)
        {
            totalBossKillCount++;
        }
        lastKillMonster.Enqueue(monsterName);
        while (lastKillMonster.Count > 3)
        {
            lastKillMonster.Dequeue();
        }
        if (monsterKillCount > maximumMonsterKillCount)
        {
            maximumMonsterKillCount = monsterKillCount;
        }
    }

    WarpGate[] GetWarpGates(int cnt)
    {
        // A cnt of 0 gives null, meaning no gates; RestMapData and GetMapData pass 0 below
        // WARP_START_FLOOR and 1 from it.
        if (cnt <= 0) { return null; }

        WarpGate[] warpGates = new WarpGate[cnt];
        var enterList = new List<MapPoint>();
        var exitList = new List<MapPoint>();

        // 선택할 수 있는 포인트 세팅
        for (int i = 0; i < MAP_COL_CNT; ++i)
        {
            for (int j = 0; j < MAP_ROW_CNT; ++j)
            {
                enterList.Add(new MapPoint(i, j));
                exitList.Add(new MapPoint(i, j));
            }
        }

        // 플레이어, 보스, 보물 위치 데이터 제외
        enterList.RemoveAll(p => p == playerPosition);
        enterList.RemoveAll(p => p == bossPosition);

        if (treasures != null)
        {
            for (int i = 0; i < treasures.Length; ++i)
            {
                if (treasures[i] != null)
                {
                    enterList.RemoveAll(p => p == treasures[i].point);
                }
            }
        }

        for (int i = 0; i < cnt; ++i)
        {
            warpGates[i] = new WarpGate();
            var enterIndex = UnityEngine.Random.Range(0, enterList.Count);
            warpGates[i].enter = enterList[enterIndex];
            // Removing the chosen entrance from the exit list keeps a gate from leading to itself.
            exitList.RemoveAll(p => p == enterList[enterIndex]);    // 입구와 출구는 다르기 때문에 출발지 만큼 도착지에서 감소
            enterList.RemoveAt(enterIndex);

            var exitIndex = UnityEngine.Random.Range(0, exitList.Count);
            warpGates[i].exit = exitList[exitIndex];
            exitList.RemoveAt(exitIndex);
        }

        return warpGates;
    }

    public MapPoint GetRandomWarpPoint()
    {
        // Any tile except the player's, chosen with equal chance; boss and treasure tiles are
        // included.
        var warpPoints = new List<MapPoint>();
        for (int i = 0; i < MAP_COL_CNT; ++i)
        {
            for (int j = 0; j < MAP_ROW_CNT; ++j)
            {
                if (playerPosition.x != i || playerPosition.y != j)
                {
                    warpPoints.Add(new MapPoint(i, j));
                }
            }
        }

        return warpPoints[UnityEngine.Random.Range(0, warpPoints.Count)];
    }

    /// <summary>
    /// 상점 아이템 획득 갯수를 반환합니다.
    /// </summary>
    public ObscuredInt GetShopItemCount(int id)
    {
        if (shopItemCount.ContainsKey(id))
        {
            return shopItemCount[id];
        }

        return 0;
    }

    /// <summary>
    /// 상점 아이템 획득 갯수 증가
    /// </summary>
    public void AddShopItemCount(int id, int addCnt)
    {
        if (shopItemCount.ContainsKey(id))
        {
            // The count grows by addCnt; a new id starts at addCnt.
            shopItemCount[id] += addCnt;
        }
        else
        {
            shopItemCount.Add(id, addCnt);
        }
    }

    /// <summary>
    /// 상점 아이템 획득 갯수 설정
    /// </summary>
    public void SetShopItemCount(int id, int cnt)
    {
        if (shopItemCount.ContainsKey(id))
        {
            shopItemCount[id] = cnt;
        }
        else
        {
            shopItemCount.Add(id, cnt);
        }
    }

    /// <summary>
    /// 모든 상점 아이템 획득 갯수를 반환합니다.
    /// </summary>
    public Dictionary<int, int> GetShopItemCountAll()
    {
        // Builds a plain int copy, so a caller's changes to it do not touch the stored counts.
        Dictionary<int, int> list = new Dictionary<int, int>();

        ObscuredInt[] keys = new ObscuredInt[shopItemCount.Count];

        shopItemCount.Keys.CopyTo(keys, 0);

        for (int i = 0; i < keys.Length; ++i)
        {
            int key = keys[i];

            list.Add(key, GetShopItemCount(key));
        }

        return list;
    }

    /// <summary>
    /// 모든 상점 아이템 획득 갯수를 로드합니다.
    /// </summary>
    public void LoadShopItemCount(Dictionary<int, int> list)
    {
        // Replaces all counts: any id missing from list reads as 0 afterward.
        shopItemCount.Clear();
        int[] keys = new int[list.Count];

        list.Keys.CopyTo(keys, 0);

        for (int i = 0; i < keys.Length; ++i)
        {
            int key = keys[i];

            SetShopItemCount(key, list[key]);
        }
    }

    public int GetEventPositionCount()
    {
        // Counts the boxes still present plus the gates not yet used; RuneStone_3 in MixData is
        // usable only when this is above zero.
        int eventCount = 0;

        if (treasures != null)
        {
            for (int i = 0; i < treasures.Length; ++i)
            {
                if (treasures[i] == null) { continue; }
                eventCount++;
            }
        }

        if (warpGates != null)
        {
            for (int i = 0; i < warpGates.Length; ++i)
            {
                if (warpGates[i] == null) { continue; }
                eventCount++;
            }
        }

        return eventCount;
    }

    public MapPoint GetEventPointNearPlayer()
    {
        // Starting at 1000 lets any event beat it; with no events left, the player's own position
        // is returned. Treasures win ties, because a gate needs a strictly smaller distance.
        int nearPointDist = 1000;
        MapPoint returnValue = playerPosition;

        if (treasures != null)
        {
            for (int i = 0; i < treasures.Length; ++i)
            {
                if (treasures[i] == null) { continue; }
                var dist = MapPoint.GetDistance(playerPosition, treasures[i].point);
                if (dist < nearPointDist)
                {
                    nearPointDist = dist;
                    returnValue = treasures[i].point;
                }
            }
        }

        if (warpGates != null)
        {
            for (int i = 0; i < warpGates.Length; ++i)
            {
                if (warpGates[i] == null) { continue; }
                var dist = MapPoint.GetDistance(playerPosition, warpGates[i].enter);
                if (dist < nearPointDist)
                {
                    nearPointDist = dist;
                    returnValue = warpGates[i].enter;
                }
            }
        }

        return returnValue;
    }
}
