using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Resources/Text/Japanese.txt and Resources/GameData/ShopProduct.txt, read through the game's own readers.
public class DataFilesTests
{
    [Fact]
    public void EveryStringTheCodeLooksUpIsThere()
    {
        StrMgr str = StrMgr.Instance;
        // Separator slots (X_EMPTY, UI_START) read as null; every other slot up to TUTORIAL_END holds text.
        var separators = new HashSet<int>(Enum.GetNames(typeof(StrKey))
            .Where(n => n.EndsWith("_EMPTY") || n == "UI_START")
            .Select(n => (int)Enum.Parse<StrKey>(n)));
        for (int i = 0; i <= (int)StrKey.TUTORIAL_END; i++)
            Assert.True(separators.Contains(i) == (str.GetStr((StrKey)i) == null), "line " + i);
        // Placeholders only where the code formats: remaining count, mine lock, skill and relic descriptions.
        var formatted = new HashSet<int> { (int)StrKey.GUI_REMAIN_CNT, (int)StrKey.GUI_MINE_LOCK_TAK };
        for (int i = 260; i <= 263; i++) formatted.Add(i);
        for (int i = 629; i <= 648; i++) formatted.Add(i);
        for (int i = 0; i <= (int)StrKey.TUTORIAL_END; i++)
        {
            string s = str.GetStr((StrKey)i);
            if (s == null) continue;
            Assert.Equal(formatted.Contains(i), s.Contains("{0}"));
            Assert.DoesNotContain("\r", s);
            string.Format(s, "7", "8");   // no stray braces
        }
        Assert.Contains("3", string.Format(str.GetStr(StrKey.GUI_REMAIN_CNT), 3));

        // Each getter, over the ids its callers pass.
        var got = new List<string>();
        for (int i = 0; i < 8; i++) got.Add(str.GetPrologueStr(i));
        for (int i = 0; i < 42; i++) got.Add(str.GetTutorialStr(i));
        for (int id = 1; id <= 80; id++) got.Add(str.GetWeaponName(id));
        for (int id = 1; id <= 35; id++) got.Add(str.GetMineAutoShopTalk(id));
        for (int id = 1; id <= 50; id++) { got.Add(str.GetCollectionName(id)); got.Add(str.GetCollectionDesc(id)); }
        for (int id = 1; id <= 12; id++) { got.Add(str.GetMixtureName(id)); got.Add(str.GetMixtureDesc(id)); }
        for (int id = 1; id <= 20; id++)
        {
            got.Add(str.GetRelicName(id)); got.Add(str.GetRelicDescInCollection(id));
            got.Add(string.Format(str.GetRelicDesc(id), "1.0"));
        }
        for (int i = 0; i < Enum.GetValues(typeof(AchievementKey)).Length; i++)
        {
            got.Add(str.GetAchieveTitle(i)); got.Add(str.GetAchieveContent(i));
        }
        foreach (SkillType t in Enum.GetValues(typeof(SkillType)))
        {
            got.Add(str.GetSkillName(t)); got.Add(string.Format(str.GetSkillDesc(t), "1.00", "2.00"));
        }
        foreach (HeroType t in Enum.GetValues(typeof(HeroType)))
        {
            got.Add(str.GetHeroName(t)); got.Add(str.GetMaxLevelTalk(t));
            for (int r = 0; r < 14; r++) got.Add(str.GetStr((StrKey)(543 + (int)t * 15 + r)));   // GetHeroTalk's range
            foreach (HeroGrade g in Enum.GetValues(typeof(HeroGrade)))
                Assert.DoesNotContain("", str.GetHeroClassName(t, g).Split(' '));
        }
        for (int i = 106; i < 128; i++) got.Add(str.GetStr((StrKey)i));   // GetMineMonTalk's range
        Assert.DoesNotContain(null, got);
        Assert.DoesNotContain("", got);
    }

    [Fact]
    public void EveryProductTheShopHandlesIsParsed()
    {
        Environment.SetEnvironmentVariable("GAME_DATA",
            Path.Combine(Path.GetTempPath(), "datafiles-" + Guid.NewGuid().ToString("N")));
        // As ShopMenu.Start reads it: header skipped, lines split on tab and CR.
        string[] lines = Resources.Load<TextAsset>("GameData/ShopProduct").text.Split('\n');
        var products = lines.Skip(1).Select(l => new Product(l.Split('\r', '\t')))
            .ToDictionary(p => p.productID);
        Assert.Equal(new[] { 1, 2, 3, 6, 7, 8, 9, 10, 12, 14, 15, 16, 17, 18 }, products.Keys.OrderBy(k => k));
        var inapp = new Dictionary<int, string> { { 7, "hh_cash_300" }, { 8, "hh_cash_1650" }, { 9, "hh_cash_3350" } };
        foreach (Product p in products.Values)
        {
            if (inapp.ContainsKey(p.productID))
            {
                Assert.Equal(ProductType.Inapp, p.type);
                Assert.Equal(inapp[p.productID], p.inappID);
                Assert.NotNull(ShopMenu.GetInappCostStr(SystemLanguage.Japanese, p.productID));
            }
            else if (p.productID == 10 || p.productID == 16 || p.productID == 17)
            {
                Assert.Equal(ProductType.AD, p.type);
                Assert.True(p.coolTime > TimeSpan.Zero);
            }
            else
            {
                Assert.Equal(ProductType.Cash, p.type);
                Assert.True(p.cashCost > 0);
            }
            Assert.False(string.IsNullOrEmpty(p.iconName));
            Assert.NotNull(StrMgr.Instance.GetProductName(p.productID));
            Assert.NotNull(StrMgr.Instance.GetProductDesc(p.productID));
        }
    }
}
