/*
 * Holds the static hero tables: sixteen stat entries by type and grade, a level-up experience
 * curve for each grade, and attack and experience lookups built on them. The static constructor
 * copies every Info into dic keyed by id, and all id-based lookups go through dic. The ids are
 * laid out so that the type-and-grade overload can compute a key instead of searching. GetAtk
 * grows attack linearly with level, and the training queries pass through to TrainingInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public static class HeroInfo
{
	/// <summary>
	/// Shared by the four Expert entries: expert_level_atk is their per-level attack and
	/// expert_max_level is their maxLevel.
	/// </summary>
	private const int expert_level_atk = 40;
	private const int expert_max_level = 50;

	/// <summary> 주인공 공격속도 </summary>
	private static readonly float[] speed = { 20, 30, 40, 25 };
	/// <summary> key : id, value: info </summary>
	private static Dictionary<int, Info> dic;

	/// <summary>
	/// Ids 1..16 come four per grade, with Flame, Forest, Light and Water in that order inside each
	/// grade. Each nextGradeId points four ids ahead, so 2 leads to 6, then 10, then 14.
	/// GrandMaster entries use -1 to mean there is no next grade.
	/// </summary>
	private readonly static Info[] infoList = new Info[]
	{
		new Info(1, HeroType.Flame, HeroGrade.Beginner, 20,  5, "Flame_Beginner_icon",		100, 10),
		new Info(2, HeroType.Forest, HeroGrade.Beginner, 20, 6, "Forest_Beginner_icon",		80,  10),
		new Info(3, HeroType.Light, HeroGrade.Beginner, 20,  7, "Light_Beginner_icon",		70,  10),
		new Info(4, HeroType.Water, HeroGrade.Beginner, 20,  8, "Water_Beginner_icon",		120, 10),

		new Info(5, HeroType.Flame, HeroGrade.Expert, expert_max_level, 9,  "Flame_Expert_icon",		870,  expert_level_atk),
		new Info(6, HeroType.Forest, HeroGrade.Expert, expert_max_level, 10, "Forest_Expert_icon",		810,  expert_level_atk),
		new Info(7, HeroType.Light, HeroGrade.Expert, expert_max_level, 11, "Light_Expert_icon",		780,  expert_level_atk),
		new Info(8, HeroType.Water, HeroGrade.Expert, expert_max_level, 12, "Water_Expert_icon",		930,  expert_level_atk),

		new Info(9, HeroType.Flame, HeroGrade.Master,100, 13, "Flame_Master_icon",		8490, 100),
		new Info(10, HeroType.Forest, HeroGrade.Master,100,14, "Forest_Master_icon",		8310, 100),
		new Info(11, HeroType.Light, HeroGrade.Master,100,15, "Light_Master_icon",		8220, 100),
		new Info(12, HeroType.Water, HeroGrade.Master,100,16, "Water_Master_icon",		8670, 100),
		
		new Info(13, HeroType.Flame, HeroGrade.GrandMaster,100,-1, "Flame_GrandMaster_icon",	55170,	200),
		new Info(14, HeroType.Forest, HeroGrade.GrandMaster, 100, -1, "Forest_GrandMaster_icon",54630,	200),
		new Info(15, HeroType.Light, HeroGrade.GrandMaster, 100, -1, "Light_GrandMaster_icon",	54360,	200),
		new Info(16, HeroType.Water, HeroGrade.GrandMaster, 100, -1, "Water_GrandMaster_icon",	55710,	200)
	};

	/// <summary>
	/// Holds one row per grade, indexed by (int)grade, where entry level-1 is the experience needed
	/// at that level. The row lengths are 20, 50, 100 and 100, matching each grade's maxLevel. The
	/// final GrandMaster entry is -1.
	/// </summary>
	private readonly static LargeFloat[][] levelUpExpList = new LargeFloat[][]
	{
		new LargeFloat[]{ 10,     10,     10,     10,     15,     15,     15,     15,     15,     15,     15,     15,     15,     15,     30,     30,     30,     30,     30,     300 },/*초보*/
		new LargeFloat[]{ 350,    400,    450,    500,    550,    600,    650,    700,    750,    800,    850,    900,    950,    1000,   1050,   1100,   1150,   1200,   1250,   1300,   1350,   1400,   1450,   1500,   1550,   1600,   1650,   1700,   1750,   1800,   1850,   1900,   1950,   2000,   2050,   2100,   2150,   2200,   2250,   2300,   2350,   2400,   2450,   2500,   2550,   2600,   2650,   2700,   2750,   5000 }, /*전문 50*/
		new LargeFloat[]{ 5100,   5200,   5300,   5400,   5500,   5600,   5700,   5800,   5900,   6000,   6100,   6200,   6300,   6400,   6500,   6600,   6700,   6800,   6900,   7000,   7100,   7200,   7300,   7400,   7500,   7600,   7700,   7800,   7900,   8000,   8100,   8200,   8300,   8400,   8500,   8600,   8700,   8800,   8900,   9000,   9100,   9200,   9300,   9400,   9500,   9600,   9700,   9800,   9900,   10000, 10100, 10200, 10300, 10400, 10500, 10600, 10700, 10800, 10900, 11000, 11100, 11200, 11300, 11400, 11500, 11600, 11700, 11800, 11900, 12000, 12100, 12200, 12300, 12400, 12500, 12600, 12700, 12800, 12900, 13000, 13100, 13200, 13300, 13400, 13500, 13600, 13700, 13800, 13900, 14000, 14100, 14200, 14300, 14400, 14500, 14600, 14700, 14800, 14900, 30000 }, /*대가 100*/
		new LargeFloat[]{ 35000,  40000,  45000,  50000,  55000,  60000,  65000,  70000,  75000,  80000,  85000,  90000,  95000,  100000, 105000, 110000, 115000, 120000, 125000, 130000, 135000, 140000, 145000, 150000, 155000, 160000, 165000, 170000, 175000, 180000, 185000, 190000, 195000, 200000, 205000, 210000, 215000, 220000, 225000, 230000, 235000, 240000, 245000, 250000, 255000, 260000, 265000, 270000, 275000, 280000, 285000, 290000, 295000, 300000, 305000, 310000, 315000, 320000, 325000, 330000, 335000, 340000, 345000, 350000, 355000, 360000, 365000, 370000, 375000, 380000, 385000, 390000, 395000, 400000, 405000, 410000, 415000, 420000, 425000, 430000, 435000, 440000, 445000, 450000, 455000, 460000, 465000, 470000, 475000, 480000, 485000, 490000, 495000, 500000, 505000, 510000, 515000, 520000, 525000, -1 },
	};

	/// <summary>
	/// Dictionary.Add throws on a repeated key, so a duplicate id in infoList would make the type
	/// fail to initialize.
	/// </summary>
	static HeroInfo()
	{
		dic = new Dictionary<int, Info>();
		for (int i = 0; i < infoList.Length; ++i)
		{
			dic.Add(infoList[i].id, infoList[i]);
		}
	}

	/// <summary> 주인공 타입에 해당하는 공격 속도를 반환 </summary>
	public static float GetAttackSpeed(HeroType type)
	{
		// Only four speeds exist, so any type cast to a value outside 0..3 throws
		// IndexOutOfRangeException.
		return speed[(int)type];
	}

	/// <summary> id에 해당하는 영웅 정보가 없으면 null </summary>
	public static Info GetHeroInfo(int id)
	{
		// Returns null for an unknown id instead of throwing.
		return dic.ContainsKey(id) ? dic[id] : null;
	}

	public static Info GetNextHeroInfo(int id)
	{
		if (!dic.ContainsKey(id))
			return null;

		// Returns null for an unknown id. A GrandMaster also yields null, because its nextGradeId
		// of -1 has no entry in dic.
		return GetHeroInfo(dic[id].nextGradeId);
	}

	/// <summary> 타입과 등급에 해당하는 영웅 정보를 반환 </summary>
	public static Info GetHeroInfo(HeroType type, HeroGrade grade)
	{
		// The key is type + 1 + grade*4. With both enums numbered 0..3 in table order, Light at
		// Master gives 2 + 1 + 8 = 11, which is the id of Light Master. A missing key throws
		// KeyNotFoundException rather than returning null.
		return dic[(int)type + 1 + (int)grade * 4];
	}

	/// <summary> Level에 따른 Atk 반환 </summary>
	public static LargeFloat GetAtk(HeroType type, HeroGrade grade, int level)
	{
		Info info = GetHeroInfo(type, grade);
		LargeFloat hero_atk = info.levelAtk;
		// Attack is levelAtk*(level-1) + baseAtk, so level 1 gives just baseAtk. For example,
		// Flame Beginner at level 5 gives 10*4 + 100 = 140.
		hero_atk *= (level - 1);
		hero_atk += info.baseAtk;

		return hero_atk;
	}

	/// <summary> level에 해당하는 경험치 반환, 초과시 -1 </summary>
	public static LargeFloat GetLevelUpExp(HeroType type, HeroGrade grade, int level)
	{
		LargeFloat[] exp_arr = levelUpExpList[(int)grade];
		// For example, Beginner level 20 reads 300, and level 21 exceeds the row length and
		// returns -1. A level of 0 or below reads a negative index and throws.
		return level > exp_arr.Length ? -1 : exp_arr[level - 1];
	}

	/// <summary> 무한의 탑 현재 레벨에 따른 획득 경험치 </summary>
	public static LargeFloat GetTraningExp(int trainingLevel)
	{
		return TrainingInfo.GetExp(trainingLevel);
	}

	/// <summary> 무한의 탑 현재 레벨에 따른 레벨업 비용 반환 </summary>
	public static LargeFloat GetTraningLevelUpCost(int trainingLevel)
	{
		// At or above TrainingData.MAX_LEVEL this returns -1 instead of asking TrainingInfo for a
		// cost.
		return trainingLevel < TrainingData.MAX_LEVEL ? TrainingInfo.GetLevelUpCost(trainingLevel) : -1;
	}

	/// <summary> 무한의 탑 현재 레벨에 따른 쿨타임 </summary>
	public static TimeSpan GetTrainingTime(int trainingLevel)
	{
		return TrainingInfo.GetCoolTime(trainingLevel);
	}

	public class Info
	{
		public int id;
		public HeroType type;
		public HeroGrade grade;

		public int maxLevel;
		/// <summary> 다음 단계 레벨 정보 키값, 성장할 수 없으면 -1 </summary>
		public int nextGradeId;
		public string iconName;
		public LargeFloat baseAtk;
		public LargeFloat levelAtk; //레벨당 증가하는 데미지

		/// <summary>
		/// Reads tokens in the order id, type, grade, maxLevel, nextGradeId, iconName. baseAtk and
		/// levelAtk are not set here and keep their default values. Enum.Parse throws if a token is
		/// not a defined name.
		/// </summary>
		public Info(string[] token)
		{
			int i = 0;
			id = int.Parse(token[i++]);
			type = (HeroType)Enum.Parse(typeof(HeroType), token[i++]);
			grade = (HeroGrade)Enum.Parse(typeof(HeroGrade), token[i++]);
			maxLevel = int.Parse(token[i++]);
			nextGradeId = int.Parse(token[i++]);
			iconName = token[i++];
		}

		public Info(int id, HeroType type, HeroGrade grade, int maxLevel, int nextGradeId, string iconName, LargeFloat baseAtk, LargeFloat levelAtk)
		{
			this.id = id;
			this.type = type;
			this.grade = grade;
			this.maxLevel = maxLevel;
			this.nextGradeId = nextGradeId;
			this.iconName = iconName;
			this.baseAtk = baseAtk;
			this.levelAtk = levelAtk;
		}

		public override string ToString()
		{
			return string.Format("HeroInfo.Info object (ID : {0}, TYPE : {1}, GRADE : {2}, MAX_LEVEL : {3}, NEXT HERO ID : {4}", id, type, grade, maxLevel, nextGradeId);
		}
	}
}
