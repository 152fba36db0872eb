/*
 * Calls each StrMgr getter over the ids or enum values its callers pass and gathers every result
 * into one list. It then fails if any entry is null or empty, and it checks hero class names for
 * every grade for empty words.
 */
using System;
using System.Collections.Generic;
using Xunit;

// Resources/Text/Japanese.txt, read through the game's own reader.
public class DataFilesTests
{
    [Fact]
    public void EveryStringTheCodeLooksUpIsThere()
    {
        StrMgr str = StrMgr.Instance;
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
            // string.Format with a single argument throws FormatException if a description uses
            // {1} or higher, so a relic description with an extra placeholder fails here.
            got.Add(string.Format(str.GetRelicDesc(id), "1.0"));
        }
        // Achievements are passed as indices from 0 up to the count of AchievementKey values, not
        // as the enum values themselves.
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
            // Split(' ') turns a doubled, leading or trailing space into an empty part, as "A  B"
            // gives "A", "", "B", so this also catches a gap in a class name.
            foreach (HeroGrade g in Enum.GetValues(typeof(HeroGrade)))
                Assert.DoesNotContain("", str.GetHeroClassName(t, g).Split(' '));
        }
        Assert.DoesNotContain(null, got);
        Assert.DoesNotContain("", got);
    }
}
