using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Fixed hero tables: one entry per type and grade, with attack growth and per-level experience.
/// </summary>
public static class HeroInfo
{
	/// <summary>
	/// Expert heroes use these two constants: levelAtk is 40 and maxLevel is 50.
	/// </summary>
	private const int first_max_exp = 40;
	private const int max_exp_multiple = 50;

	/// <summary> 주인공 공격속도 </summary>
	private static readonly float[] speed = { 20, 30, 40, 25 };
	/// <summary> key : id, value: info </summary>
	private static Dictionary<int, Info> dic;

	/// <summary>
	/// Ids are laid out as type + 1 + grade * 4, so the order of types and grades in each block
	/// must match the HeroType and HeroGrade enums. For example, Water (3) at Expert (1) gives 3 +
	/// 1 + 4 = 8.
	/// </summary>
	private readonly static Info[] infoList = new Info[]
	{
		new Info(1, HeroType.Flame, HeroGrade.Beginner, 20,  5, "Flame_Beginner_icon",		(LargeFloat)100, (LargeFloat)10),
		new Info(2, HeroType.Forest, HeroGrade.Beginner, 20, 6, "Forest_Beginner_icon",		(LargeFloat)80,  (LargeFloat)10),
		new Info(3, HeroType.Light, HeroGrade.Beginner, 20,  7, "Light_Beginner_icon",		(LargeFloat)70,  (LargeFloat)10),
		new Info(4, HeroType.Water, HeroGrade.Beginner, 20,  8, "Water_Beginner_icon",		(LargeFloat)120, (LargeFloat)10),

		new Info(5, HeroType.Flame, HeroGrade.Expert, max_exp_multiple, 9,  "Flame_Expert_icon",		(LargeFloat)870,  (LargeFloat)first_max_exp),
		new Info(6, HeroType.Forest, HeroGrade.Expert, max_exp_multiple, 10, "Forest_Expert_icon",		(LargeFloat)810,  (LargeFloat)first_max_exp),
		new Info(7, HeroType.Light, HeroGrade.Expert, max_exp_multiple, 11, "Light_Expert_icon",		(LargeFloat)780,  (LargeFloat)first_max_exp),
		new Info(8, HeroType.Water, HeroGrade.Expert, max_exp_multiple, 12, "Water_Expert_icon",		(LargeFloat)930,  (LargeFloat)first_max_exp),

		new Info(9, HeroType.Flame, HeroGrade.Master,100, 13, "Flame_Master_icon",		(LargeFloat)8490, (LargeFloat)100),
		new Info(10, HeroType.Forest, HeroGrade.Master,100,14, "Forest_Master_icon",		(LargeFloat)8310, (LargeFloat)100),
		new Info(11, HeroType.Light, HeroGrade.Master,100,15, "Light_Master_icon",		(LargeFloat)8220, (LargeFloat)100),
		new Info(12, HeroType.Water, HeroGrade.Master,100,16, "Water_Master_icon",		(LargeFloat)8670, (LargeFloat)100),
		
		new Info(13, HeroType.Flame, HeroGrade.GrandMaster,100,-1, "Flame_GrandMaster_icon",	(LargeFloat)55170,	(LargeFloat)200),
		new Info(14, HeroType.Forest, HeroGrade.GrandMaster, 100, -1, "Forest_GrandMaster_icon",(LargeFloat)54630,	(LargeFloat)200),
		new Info(15, HeroType.Light, HeroGrade.GrandMaster, 100, -1, "Light_GrandMaster_icon",	(LargeFloat)54360,	(LargeFloat)200),
		new Info(16, HeroType.Water, HeroGrade.GrandMaster, 100, -1, "Water_GrandMaster_icon",	(LargeFloat)55710,	(LargeFloat)200)
	};

	/// <summary>
	/// One row per HeroGrade in enum order; entry [level-1] is the experience needed to leave that
	/// level. Row lengths are 20, 50, 100 and 100, matching each grade's maxLevel. The last
	/// GrandMaster value of -1 marks the level cap.
	/// </summary>
	private readonly static LargeFloat[][] levelUpExpList = new LargeFloat[][]
	{
		new LargeFloat[]{ (LargeFloat)10,     (LargeFloat)10,     (LargeFloat)10,     (LargeFloat)10,     (LargeFloat)15,     (LargeFloat)15,     (LargeFloat)15,     (LargeFloat)15,     (LargeFloat)15,     (LargeFloat)15,     (LargeFloat)15,     (LargeFloat)15,     (LargeFloat)15,     (LargeFloat)15,     (LargeFloat)30,     (LargeFloat)30,     (LargeFloat)30,     (LargeFloat)30,     (LargeFloat)30,     (LargeFloat)300 },/*초보*/
		new LargeFloat[]{ (LargeFloat)350,    (LargeFloat)400,    (LargeFloat)450,    (LargeFloat)500,    (LargeFloat)550,    (LargeFloat)600,    (LargeFloat)650,    (LargeFloat)700,    (LargeFloat)750,    (LargeFloat)800,    (LargeFloat)850,    (LargeFloat)900,    (LargeFloat)950,    (LargeFloat)1000,   (LargeFloat)1050,   (LargeFloat)1100,   (LargeFloat)1150,   (LargeFloat)1200,   (LargeFloat)1250,   (LargeFloat)1300,   (LargeFloat)1350,   (LargeFloat)1400,   (LargeFloat)1450,   (LargeFloat)1500,   (LargeFloat)1550,   (LargeFloat)1600,   (LargeFloat)1650,   (LargeFloat)1700,   (LargeFloat)1750,   (LargeFloat)1800,   (LargeFloat)1850,   (LargeFloat)1900,   (LargeFloat)1950,   (LargeFloat)2000,   (LargeFloat)2050,   (LargeFloat)2100,   (LargeFloat)2150,   (LargeFloat)2200,   (LargeFloat)2250,   (LargeFloat)2300,   (LargeFloat)2350,   (LargeFloat)2400,   (LargeFloat)2450,   (LargeFloat)2500,   (LargeFloat)2550,   (LargeFloat)2600,   (LargeFloat)2650,   (LargeFloat)2700,   (LargeFloat)2750,   (LargeFloat)5000 }, /*전문 50*/
		new LargeFloat[]{ (LargeFloat)5100,   (LargeFloat)5200,   (LargeFloat)5300,   (LargeFloat)5400,   (LargeFloat)5500,   (LargeFloat)5600,   (LargeFloat)5700,   (LargeFloat)5800,   (LargeFloat)5900,   (LargeFloat)6000,   (LargeFloat)6100,   (LargeFloat)6200,   (LargeFloat)6300,   (LargeFloat)6400,   (LargeFloat)6500,   (LargeFloat)6600,   (LargeFloat)6700,   (LargeFloat)6800,   (LargeFloat)6900,   (LargeFloat)7000,   (LargeFloat)7100,   (LargeFloat)7200,   (LargeFloat)7300,   (LargeFloat)7400,   (LargeFloat)7500,   (LargeFloat)7600,   (LargeFloat)7700,   (LargeFloat)7800,   (LargeFloat)7900,   (LargeFloat)8000,   (LargeFloat)8100,   (LargeFloat)8200,   (LargeFloat)8300,   (LargeFloat)8400,   (LargeFloat)8500,   (LargeFloat)8600,   (LargeFloat)8700,   (LargeFloat)8800,   (LargeFloat)8900,   (LargeFloat)9000,   (LargeFloat)9100,   (LargeFloat)9200,   (LargeFloat)9300,   (LargeFloat)9400,   (LargeFloat)9500,   (LargeFloat)9600,   (LargeFloat)9700,   (LargeFloat)9800,   (LargeFloat)9900,   (LargeFloat)10000, (LargeFloat)10100, (LargeFloat)10200, (LargeFloat)10300, (LargeFloat)10400, (LargeFloat)10500, (LargeFloat)10600, (LargeFloat)10700, (LargeFloat)10800, (LargeFloat)10900, (LargeFloat)11000, (LargeFloat)11100, (LargeFloat)11200, (LargeFloat)11300, (LargeFloat)11400, (LargeFloat)11500, (LargeFloat)11600, (LargeFloat)11700, (LargeFloat)11800, (LargeFloat)11900, (LargeFloat)12000, (LargeFloat)12100, (LargeFloat)12200, (LargeFloat)12300, (LargeFloat)12400, (LargeFloat)12500, (LargeFloat)12600, (LargeFloat)12700, (LargeFloat)12800, (LargeFloat)12900, (LargeFloat)13000, (LargeFloat)13100, (LargeFloat)13200, (LargeFloat)13300, (LargeFloat)13400, (LargeFloat)13500, (LargeFloat)13600, (LargeFloat)13700, (LargeFloat)13800, (LargeFloat)13900, (LargeFloat)14000, (LargeFloat)14100, (LargeFloat)14200, (LargeFloat)14300, (LargeFloat)14400, (LargeFloat)14500, (LargeFloat)14600, (LargeFloat)14700, (LargeFloat)14800, (LargeFloat)14900, (LargeFloat)30000 }, /*대가 100*/
		new LargeFloat[]{ (LargeFloat)35000,  (LargeFloat)40000,  (LargeFloat)45000,  (LargeFloat)50000,  (LargeFloat)55000,  (LargeFloat)60000,  (LargeFloat)65000,  (LargeFloat)70000,  (LargeFloat)75000,  (LargeFloat)80000,  (LargeFloat)85000,  (LargeFloat)90000,  (LargeFloat)95000,  (LargeFloat)100000, (LargeFloat)105000, (LargeFloat)110000, (LargeFloat)115000, (LargeFloat)120000, (LargeFloat)125000, (LargeFloat)130000, (LargeFloat)135000, (LargeFloat)140000, (LargeFloat)145000, (LargeFloat)150000, (LargeFloat)155000, (LargeFloat)160000, (LargeFloat)165000, (LargeFloat)170000, (LargeFloat)175000, (LargeFloat)180000, (LargeFloat)185000, (LargeFloat)190000, (LargeFloat)195000, (LargeFloat)200000, (LargeFloat)205000, (LargeFloat)210000, (LargeFloat)215000, (LargeFloat)220000, (LargeFloat)225000, (LargeFloat)230000, (LargeFloat)235000, (LargeFloat)240000, (LargeFloat)245000, (LargeFloat)250000, (LargeFloat)255000, (LargeFloat)260000, (LargeFloat)265000, (LargeFloat)270000, (LargeFloat)275000, (LargeFloat)280000, (LargeFloat)285000, (LargeFloat)290000, (LargeFloat)295000, (LargeFloat)300000, (LargeFloat)305000, (LargeFloat)310000, (LargeFloat)315000, (LargeFloat)320000, (LargeFloat)325000, (LargeFloat)330000, (LargeFloat)335000, (LargeFloat)340000, (LargeFloat)345000, (LargeFloat)350000, (LargeFloat)355000, (LargeFloat)360000, (LargeFloat)365000, (LargeFloat)370000, (LargeFloat)375000, (LargeFloat)380000, (LargeFloat)385000, (LargeFloat)390000, (LargeFloat)395000, (LargeFloat)400000, (LargeFloat)405000, (LargeFloat)410000, (LargeFloat)415000, (LargeFloat)420000, (LargeFloat)425000, (LargeFloat)430000, (LargeFloat)435000, (LargeFloat)440000, (LargeFloat)445000, (LargeFloat)450000, (LargeFloat)455000, (LargeFloat)460000, (LargeFloat)465000, (LargeFloat)470000, (LargeFloat)475000, (LargeFloat)480000, (LargeFloat)485000, (LargeFloat)490000, (LargeFloat)495000, (LargeFloat)500000, (LargeFloat)505000, (LargeFloat)510000, (LargeFloat)515000, (LargeFloat)520000, (LargeFloat)525000, (LargeFloat)(-1) },
	};

	/// <summary>
	/// Builds the id lookup once; a duplicate id in infoList would throw here and make the whole
	/// class unusable.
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
		// Indexed by the HeroType value, so the enum must have no more than four values, starting
		// at 0.
		return speed[(int)type];
	}

	/// <summary> id에 해당하는 영웅 정보가 없으면 null </summary>
	public static Info GetHeroInfo(int id)
	{
		return dic.ContainsKey(id) ? dic[id] : null;
	}

	/// <summary>
	/// Returns null both for an unknown id and for a top-grade hero, whose nextGradeId is -1 and
	/// has no entry.
	/// </summary>
	public static Info GetNextHeroInfo(int id)
	{
		if (!dic.ContainsKey(id))
			return null;

		return GetHeroInfo(dic[id].nextGradeId);
	}

	/// <summary> 타입과 등급에 해당하는 영웅 정보를 반환 </summary>
	public static Info GetHeroInfo(HeroType type, HeroGrade grade)
	{
		// Unlike the id overload, this throws KeyNotFoundException rather than returning null when
		// no hero matches.
		return dic[(int)type + 1 + (int)grade * 4];
	}

	/// <summary> Level에 따른 Atk 반환 </summary>
	public static LargeFloat GetAtk(HeroType type, HeroGrade grade, int level)
	{
		// Attack grows linearly: baseAtk + levelAtk * (level - 1). For Flame Beginner at level 5,
		// that is 100 + 10 * 4 = 140.
		Info info = GetHeroInfo(type, grade);
		LargeFloat hero_atk = info.levelAtk;
		hero_atk *= (level - 1);
		hero_atk += info.baseAtk;

		return hero_atk;
	}

	/// <summary> level에 해당하는 경험치 반환, 초과시 -1 </summary>
	public static LargeFloat GetLevelUpExp(HeroType type, HeroGrade grade, int level)
	{
		LargeFloat[] exp_arr = levelUpExpList[(int)grade];
		// Level must be 1 or more; level 0 indexes -1 and throws. A level past the row length
		// returns -1.
		return level > exp_arr.Length ? (LargeFloat)(-1) : exp_arr[level - 1];
	}

	/// <summary> 무한의 탑 현재 레벨에 따른 획득 경험치 </summary>
	public static LargeFloat GetTraningExp(int trainingLevel)
	{
		return TrainingInfo.GetExp(trainingLevel);
	}

	/// <summary> 무한의 탑 현재 레벨에 따른 레벨업 비용 반환 </summary>
	public static LargeFloat GetTraningLevelUpCost(int trainingLevel)
	{
		// Level 300 and above has no further cost, so this returns -1 as the cap marker.
		return trainingLevel < 300 ? TrainingInfo.GetLevelUpCost(trainingLevel) : (LargeFloat)(-1);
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
		/// This constructor leaves baseAtk and levelAtk unset, so GetAtk on such an Info would find
		/// no attack values.
		/// </summary>
		public Info(string[] token)
		{
			int i = 0;
			id = int.Parse(token[i++]);
			// Enum.Parse throws on names that don't match HeroType or HeroGrade, and it is
			// case-sensitive.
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
