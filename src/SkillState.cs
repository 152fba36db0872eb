/// <summary>
/// Skill states Ready, Active and CoolDown, valued zero through two.
/// </summary>
public enum SkillState
{
	Ready,Active,CoolDown
}
