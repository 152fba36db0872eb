/*
 * Serializable record of a map entry's state, grid point and stage number (default -1).
 */
using UnityEngine;

[System.Serializable]
public class MapData
{
    public MapState state;
    public MapPoint point;
    public int stageNumber = -1;
    public MapData()
    {
        this.point = new MapPoint(0, 0);
    }

    public MapData(MapPoint point)
    {
        this.point = point;
    }
}
