/// <summary>
/// Map states Close, Open and Boss, valued zero, one and two.
/// </summary>
public enum MapState
{
	Close , Open , Boss
}
