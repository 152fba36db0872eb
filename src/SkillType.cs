public enum SkillType
{
	/// <summary>
	/// Values are set explicitly, 0 to 3, so reordering lines keeps them.
	/// </summary>
	Bash = 0,// 강타
		PowerUp = 1, // 파워업
		WholeAttack = 2,// 심판의 검
		CriticalChance = 3// 하늘의 분노
}
