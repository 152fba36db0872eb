using System;
using UnityEngine;

/// <summary>
/// Fixed relic table; ids 1..20 match the effect switch in RelicData.UpdateRelicValue, and values
/// are percents (seconds for relic 19). A maxLevel of -1 means no cap; the relics that lower a
/// cost or a time are capped so their percent stays well below 100.
/// </summary>
public static class RelicInfo
{
	private readonly static Data[] list = new Data[]
	{
		new Data( 1, 30, "Relic_01",  5, 1),	// 강타 쿨타임 감소
		new Data( 2, 30, "Relic_02",  5, 1),	// 파워업 쿨타임 감소
		new Data( 3, 30, "Relic_03",  5, 1),	// 심판의 검 쿨타임 감소
		new Data( 4, 30, "Relic_04",  5, 1),	// 하늘의 분노 쿨타임 감소
		new Data( 5, 25, "Relic_05",  2, 1),	// 치명타 확률
		new Data( 6, -1, "Relic_06", 10, 5),	// 치명타 데미지
		new Data( 7, -1, "Relic_07", 10, 5),	// 전체 공격력
		new Data( 8, -1, "Relic_08", 20, 10),	// Flame 공격력
		new Data( 9, -1, "Relic_09", 20, 10),	// Forest 공격력
		new Data(10, -1, "Relic_10", 20, 10),	// Light 공격력
		new Data(11, -1, "Relic_11", 20, 10),	// Water 공격력
		new Data(12, -1, "Relic_12", 10, 5),	// 광산 채굴량
		new Data(13, 25, "Relic_13",  5, 2),	// 광산 채굴 시간 감소
		new Data(14, -1, "Relic_14", 10, 5),	// 몬스터 골드
		new Data(15, 25, "Relic_15",  5, 2),	// 광산 강화 비용 감소
		new Data(16, 25, "Relic_16",  5, 2),	// 수련 강화 비용 감소
		new Data(17, 25, "Relic_17",  5, 2),	// 수련 시간 감소
		new Data(18, -1, "Relic_18", 10, 5),	// 수련 경험치
		new Data(19, 20, "Relic_19",  5, 1),	// 보스 제한 시간 (초)
		new Data(20, -1, "Relic_20", 10, 5),	// 보스 데미지
	};

	private readonly static int[] idList;

	static RelicInfo()
	{
		idList = new int[list.Length];
		for (int i = 0; i < list.Length; i++)
			idList[i] = list[i].id;
	}

	/// <summary> 1..20; anything else throws. </summary>
	public static Data GetRelicData(int id)
	{
		return list[id - 1];
	}

	public static int[] GetIDList()
	{
		return idList;
	}

	/// <summary> count개를 가졌을 때 다음 유물 가격 (별): 10, 40, 90 ... 4000 for the 20th. </summary>
	public static LargeFloat GetBuyCost(int count)
	{
		return 10 * (count + 1) * (count + 1);
	}

	public class Data
	{
		public int id;
		public int maxLevel;
		public string iconName;
		/// <summary> 1레벨 수치 </summary>
		public float baseValue;
		/// <summary> 레벨당 증가 수치 </summary>
		public float levelValue;

		public Data(int id, int maxLevel, string iconName, float baseValue, float levelValue)
		{
			this.id = id;
			this.maxLevel = maxLevel;
			this.iconName = iconName;
			this.baseValue = baseValue;
			this.levelValue = levelValue;
		}

		/// <summary> baseValue + levelValue * (level - 1) </summary>
		public float GetValue(int level)
		{
			return baseValue + levelValue * (level - 1);
		}

		/// <summary> level에서 다음 레벨로 올리는 비용 (별): 5 * level^2, so level 0 costs nothing; -1 at maxLevel. </summary>
		public LargeFloat GetLevelUpCost(int level)
		{
			if (maxLevel != -1 && level >= maxLevel)
				return -1;
			return 5 * level * level;
		}
	}
}
