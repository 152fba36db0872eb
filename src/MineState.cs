/// <summary>
/// Mine states; Lock is assigned None, so both share the value zero.
/// </summary>
public enum MineState
{
	None,Normal,Escape,Empty,Lock = None
}
