using System;
using UnityEngine;
using LitJson;

/// <summary>
/// Fixed job table; job ids run from 1 to 35 and are used as array index id-1.
/// </summary>
public static class JobInfo
{
	/// <summary>
	/// No level-up cost is given at MAX_LEVEL or above.
	/// </summary>
	public const int MAX_LEVEL = 300;

	private readonly static Data[] list = new Data[]
	{ 
		new Data(  1, (LargeFloat)50,  (LargeFloat)5,  (LargeFloat)1,      (LargeFloat)5,    (LargeFloat)0,  (LargeFloat)50,  new TimeSpan(0, 0, 10)),
		new Data(  2, (LargeFloat)60,  (LargeFloat)10, (LargeFloat)5,      (LargeFloat)25,   (LargeFloat)0,  (LargeFloat)50,  new TimeSpan(0, 0, 30)),
		new Data(  3, (LargeFloat)70,  (LargeFloat)15, (LargeFloat)10,     (LargeFloat)50,   (LargeFloat)0,  (LargeFloat)50,  new TimeSpan(0, 0, 50)),
		new Data(  4, (LargeFloat)80,  (LargeFloat)20, (LargeFloat)15,     (LargeFloat)75,   (LargeFloat)0,  (LargeFloat)50,  new TimeSpan(0, 0, 70)),
		new Data(  5, (LargeFloat)90,  (LargeFloat)25, (LargeFloat)20,     (LargeFloat)100,  (LargeFloat)0,  (LargeFloat)55,  new TimeSpan(0, 0, 90)),
		new Data(  6, (LargeFloat)100, (LargeFloat)30, (LargeFloat)25,     (LargeFloat)125,  (LargeFloat)0,  (LargeFloat)55,  new TimeSpan(0, 0, 110)),
		new Data(  7, (LargeFloat)110, (LargeFloat)35, (LargeFloat)30,     (LargeFloat)150,  (LargeFloat)0,  (LargeFloat)55,  new TimeSpan(0, 0, 130)),
		new Data(  8, (LargeFloat)120, (LargeFloat)40, (LargeFloat)35,     (LargeFloat)175,  (LargeFloat)0,  (LargeFloat)55,  new TimeSpan(0, 0, 150)),
		new Data(  9, (LargeFloat)130, (LargeFloat)45, (LargeFloat)40,     (LargeFloat)200,  (LargeFloat)0,  (LargeFloat)55,  new TimeSpan(0, 0, 170)),
		new Data( 10, (LargeFloat)140, (LargeFloat)50, (LargeFloat)45,     (LargeFloat)225,  (LargeFloat)0,  (LargeFloat)55,  new TimeSpan(0, 0, 190)),
		new Data( 11, (LargeFloat)200, (LargeFloat)70, (LargeFloat)50,     (LargeFloat)250,  (LargeFloat)0,  (LargeFloat)60,  new TimeSpan(0, 0, 230)),
		new Data( 12, (LargeFloat)300, (LargeFloat)90, (LargeFloat)55,     (LargeFloat)275,  (LargeFloat)0,  (LargeFloat)60,  new TimeSpan(0, 0, 270)),
		new Data( 13, (LargeFloat)400, (LargeFloat)110, (LargeFloat)60,    (LargeFloat)300,  (LargeFloat)0,  (LargeFloat)60,  new TimeSpan(0, 0, 310)),
		new Data( 14, (LargeFloat)500, (LargeFloat)130, (LargeFloat)65,    (LargeFloat)325,  (LargeFloat)0,  (LargeFloat)60,  new TimeSpan(0, 0, 350)),
		new Data( 15, (LargeFloat)600, (LargeFloat)150, (LargeFloat)70,    (LargeFloat)350,  (LargeFloat)0,  (LargeFloat)65,  new TimeSpan(0, 0, 390)),
		new Data( 16, (LargeFloat)700, (LargeFloat)170, (LargeFloat)75,    (LargeFloat)375,  (LargeFloat)0,  (LargeFloat)70,  new TimeSpan(0, 0, 430)),
		new Data( 17, (LargeFloat)800, (LargeFloat)190, (LargeFloat)80,    (LargeFloat)400,  (LargeFloat)0,  (LargeFloat)70,  new TimeSpan(0, 0, 470)),
		new Data( 18, (LargeFloat)900, (LargeFloat)210, (LargeFloat)85,    (LargeFloat)425,  (LargeFloat)0,  (LargeFloat)70,  new TimeSpan(0, 0, 510)),
		new Data( 19, (LargeFloat)1000,(LargeFloat)230, (LargeFloat)90,    (LargeFloat)450,  (LargeFloat)0,  (LargeFloat)70,  new TimeSpan(0, 0, 550)),
		new Data( 20, (LargeFloat)1100,(LargeFloat)250, (LargeFloat)95,    (LargeFloat)475,  (LargeFloat)0,  (LargeFloat)70,  new TimeSpan(0, 0, 590)),
									   
		new Data( 21, (LargeFloat)2000,(LargeFloat)300, (LargeFloat)100,   (LargeFloat)500,  (LargeFloat)0,  (LargeFloat)75,  new TimeSpan(0, 0, 650)),
		new Data( 22, (LargeFloat)3000,(LargeFloat)350, (LargeFloat)105,   (LargeFloat)525,  (LargeFloat)0,  (LargeFloat)75,  new TimeSpan(0, 0, 710)),
		new Data( 23, (LargeFloat)4000,(LargeFloat)400, (LargeFloat)110,   (LargeFloat)550,  (LargeFloat)0,  (LargeFloat)75,  new TimeSpan(0, 0, 770)),
		new Data( 24, (LargeFloat)5000,(LargeFloat)450, (LargeFloat)115,   (LargeFloat)575,  (LargeFloat)0,  (LargeFloat)75,  new TimeSpan(0, 0, 830)),
		new Data( 25, (LargeFloat)6000,(LargeFloat)500, (LargeFloat)120,   (LargeFloat)600,  (LargeFloat)0,  (LargeFloat)75,  new TimeSpan(0, 0, 890)),
		new Data( 26, (LargeFloat)7000,(LargeFloat)550, (LargeFloat)125,   (LargeFloat)625,  (LargeFloat)0,  (LargeFloat)80,  new TimeSpan(0, 0, 950)),
		new Data( 27, (LargeFloat)8000,(LargeFloat)600, (LargeFloat)130,   (LargeFloat)650,  (LargeFloat)0,  (LargeFloat)80,  new TimeSpan(0, 0, 1010)),
		new Data( 28, (LargeFloat)9000,(LargeFloat)650, (LargeFloat)135,   (LargeFloat)675,  (LargeFloat)0,  (LargeFloat)80,  new TimeSpan(0, 0, 1070)),
		new Data( 29, (LargeFloat)10000,(LargeFloat)700, (LargeFloat)140,  (LargeFloat)700,  (LargeFloat)0,  (LargeFloat)80,  new TimeSpan(0, 0, 1130)),
		new Data( 30, (LargeFloat)12000,(LargeFloat)750, (LargeFloat)145,  (LargeFloat)725,  (LargeFloat)0,  (LargeFloat)80,  new TimeSpan(0, 0, 1190)),

		new Data(31, (LargeFloat)15000, (LargeFloat)850, (LargeFloat)6,    (LargeFloat)10,   (LargeFloat)380000, (LargeFloat)80, new TimeSpan(0, 0, 20)),
		new Data(32, (LargeFloat)18000, (LargeFloat)950, (LargeFloat)30,   (LargeFloat)40,   (LargeFloat)400000, (LargeFloat)80, new TimeSpan(0, 0, 40)),
		new Data(33, (LargeFloat)24000, (LargeFloat)1050, (LargeFloat)36,  (LargeFloat)60,   (LargeFloat)420000, (LargeFloat)80, new TimeSpan(0, 0, 60)),
		new Data(34, (LargeFloat)33000, (LargeFloat)1150, (LargeFloat)54,  (LargeFloat)90,   (LargeFloat)440000, (LargeFloat)80, new TimeSpan(0, 0, 80)),
		new Data(35, (LargeFloat)45000, (LargeFloat)1250, (LargeFloat)72,  (LargeFloat)120,  (LargeFloat)460000, (LargeFloat)80, new TimeSpan(0, 0, 100)),
	};


	public static Data GetJobInfoData(int id)
	{
		// Returns null only for ids above 35; id 0 or a negative id still throws.
		return id > list.Length ? null : list[id-1];
	}

	public static LargeFloat GetGoldOutput(int id, int level)
	{
		// A job at level 0 or below produces nothing.
		if (level <= 0)
			return 0;

		Data data = list[id - 1];
		// Output is outputBase + outputPerLevel * (level - 1). For job 2 at level 3: 5 + 25 * 2 =
		// 55.
		LargeFloat output = data.outputPerLevel;
		output *= level - 1;
		output += data.outputBase;
		return output;
	}

	public static LargeFloat GetLevelUpCost(int id, int level)
	{
		// -1 marks that no further level-up is possible, not a cost.
		if (level >= MAX_LEVEL)
			return -1;

		Data data = list[id - 1];
		// Cost is costBase + costPerLevel * (level - 1). For job 1 at level 4: 50 + 5 * 3 = 65.
		LargeFloat cost = data.costPerLevel;
		cost *= level - 1;
		cost += data.costBase;
		return cost;
	}

	public class Data
	{
		public int id;
		public LargeFloat costBase;
		public LargeFloat costPerLevel;
		public LargeFloat outputBase;
		public LargeFloat outputPerLevel;
		public LargeFloat autoJobCostInGold;
		public LargeFloat autoJobCostInCash;
		public TimeSpan duration;

		public Data(int id, LargeFloat costBase, LargeFloat costPerLevel, LargeFloat output, LargeFloat outputPerLevel, LargeFloat autoCostGold, LargeFloat autoCostCash, TimeSpan duration)
		{
			this.id = id;
			this.costBase = costBase;
			this.costPerLevel = costPerLevel;
			this.outputBase = output;
			this.outputPerLevel = outputPerLevel;
			
			autoJobCostInGold = autoCostGold;
			// For jobs 1 to 30, the gold auto-job cost passed in (always 0 in the table) is
			// replaced by outputPerLevel * 500; for job 3 that is 50 * 500 = 25000. Jobs 31 and up
			// keep the value from the table.
			if (id <= 30)
				autoJobCostInGold = outputPerLevel * 500;

			autoJobCostInCash = autoCostCash;
			this.duration = duration;
		}
	}
}
