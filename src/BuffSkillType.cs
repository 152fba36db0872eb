/// <summary>
/// Buff skill kinds Speed, SmartPath and GoldOutput, valued zero to two.
/// </summary>
public enum BuffSkillType
{
	Speed,
		SmartPath,
		GoldOutput
}
