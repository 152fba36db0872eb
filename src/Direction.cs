/// <summary>
/// Up is 0, so an unset Direction reads as Up.
/// </summary>
public enum Direction
{
	Up,Down,Left,Right
}
