/// <summary>
/// Directions Up to Right valued zero to three, with None at -1; END equals four, the count of real
/// directions.
/// </summary>
public enum Direction
{
	None = -1,Up,Down,Left,Right,END
}
