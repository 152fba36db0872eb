using System;

/// <summary>
/// 맵 좌표 (x: column, y: row; Up is y + 1). A value type: RecordData copies positions by
/// assignment (lastPlayerPosition = playerPosition, bossPosition = playerPosition) before moving
/// one of them, and compares gate entries with ==.
/// </summary>
[Serializable]
public struct MapPoint
{
    public int x;
    public int y;

    public MapPoint(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public MapPoint(MapPoint point) : this(point.x, point.y) { }

    public static MapPoint operator -(MapPoint a, MapPoint b) { return new MapPoint(a.x - b.x, a.y - b.y); }
    public static bool operator ==(MapPoint a, MapPoint b) { return a.x == b.x && a.y == b.y; }
    public static bool operator !=(MapPoint a, MapPoint b) { return !(a == b); }
    public override bool Equals(object obj) { return obj is MapPoint && (MapPoint)obj == this; }
    public override int GetHashCode() { return x * 397 ^ y; }

    /// <summary> Manhattan distance, as the grid moves four ways. </summary>
    public static int GetDistance(MapPoint a, MapPoint b)
    {
        var dist = a - b;
        return Math.Abs(dist.x) + Math.Abs(dist.y);
    }

    /// <summary>
    /// Direction of the step from 'from' toward 'to' (a neighbour: the x step wins if both
    /// differ); None when the points are the same.
    /// </summary>
    public static Direction GetDirction(MapPoint from, MapPoint to)
    {
        var dist = to - from;
        if (dist.x != 0) return dist.x > 0 ? Direction.Right : Direction.Left;
        if (dist.y != 0) return dist.y > 0 ? Direction.Up : Direction.Down;
        return Direction.None;
    }
}
