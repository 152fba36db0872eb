/*
 * Holds a static table of 35 jobs with cost, gold output, automation prices and durations, looked
 * up by 1-based id at array index id-1. Gold output and level-up cost are both linear, base +
 * perLevel*(level-1). Levels at MAX_LEVEL or above have no cost and return -1. Data overrides the
 * gold automation price for low ids with a value derived from per-level output.
 */
using System;
using UnityEngine;
using LitJson;

public static class JobInfo
{
	/// <summary>
	/// This is the level cap used by GetLevelUpCost, which returns -1 at or above it.
	/// </summary>
	public const int MAX_LEVEL = 300;

	/// <summary>
	/// The columns are id, costBase, costPerLevel, outputBase, outputPerLevel, autoCostGold,
	/// autoCostCash and duration. Entries must stay in id order. TimeSpan normalizes seconds beyond
	/// 59, so 650 seconds becomes 10 minutes 50 seconds.
	/// </summary>
	private readonly static Data[] list = new Data[]
	{ 
		new Data(  1, 50,  5,  1,      5,    0,  50,  new TimeSpan(0, 0, 10)),
		new Data(  2, 60,  10, 5,      25,   0,  50,  new TimeSpan(0, 0, 30)),
		new Data(  3, 70,  15, 10,     50,   0,  50,  new TimeSpan(0, 0, 50)),
		new Data(  4, 80,  20, 15,     75,   0,  50,  new TimeSpan(0, 0, 70)),
		new Data(  5, 90,  25, 20,     100,  0,  55,  new TimeSpan(0, 0, 90)),
		new Data(  6, 100, 30, 25,     125,  0,  55,  new TimeSpan(0, 0, 110)),
		new Data(  7, 110, 35, 30,     150,  0,  55,  new TimeSpan(0, 0, 130)),
		new Data(  8, 120, 40, 35,     175,  0,  55,  new TimeSpan(0, 0, 150)),
		new Data(  9, 130, 45, 40,     200,  0,  55,  new TimeSpan(0, 0, 170)),
		new Data( 10, 140, 50, 45,     225,  0,  55,  new TimeSpan(0, 0, 190)),
		new Data( 11, 200, 70, 50,     250,  0,  60,  new TimeSpan(0, 0, 230)),
		new Data( 12, 300, 90, 55,     275,  0,  60,  new TimeSpan(0, 0, 270)),
		new Data( 13, 400, 110, 60,    300,  0,  60,  new TimeSpan(0, 0, 310)),
		new Data( 14, 500, 130, 65,    325,  0,  60,  new TimeSpan(0, 0, 350)),
		new Data( 15, 600, 150, 70,    350,  0,  65,  new TimeSpan(0, 0, 390)),
		new Data( 16, 700, 170, 75,    375,  0,  70,  new TimeSpan(0, 0, 430)),
		new Data( 17, 800, 190, 80,    400,  0,  70,  new TimeSpan(0, 0, 470)),
		new Data( 18, 900, 210, 85,    425,  0,  70,  new TimeSpan(0, 0, 510)),
		new Data( 19, 1000,230, 90,    450,  0,  70,  new TimeSpan(0, 0, 550)),
		new Data( 20, 1100,250, 95,    475,  0,  70,  new TimeSpan(0, 0, 590)),
									   
		new Data( 21, 2000,300, 100,   500,  0,  75,  new TimeSpan(0, 0, 650)),
		new Data( 22, 3000,350, 105,   525,  0,  75,  new TimeSpan(0, 0, 710)),
		new Data( 23, 4000,400, 110,   550,  0,  75,  new TimeSpan(0, 0, 770)),
		new Data( 24, 5000,450, 115,   575,  0,  75,  new TimeSpan(0, 0, 830)),
		new Data( 25, 6000,500, 120,   600,  0,  75,  new TimeSpan(0, 0, 890)),
		new Data( 26, 7000,550, 125,   625,  0,  80,  new TimeSpan(0, 0, 950)),
		new Data( 27, 8000,600, 130,   650,  0,  80,  new TimeSpan(0, 0, 1010)),
		new Data( 28, 9000,650, 135,   675,  0,  80,  new TimeSpan(0, 0, 1070)),
		new Data( 29, 10000,700, 140,  700,  0,  80,  new TimeSpan(0, 0, 1130)),
		new Data( 30, 12000,750, 145,  725,  0,  80,  new TimeSpan(0, 0, 1190)),

		new Data(31, 15000, 850, 6,    10,   380000, 80, new TimeSpan(0, 0, 20)),
		new Data(32, 18000, 950, 30,   40,   400000, 80, new TimeSpan(0, 0, 40)),
		new Data(33, 24000, 1050, 36,  60,   420000, 80, new TimeSpan(0, 0, 60)),
		new Data(34, 33000, 1150, 54,  90,   440000, 80, new TimeSpan(0, 0, 80)),
		new Data(35, 45000, 1250, 72,  120,  460000, 80, new TimeSpan(0, 0, 100)),
	};


	public static Data GetJobInfoData(int id)
	{
		// Returns null for ids above 35. An id of 0 or below is not checked and throws.
		return id > list.Length ? null : list[id-1];
	}

	public static LargeFloat GetGoldOutput(int id, int level)
	{
		// A level of zero or below produces no gold.
		if (level <= 0)
			return 0;

		Data data = list[id - 1];
		// For example, id 1 at level 3 gives 5*(3-1) + 1 = 11.
		LargeFloat output = data.outputPerLevel;
		output *= level - 1;
		output += data.outputBase;
		return output;
	}

	public static LargeFloat GetLevelUpCost(int id, int level)
	{
		// There is no lower bound check here, so level 0 returns costBase minus costPerLevel.
		if (level >= MAX_LEVEL)
			return -1;

		Data data = list[id - 1];
		// For example, id 2 at level 10 gives 10*9 + 60 = 150.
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
			// For ids up to JobData.BUY_JOB_MAX, the table's autoCostGold value is replaced by
			// outputPerLevel*500. If id 1 falls in that range, its price is 5*500 = 2500.
			if (id <= JobData.BUY_JOB_MAX)
				autoJobCostInGold = outputPerLevel * 500;

			autoJobCostInCash = autoCostCash;
			this.duration = duration;
		}
	}
}
