using System;
using UnityEngine;

/// <summary>
/// Fixed monster table. Each of the 35 floors has 9 stages of three monsters and a boss at stage
/// 10; floors 1..12 are the volcano map, 13..24 the ground water, 25..35 the forests. Names are
/// the animation names MonsterAniCtrl loads ("Mon{name}Ani").
/// </summary>
public static class MonsterInfo
{
	public const int MONSTER_CNT = 3;
	public const int BOSS_STAGE = 10;
	/// <summary> 일반 스테이지에 미믹이 섞일 확률 </summary>
	private const float mimic_ratio = 0.05f;

	private readonly static string[][] monsterNames = new string[][]
	{
		new string[] { "Slime", "Kobold", "Lizard", "Harpy" },
		new string[] { "Fishman", "Fungus", "Snail", "Mummy" },
		new string[] { "Orc", "Ogre", "Golem", "Vampire" },
	};

	private readonly static string[] bossNames = new string[]
	{
		"KingSlime", "KoboldChief", "GiantLizard", "BlackRockHarpy", "GiantChicken", "Nipper", "Cyclops", "Minotaur", "Salamander", "FireGiant",
		"Ifrit", "RedDragon", "SnowHarpy", "FishmanKing", "FungusLord", "SnailWizard", "Kraken", "Mummy", "Lich", "Forneus",
		"Cthulhu", "Pluton", "Incubus", "Vampire", "GiantTree", "OrcWarlord", "Ogre", "Golem", "Behemoth", "Moloch",
		"Nergal", "Belial", "Beelzebub", "Baphomet", "Lucifer",
	};

	/// <summary> 맵 번호 1..3 </summary>
	public static int GetMapID(int floor)
	{
		return Mathf.Clamp((floor - 1) / 12 + 1, 1, 3);
	}

	/// <summary> 층 기본 체력: 60 * 1.45^(floor - 1) </summary>
	static LargeFloat GetFloorHp(int floor)
	{
		LargeFloat hp = 60 * Math.Pow(1.45, floor - 1);
		hp.RemoveFloat();
		return hp;
	}

	static LargeFloat GetBossHp(int floor)
	{
		return GetFloorHp(floor) * 15;
	}

	/// <summary>
	/// 스테이지 몬스터: the boss alone at stage 10, else three monsters with 10% more hp each stage
	/// and a tenth of their hp in gold; one in twenty normal stages hides a mimic worth five times
	/// the gold.
	/// </summary>
	public static MonsterData[] GetStageMonsterData(int floor, int level)
	{
		if (level >= BOSS_STAGE)
		{
			LargeFloat bossHp = GetBossHp(floor);
			return new MonsterData[] { NewMonster(GetBossMonsterName(floor), bossHp, bossHp / 10, MonsterData.Type.Boss) };
		}

		string[] names = monsterNames[GetMapID(floor) - 1];
		LargeFloat hp = GetFloorHp(floor) * (1f + 0.1f * (level - 1));
		hp.RemoveFloat();
		LargeFloat gold = hp / 10;
		gold.RemoveFloat();

		MonsterData[] datas = new MonsterData[MONSTER_CNT];
		for (int i = 0; i < datas.Length; i++)
			datas[i] = NewMonster(names[UnityEngine.Random.Range(0, names.Length)], hp, gold, MonsterData.Type.Normal);

		if (UnityEngine.Random.Range(0f, 1f) < mimic_ratio)
			datas[MONSTER_CNT - 1] = NewMonster("Mimic", hp, gold * 5, MonsterData.Type.Mimic);

		return datas;
	}

	static MonsterData NewMonster(string name, LargeFloat hp, LargeFloat gold, MonsterData.Type type)
	{
		MonsterData data = new MonsterData();
		data.name = name;
		data.maxHp = hp;
		data.hp = hp;
		data.goldAmout = gold;
		data.type = type;
		return data;
	}

	/// <summary> 보스 처치 보너스 골드: a third of the boss's hp </summary>
	public static LargeFloat GetBossGoldBonus(int floor)
	{
		LargeFloat gold = GetBossHp(floor) / 3;
		gold.RemoveFloat();
		return gold;
	}

	/// <summary> 보스 처치 보너스 캐쉬: 5 on floors 1..5, 5 more every five floors (35 on 31..35) </summary>
	public static LargeFloat GetBossCashBonus(int floor)
	{
		return 5 * ((floor - 1) / 5 + 1);
	}

	/// <summary> 층 보스 이름; it is also the worker of that floor's mine. </summary>
	public static string GetBossMonsterName(int floor)
	{
		return bossNames[Mathf.Clamp(floor, 1, bossNames.Length) - 1];
	}
}
