/// <summary>
/// Hero grades ordered Beginner (0), Expert, Master, GrandMaster (3).
/// </summary>
public enum HeroGrade
{
	Beginner, Expert, Master, GrandMaster
}
