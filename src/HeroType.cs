/// <summary>
/// Four hero types Flame, Forest, Light and Water, valued zero to three.
/// </summary>
public enum HeroType
{
	Flame,Forest,Light,Water
}
