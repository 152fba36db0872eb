/*
 * Copies the live UserData into a SaveData tree, writes it as JSON and stores it under one
 * PlayerPrefs key. Loading runs the other way: UserData is reset to defaults, the JSON is parsed
 * back into SaveData, and Apply copies each part into the live objects before the load is marked
 * complete. The static constructor registers converters so DateTime and LargeFloat survive the
 * round trip. The SendLog methods pass game events to GoogleAnalyticsV4, and the record's event
 * data decides which of them are sent only once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

/// <summary>
/// 저장과 불러오기: the whole UserData as one LitJson string in PlayerPrefs (SAVE_KEY). Saving does
/// not flush; callers call PlayerPrefs.Save. Also sends the analytics events.
/// </summary>
public class SaveNLoader : Manager<SaveNLoader>
{
    /// <summary>
    /// Every save overwrites this one key. If the key is changed, existing saves are no longer
    /// found and LoadLocalData starts a new game.
    /// </summary>
    private const string SAVE_KEY = "SAVE_DATA";

    public GameObject loadingFxObj;
    public GoogleAnalyticsV4 googleAnalytics;

    /// <summary>
    /// A static constructor runs before the class is first used, so the converters are in place
    /// before any ToJson or ToObject call here.
    /// </summary>
    static SaveNLoader()
    {
        // LitJson writes DateTime to the second only; the round-trip form keeps every tick.
        JsonMapper.RegisterExporter<DateTime>((d, w) => w.Write(d.ToString("o", CultureInfo.InvariantCulture)));
        // RoundtripKind keeps the Kind written by the "o" format, so a UTC time loads back as UTC
        // instead of being shifted to local time.
        JsonMapper.RegisterImporter<string, DateTime>(s => DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
        // A LargeFloat is written as the string from Str and read back through LargeFloat's string
        // conversion.
        JsonMapper.RegisterExporter<LargeFloat>((v, w) => w.Write(Str(v)));
        JsonMapper.RegisterImporter<string, LargeFloat>(s => (LargeFloat)s);
    }

    void Start()
    {
        // Keeps this manager alive across scene loads, such as the Main reload in
        // OnResultLoadPopup.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Plain copy of UserData for LitJson: big numbers written as strings, 2-D arrays flattened, times as
    /// DateTime or TimeSpan ticks.
    /// </summary>
    public class SaveData
    {
        public class Training
        {
            public int level;
            public bool isAuto;
            public bool isActive;
            public DateTime getExpTime;
            public DateTime autoEndTime;
            public DateTime lastCheckTime;
        }

        public class Skill
        {
            public SkillType type;
            public SkillState state;
            public int level;
            public DateTime reloadTime;
        }

        public class Relic
        {
            public int ID;
            public int level;
        }

        /// <summary>
        /// The weapon is kept only as id and level. Apply rebuilds the HeroData from heroId and
        /// loads these two values into it.
        /// </summary>
        public class Hero
        {
            public int heroId;
            public int level;
            public LargeFloat curExp;
            public Training training;
            public Skill skill;
            public int weaponId;
            public int weaponLevel;
        }

        public class Job
        {
            public int id;
            public int level;
            public MineState state;
            public bool isAuto;
            public bool isActive;
            public DateTime endTime;
            public DateTime escapeTime;
        }

        /// <summary>
        /// One entry per TreasureBox. A null box stays a null entry, so the indices line up on
        /// load.
        /// </summary>
        public class Treasure
        {
            public MapPoint point;
            public bool isShow;
            public int type;
        }

        /// <summary>
        /// Record.buffs holds three of these in a fixed order: double speed, auto skill, smart
        /// path.
        /// </summary>
        public class Buff
        {
            public int iconIndex;
            public DateTime endTime;
        }

        public class Record
        {
            public int currentFloor;
            public int currentStage;
            public int rebornCount;
            public int maximumFloor;
            public int secomCount;
            public LargeFloat monsterKillCount;
            public LargeFloat cumulativeBoxCnt;
            public LargeFloat totalMonsterKillCount;
            public LargeFloat maximumMonsterKillCount;
            public LargeFloat totalBossKillCount;
            /// <summary>
            /// The 2-D record.map is flattened row by row by Flat. Unflat restores the shape from
            /// the live array's column count.
            /// </summary>
            public MapData[] map;
            public MapPoint playerPosition;
            public MapPoint lastPlayerPosition;
            public MapPoint bossPosition;
            public Treasure[] treasures;
            public WarpGate[] warpGates;
            public List<MapPoint> movingRoute;
            public bool isEventOn;
            public bool isAutoRoute;
            public MonsterData[] monData;
            public string[] lastKillMonster;
            public DateTime startTime;
            public DateTime lastUpdatePlayTime;
            /// <summary>
            /// Both values are TimeSpan ticks (10,000,000 per second). Apply turns them back with
            /// new TimeSpan.
            /// </summary>
            public long playTime;
            public long bossTime;
            public bool[] tutorialCondition;
            public long adCountBoss;
            public long adCountSpeed;
            public long adCountAutoSkill;
            public AchievementData achieveData;
            public Buff[] buffs;
            public AnalyticsEventData eventData;
            /// <summary>
            /// JSON object keys are strings, so the int product ids are stored as invariant
            /// strings, for example 18 as "18".
            /// </summary>
            public Dictionary<string, int> shopItemCount;
        }

        public LargeFloat gold, star, cash, maxGold, totalGold, totalStar;
        public DateTime goldMultipleEndTime;
        public Hero[] heroes;
        public LargeFloat topAtk;
        public Record record;
        public Job[] jobs;
        public Relic[] relics;
        public int nextRelicID;
        /// <summary>
        /// Both hero and weapon collections come from 2-D arrays and are flattened. The boss and
        /// relic collections are plain arrays.
        /// </summary>
        public bool[] heroCollection;
        public bool[] bossCollection;
        public bool[] weaponCollection;
        public bool[] relicCollection;
        public LargeFloat[] etcCount;
        public Dictionary<string, int> items;
        public bool[] coupons;
    }

    /// <summary>
    /// The "R" format with the invariant culture writes a double that parses back to the same
    /// value, in any locale: 0.1 is written as "0.1", never "0,1".
    /// </summary>
    static string Str(LargeFloat value)
    {
        return value.value.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Iterating a 2-D array with foreach visits it row by row with the last index fastest, so
    /// [a,b,c; d,e,f] becomes a,b,c,d,e,f.
    /// </summary>
    static T[] Flat<T>(T[,] flags)
    {
        T[] list = new T[flags.Length];
        int n = 0;
        foreach (T flag in flags)
            list[n++] = flag;
        return list;
    }

    /// <summary>
    /// Writes into the existing array rather than replacing it: element i goes to row i / cols,
    /// column i % cols. With 3 columns, index 4 lands at [1,1]. Saved entries beyond the array are
    /// dropped, missing ones keep their defaults, and a null list leaves the array untouched.
    /// </summary>
    static void Unflat<T>(T[] list, T[,] flags)
    {
        if (list == null)
            return;
        int cols = flags.GetLength(1);
        for (int i = 0; i < list.Length && i < flags.Length; i++)
            flags[i / cols, i % cols] = list[i];
    }

    /// <summary>
    /// Copies only the shorter of the two lengths into the existing target. Extra saved values are
    /// dropped, missing ones keep their defaults, and a null source changes nothing.
    /// </summary>
    static void Copy<T>(T[] from, T[] to)
    {
        if (from != null)
            Array.Copy(from, to, Math.Min(from.Length, to.Length));
    }

    static SaveData.Buff Buff(BuffItem buff)
    {
        return new SaveData.Buff { iconIndex = buff.iconIndex, endTime = buff.endTime };
    }

    /// <summary>
    /// Writes into the live BuffItem instead of replacing it.
    /// </summary>
    static void Buff(SaveData.Buff saved, BuffItem buff)
    {
        buff.iconIndex = saved.iconIndex;
        buff.endTime = saved.endTime;
    }

    /// <summary>
    /// Arrays such as warpGates, monData, tutorialCondition, the boss and relic collections,
    /// etcCount and coupons are assigned directly, not copied. Their contents are serialized as
    /// they stand when ToJson runs.
    /// </summary>
    public void SaveToLocalDrive()
    {
        SaveData s = new SaveData();
        MoneyData money = UserData.money;
        s.gold = money.Gold;
        s.star = money.Star;
        s.cash = money.Cash;
        s.maxGold = money.MaxGold;
        s.totalGold = money.TotalGold;
        s.totalStar = money.TotalStar;
        s.goldMultipleEndTime = money.GoldMultipleEndTime;

        HeroData[] heroList = UserData.heroses.list;
        // One entry per hero slot, in list order; Apply restores them by index.
        s.heroes = new SaveData.Hero[heroList.Length];
        for (int i = 0; i < heroList.Length; i++)
        {
            HeroData hero = heroList[i];
            TrainingData t = hero.training;
            s.heroes[i] = new SaveData.Hero
            {
                heroId = hero.heroId,
                level = hero.level,
                curExp = hero.curExp,
                training = new SaveData.Training { level = t.level, isAuto = t.IsAuto, isActive = t.IsActive, getExpTime = t.getExpTime, autoEndTime = t.autoEndTime, lastCheckTime = t.lastCheckTime },
                skill = new SaveData.Skill { type = hero.skill.type, state = hero.skill.state, level = hero.skill.level, reloadTime = hero.skill.reloadTime },
                weaponId = hero.weapon.id,
                weaponLevel = hero.weapon.level,
            };
        }
        s.topAtk = UserData.heroses.topAtk;

        RecordData record = UserData.record;
        SaveData.Record r = s.record = new SaveData.Record();
        r.currentFloor = record.currentFloor;
        r.currentStage = record.currentStage;
        r.rebornCount = record.rebornCount;
        r.maximumFloor = record.maximumFloor;
        r.secomCount = record.secomCount;
        r.monsterKillCount = record.monsterKillCount;
        r.cumulativeBoxCnt = record.cumulativeBoxCnt;
        r.totalMonsterKillCount = record.totalMonsterKillCount;
        r.maximumMonsterKillCount = record.maximumMonsterKillCount;
        r.totalBossKillCount = record.totalBossKillCount;
        r.map = Flat(record.map);
        r.playerPosition = record.playerPosition;
        r.lastPlayerPosition = record.lastPlayerPosition;
        r.bossPosition = record.bossPosition;
        // A null treasure array stays null in the save, and Apply then keeps the default
        // treasures.
        if (record.treasures != null)
        {
            r.treasures = new SaveData.Treasure[record.treasures.Length];
            for (int i = 0; i < r.treasures.Length; i++)
            {
                TreasureBox box = record.treasures[i];
                if (box != null)
                    r.treasures[i] = new SaveData.Treasure { point = box.point, isShow = box.isShow, type = box.type };
            }
        }
        r.warpGates = record.warpGates;
        r.movingRoute = record.movingRoute;
        r.isEventOn = record.isEventOn;
        r.isAutoRoute = record.isAutoRoute;
        r.monData = record.monData;
        r.lastKillMonster = record.lastKillMonster.ToArray();
        r.startTime = record.startTime;
        r.lastUpdatePlayTime = record.lastUpdatePlayTime;
        r.playTime = record.playTime.Ticks;
        r.bossTime = record.bossTime.Ticks;
        r.tutorialCondition = record.tutorialCondition;
        r.adCountBoss = record.adCountBoss;
        r.adCountSpeed = record.adCountSpeed;
        r.adCountAutoSkill = record.adCountAutoSkill;
        r.achieveData = record.achieveData;
        // Apply relies on exactly three entries in this order; with any other count, no buff is
        // restored.
        r.buffs = new SaveData.Buff[] { Buff(record.buffDoubleSpeed), Buff(record.buffAutoSkill), Buff(record.buffSmartPath) };
        r.eventData = record.eventData;
        // Keys are written with the invariant culture so that int.Parse in Apply reads them back.
        r.shopItemCount = new Dictionary<string, int>();
        foreach (KeyValuePair<int, int> pair in record.GetShopItemCountAll())
            r.shopItemCount.Add(pair.Key.ToString(CultureInfo.InvariantCulture), pair.Value);

        List<Job> jobs = UserData.job.allList;
        s.jobs = new SaveData.Job[jobs.Count];
        for (int i = 0; i < jobs.Count; i++)
        {
            Job job = jobs[i];
            s.jobs[i] = new SaveData.Job { id = job.id, level = job.level, state = job.state, isAuto = job.IsAuto, isActive = job.IsActive, endTime = job.endTime, escapeTime = job.escapeTime };
        }

        List<RelicData.Relic> relics = UserData.relic.list;
        s.relics = new SaveData.Relic[relics.Count];
        for (int i = 0; i < relics.Count; i++)
            s.relics[i] = new SaveData.Relic { ID = relics[i].relicID, level = relics[i].level };
        // Saved beside the list and restored through SetNextRelicID on load.
        s.nextRelicID = UserData.relic.NextRelicID;

        Collection.CollectionData collection = UserData.collection;
        s.heroCollection = Flat(collection.hero.isComplete);
        s.bossCollection = collection.boss.isComplete;
        s.weaponCollection = Flat(collection.weapon.isComplete);
        s.relicCollection = collection.relic.isComplete;
        s.etcCount = collection.etc.count;

        s.items = UserData.itemData.items;
        s.coupons = UserData.coupon.isUsed;

        // SetString replaces the previous JSON string stored under SAVE_KEY.
        PlayerPrefs.SetString(SAVE_KEY, JsonMapper.ToJson(s));
    }

    /// <summary>
    /// Fills UserData from the saved game, or a new game when nothing is saved, and marks it loaded.
    /// isTitle: called from the title (true) or the reborn reload (false); both read the same local save.
    /// </summary>
    public void LoadLocalData(bool isTitle)
    {
        // Apply only overwrites or adds to what the save contains, so this reset decides what
        // every missing part looks like. On a new game it is the whole state.
        UserData.SetDefault();

        // A missing or empty string means no save, and the defaults stand as a new game. A string
        // LitJson cannot parse throws out of here before the load is marked complete.
        string json = PlayerPrefs.GetString(SAVE_KEY, null);
        if (!string.IsNullOrEmpty(json))
            Apply(JsonMapper.ToObject<SaveData>(json));

        // Reached both after a restore and on a new game.
        UserData.SetLoadComple(true);
    }

    void Apply(SaveData s)
    {
        UserData.money.Load(s.gold, s.star, s.cash, s.maxGold, s.totalGold, s.totalStar, s.goldMultipleEndTime);

        if (s.heroes != null)
        {
            HeroData[] heroList = UserData.heroses.list;
            // Stops at the shorter of the saved and live hero counts. Each restored slot gets a
            // fresh HeroData built from the saved heroId; slots with no saved entry keep their
            // defaults.
            for (int i = 0; i < s.heroes.Length && i < heroList.Length; i++)
            {
                SaveData.Hero saved = s.heroes[i];
                HeroData hero = heroList[i] = new HeroData(saved.heroId);
                hero.level = saved.level;
                hero.curExp = saved.curExp;
                hero.training.Load(saved.training);
                hero.skill.Load(saved.skill);
                hero.weapon.Load(saved.weaponId, saved.weaponLevel);
            }
        }
        UserData.heroses.topAtk = s.topAtk;

        SaveData.Record r = s.record;
        RecordData record = UserData.record;
        record.currentFloor = r.currentFloor;
        record.currentStage = r.currentStage;
        record.rebornCount = r.rebornCount;
        record.maximumFloor = r.maximumFloor;
        record.secomCount = r.secomCount;
        record.monsterKillCount = r.monsterKillCount;
        record.cumulativeBoxCnt = r.cumulativeBoxCnt;
        record.totalMonsterKillCount = r.totalMonsterKillCount;
        record.maximumMonsterKillCount = r.maximumMonsterKillCount;
        record.totalBossKillCount = r.totalBossKillCount;
        // Fills the default map in place, so its size comes from SetDefault.
        Unflat(r.map, record.map);
        record.playerPosition = r.playerPosition;
        record.lastPlayerPosition = r.lastPlayerPosition;
        record.bossPosition = r.bossPosition;
        if (r.treasures != null)
        {
            // Each box is rebuilt from its point. Null entries stay null.
            record.treasures = new TreasureBox[r.treasures.Length];
            for (int i = 0; i < r.treasures.Length; i++)
            {
                SaveData.Treasure box = r.treasures[i];
                if (box != null)
                    record.treasures[i] = new TreasureBox(box.point) { isShow = box.isShow, type = box.type };
            }
        }
        record.warpGates = r.warpGates;
        // A null route becomes an empty list.
        record.movingRoute = r.movingRoute ?? new List<MapPoint>();
        record.isEventOn = r.isEventOn;
        record.isAutoRoute = r.isAutoRoute;
        record.monData = r.monData;
        // A null or missing array gives an empty queue. Otherwise the saved order becomes the
        // queue order again.
        record.lastKillMonster = new Queue<string>(r.lastKillMonster ?? new string[0]);
        record.startTime = r.startTime;
        record.lastUpdatePlayTime = r.lastUpdatePlayTime;
        record.playTime = new TimeSpan(r.playTime);
        record.bossTime = new TimeSpan(r.bossTime);
        // Replaced only when saved; otherwise the defaults from SetDefault stay.
        if (r.tutorialCondition != null)
            record.tutorialCondition = r.tutorialCondition;
        record.adCountBoss = r.adCountBoss;
        record.adCountSpeed = r.adCountSpeed;
        record.adCountAutoSkill = r.adCountAutoSkill;
        // The achievement arrays are copied element by element into the default arrays, so their
        // lengths stay as SetDefault made them.
        if (r.achieveData != null)
        {
            Copy(r.achieveData.complete, record.achieveData.complete);
            Copy(r.achieveData.send, record.achieveData.send);
            Copy(r.achieveData.progress, record.achieveData.progress);
        }
        // All three buffs are restored only when exactly three entries are present, matching the
        // order written in SaveToLocalDrive.
        if (r.buffs != null && r.buffs.Length == 3)
        {
            Buff(r.buffs[0], record.buffDoubleSpeed);
            Buff(r.buffs[1], record.buffAutoSkill);
            Buff(r.buffs[2], record.buffSmartPath);
        }
        record.eventData.Assign(r.eventData);
        // Each key is parsed back to an int. A key that is not a number makes int.Parse throw, and
        // two keys that parse to the same id, such as "18" and "018", make Add throw.
        Dictionary<int, int> shopItemCount = new Dictionary<int, int>();
        if (r.shopItemCount != null)
            foreach (KeyValuePair<string, int> pair in r.shopItemCount)
                shopItemCount.Add(int.Parse(pair.Key, CultureInfo.InvariantCulture), pair.Value);
        record.LoadShopItemCount(shopItemCount);

        // Saved jobs are appended to allList as it stands after SetDefault, in their saved order.
        if (s.jobs != null)
        {
            foreach (SaveData.Job saved in s.jobs)
            {
                Job job = new Job(saved.id);
                job.level = saved.level;
                job.state = saved.state;
                job.IsAuto = saved.isAuto;
                job.IsActive = saved.isActive;
                job.endTime = saved.endTime;
                job.escapeTime = saved.escapeTime;
                UserData.job.allList.Add(job);
            }
        }

        // These three calls come after every saved relic is added, so they work on the whole
        // loaded list.
        if (s.relics != null)
        {
            foreach (SaveData.Relic saved in s.relics)
                UserData.relic.list.Add(new RelicData.Relic(saved));
        }
        UserData.relic.SetNextRelicID(s.nextRelicID);
        UserData.relic.CehckDuplication();
        UserData.relic.UpdateRelicValue();

        Collection.CollectionData collection = UserData.collection;
        // The flattened arrays are written back into the default 2-D arrays by Unflat. The others
        // are copied up to the shorter length.
        Unflat(s.heroCollection, collection.hero.isComplete);
        Copy(s.bossCollection, collection.boss.isComplete);
        Unflat(s.weaponCollection, collection.weapon.isComplete);
        Copy(s.relicCollection, collection.relic.isComplete);
        Copy(s.etcCount, collection.etc.count);

        // The item dictionary is replaced whole, and only when the save has one.
        if (s.items != null)
            UserData.itemData.items = s.items;
        Copy(s.coupons, UserData.coupon.isUsed);
    }

    /// <summary>
    /// Answer to the load popup: OK loads the saved game again and restarts the main scene, as the
    /// reborn reload does; any other close keeps the game as it is.
    /// </summary>
    public void OnResultLoadPopup(bool isLoad)
    {
        // Any answer but OK returns here, leaving the running game untouched.
        if (!isLoad)
            return;

        // UserData is reset and refilled from PlayerPrefs, so any progress since the last
        // SaveToLocalDrive is lost. The scene named "Main" is then loaded again.
        LoadLocalData(false);
        Application.LoadLevel("Main");
    }

    public void SendLogStageClear(int rebornCount, int floor)
    {
        // The label reads, for example, "Reborn 2 Floor 15", with an event value of 1.
        googleAnalytics.LogEvent("InGame", "StageClear", string.Format("Reborn {0} Floor {1}", rebornCount, floor), 1);
    }

    /// <summary>
    /// A promotion to a grade is sent once: the first without any reborn, the first at all, and the
    /// four heroes all GrandMaster.
    /// </summary>
    public void SendLogPromotion(int rebornCount, HeroGrade grade)
    {
        // Beginner never logs anything.
        if (grade == HeroGrade.Beginner)
            return;

        // NoRebornFirst needs rebornCount 0 as well as a true answer from the event data. The
        // "First" event below is checked on its own and can be sent in the same call.
        if (rebornCount == 0 && UserData.record.eventData.CheckNoRebornHeroPromotion(grade))
            googleAnalytics.LogEvent("Promotion", "NoRebornFirst", grade.ToString(), 1);
        if (UserData.record.eventData.CheckFirstHeroPromotion(grade))
            googleAnalytics.LogEvent("Promotion", "First", string.Format("{0} Reborn {1}", grade, rebornCount), 1);

        if (grade == HeroGrade.GrandMaster)
        {
            // The summed grade must equal four times GrandMaster's value. Because of the &&
            // short-circuit, the event-data check is only called once that holds.
            if (UserData.heroses.GetTotalGrade() == 4 * (int)HeroGrade.GrandMaster && UserData.record.eventData.CheckAllHeroPromotionComplete())
                googleAnalytics.LogEvent("Promotion", "AllGrandMaster", string.Format("Reborn {0}", rebornCount), 1);
        }
    }

    public void SendLogFirstBuy(AnalyticsEventData.EventType type)
    {
        // Logged only when the event data reports this type as a first purchase.
        if (UserData.record.eventData.CheckFirstBuyShopItem(type))
            googleAnalytics.LogEvent("Shop", "FirstBuy", type.ToString(), 1);
    }

    public void SendLogSpeedADCount(long count)
    {
        // The count is sent as the event value, under the label "Count".
        googleAnalytics.LogEvent("AD", "SpeedAD", "Count", count);
    }

    public void SendLogBossADCount(long count)
    {
        // Same as SendLogSpeedADCount, but under the "BossAD" action.
        googleAnalytics.LogEvent("AD", "BossAD", "Count", count);
    }
}
