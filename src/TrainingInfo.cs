using System;
using UnityEngine;

/// <summary>
/// 무한의 탑 (수련) table for training levels 0..300, read through HeroInfo.
/// </summary>
public static class TrainingInfo
{
	/// <summary> 한 번 수련에 얻는 경험치: 5 * level * 1.02^(level - 1), e.g. 5 at level 1, about 560,000 at 300. </summary>
	public static LargeFloat GetExp(int trainingLevel)
	{
		LargeFloat exp = 5 * trainingLevel * Math.Pow(1.02, trainingLevel - 1);
		exp.RemoveFloat();
		return exp;
	}

	/// <summary> 다음 레벨로 올리는 골드: 20 * 1.06^(level - 1), e.g. 20 at level 1. </summary>
	public static LargeFloat GetLevelUpCost(int trainingLevel)
	{
		LargeFloat cost = 20 * Math.Pow(1.06, trainingLevel - 1);
		cost.RemoveFloat();
		return cost;
	}

	/// <summary> 한 번 수련 시간: 10 s, 10 s longer every 10 levels (310 s at 300). </summary>
	public static TimeSpan GetCoolTime(int trainingLevel)
	{
		return new TimeSpan(0, 0, 10 + trainingLevel / 10 * 10);
	}
}
