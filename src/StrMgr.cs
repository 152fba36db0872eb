/*
 * Loads a per-language text table from Resources into a lazily created single instance. StrKey
 * values index that table, and the getters add ids or enum values to block start keys. Load also
 * chooses a font and resets the position offset and scale that SetTextConfigure applies to Text
 * components. Audio holds resource path constants for sound clips.
 */
using UnityEngine;
using UnityEngine.UI;

public class StrMgr
{
    private const string TEXT_FILE_NAME_FORMAT = "Text/{0}";
    private const SystemLanguage DEFAULT_LANGUAGE = SystemLanguage.English;
    private const string SAVE_KEY = "SYSTEM_LANG";

    public class Audio
    {
        public const string GET_GOLD = "fx_get_coin";

        public const string BGM_IN_GAME_DEFAULT = "bgm_ingame_default";
        public const string BGM_IN_GAME_BOSS = "bgm_ingame_boss";

        public const string FX_BTN_CLICK = "Btn/btn_select";
        public const string FX_MINE_UPGRADE = "Btn/fx_mine_upgrade";
        public const string FX_WEAPON_UPGRADE = "Btn/fx_weapon_upgrade";
    }


    public static Font font;

    public static Vector3 fontPos;

    public static float fontScale;

    public static SystemLanguage language { get { return _language; } }
    /// <summary>
    /// The language is fixed by GetLanguage when the class is first used.
    /// </summary>
    private static SystemLanguage _language = GetLanguage();
    private string[] strList;

    private static SystemLanguage GetLanguage()
    {
        // Returns Japanese whatever was saved.
        return SystemLanguage.Japanese;
    }

    public static void SetLanguage(SystemLanguage lang)
    {
        Debug.Log(lang);
        // The requested language is saved first. If it differs from what GetLanguage returns, the
        // save is replaced with that value. For example, asking for Korean leaves Japanese saved
        // and active.
        PlayerPrefs.SetInt(SAVE_KEY, (int)lang);
        _language = GetLanguage();
        if (_language != lang)
            PlayerPrefs.SetInt(SAVE_KEY, (int)_language);

    }

    public static void ReLoad()
    {
        // Setting the flag lets Load run past the already-loaded check and reuse the existing
        // instance.
        reloadFlag = true;
        Load();
        reloadFlag = false;
    }

    private static bool reloadFlag = false;
    public static void Load()
    {

        if (reloadFlag == false)
        {
            if (instance != null)
                return;
        }

        fontPos = Vector3.zero;
        fontScale = 1;

        // Each language listed in the first group shares one font, Japanese has its own, and every
        // other language uses the default.
        switch (language)
        {
            case SystemLanguage.Portuguese:
            case SystemLanguage.Russian:
            case SystemLanguage.Spanish:
            case SystemLanguage.Thai:
            case SystemLanguage.Korean:
            case SystemLanguage.English:
            case SystemLanguage.ChineseTraditional:
                font = Resources.Load<Font>("Font/HANYGO250");
                break;
            case SystemLanguage.Japanese:
                font = Resources.Load<Font>("Font/NotoSansCJKjp-Regular");
                break;
            default:
                font = Resources.Load<Font>("Font/H2SA1M");
                break;
        }

        if (reloadFlag == false)
            instance = new StrMgr();

        // The table is "Text/" plus the language name, such as "Text/Japanese".
        string filePath = string.Format(TEXT_FILE_NAME_FORMAT, language);
        TextAsset txtAsset = Resources.Load<TextAsset>(filePath);
        Instance.strList = txtAsset.text.Split('\n');
        for (int i = 0; i < Instance.strList.Length; i++)
        {
            // Empty lines and lines starting with "===" become null rather than being removed, so
            // each line number still equals its StrKey value. "<br>" becomes a real line break.
            if (string.IsNullOrEmpty(Instance.strList[i]) || (Instance.strList[i].Length > 2 && Instance.strList[i].Substring(0, 3).Equals("===")))
                Instance.strList[i] = null;
            else
                Instance.strList[i] = Instance.strList[i].Replace("<br>", "\n"); // 줄 바꿈 문자 변경
        }
    }

    /// <summary>
    /// 텍스트 컴포넌트 폰트 오류 수정
    /// </summary>
    /// <param name="txt"></param>
    public void SetTextConfigure(Text txt)
    {
        txt.font = font;
        // The offset is scaled by the font size before the size is changed. Load resets fontPos to
        // zero and fontScale to 1, so at those values the Text is unchanged.
        txt.transform.localPosition += fontPos * txt.fontSize;
        txt.fontSize = Mathf.FloorToInt(txt.fontSize * fontScale);
    }

    public static StrMgr instance = null;
    public static StrMgr Instance
    {
        get
        {
            if (instance == null)
            {
                // The first access triggers Load, which creates the instance.
                Load();
            }
            return instance;
        }
    }

    private string GetStr(int index)
    {
        // A negative index or one past the table returns null instead of throwing.
        if (index < 0 || strList.Length <= index)
            return null;

        return strList[index];
    }

    public string GetStr(StrKey key)
    {
        return GetStr((int)key);
    }

    public string GetHeroName(HeroType type)
    {
        int startIndex = (int)StrKey.HERO_NAME_START;
        // A hero's name lies at HERO_NAME_START plus its enum value.
        return GetStr(startIndex + (int)type);
    }

    public string GetHeroClassName(HeroType type, HeroGrade grade)
    {
        int startIndex1 = (int)StrKey.HERO_TYPE_START;

        int startIndex2 = (int)StrKey.HERO_GRADE_START;

        // Joins the type string and the grade string with a space. Each comes from its own block.
        return string.Format("{0} {1}", GetStr(startIndex1 + (int)type), GetStr(startIndex2 + (int)grade));
    }
    public string GetSkillName(SkillType type)
    {
        int startIndex = (int)StrKey.SKILL_NAME_START;

        return GetStr(startIndex + (int)type);
    }
    public string GetSkillDesc(SkillType type)
    {
        int startIndex = (int)StrKey.SKILL_DESC_START;

        return GetStr(startIndex + (int)type);
    }

    public string GetWeaponName(int weaponID)
    {
        // Weapon ids start at 1, so id 1 maps to WEAPON_NAME_START itself. The same offset of -1
        // is used by the product, relic, mine auto, collection and mixture getters.
        return GetStr((int)StrKey.WEAPON_NAME_START + weaponID - 1);
    }


    public string GetProductName(int pId)
    {
        int startIndex = (int)StrKey.SHOP_PRODUCT_NAME_START;
        return GetStr(startIndex + pId - 1);
    }

    public string GetProductDesc(int pId)
    {
        int startIndex = (int)StrKey.SHOP_PRODUCT_DESC_START;
        return GetStr(startIndex + pId - 1);
    }

    public string GetRelicName(int id)
    {

        int startIndex = (int)StrKey.RELIC_NAME_START;
        return GetStr(startIndex + id - 1);
    }

    public string GetRelicDesc(int id)
    {
        int startIndex = (int)StrKey.RELIC_DESC_START;
        return GetStr(startIndex + id - 1);
    }

    public string GetRelicDescInCollection(int id)
    {
        int startIndex = (int)StrKey.RELIC_DESC_IN_COL_START;
        return GetStr(startIndex + id - 1);
    }

    public string GetPrologueStr(int index)
    {
        return GetStr((int)StrKey.PROLOGUE_START + index);
    }

    public string GetTutorialStr(int index)
    {
        return GetStr((int)StrKey.TUTORIAL_START + index);
    }

    public string GetHeroTalk(HeroType hType)
    {
        int sIndex = (int)StrKey.TAK_TRAINING_FLAME_START;
        // Each hero owns a block of 15 lines. Unity's integer Random.Range excludes its upper
        // bound, so offsets 0 to 13 are chosen. For hero type 2 the result is the start key plus
        // 30 plus that offset.
        int hIndex = (int)hType * 15;
        int rIndex = Random.Range(0, 14);

        int index = sIndex + hIndex + rIndex;


        return GetStr(index);
    }

    public string GetMineMonTalk()
    {
        // The +1 makes TAK_MINE_END reachable, because the integer upper bound is exclusive.
        int index = Random.Range((int)StrKey.TAK_MINE_START, (int)StrKey.TAK_MINE_END + 1);
        return GetStr(index);
    }

    public string GetMineAutoShopTalk(int id)
    {
        int index = (int)StrKey.TAK_MINE_AUTO_START + id - 1;
        return GetStr(index);
    }

    public string GetAchieveTitle(int index)
    {
        // Achievement indexes are 0-based, unlike the id getters.
        return GetStr((int)StrKey.ACHIEVE_TITLE_START + index);
    }
    public string GetAchieveContent(int index)
    {
        return GetStr((int)StrKey.ACHIEVE_CONTENT_START + index);
    }

    public string GetCollectionName(int id)
    {
        int index = (int)StrKey.COLLECTION_ETC_NAME_START + id - 1;
        return GetStr(index);
    }

    public string GetCollectionDesc(int id)
    {
        int index = (int)StrKey.COLLECTION_ETC_DESC_START + id - 1;
        return GetStr(index);
    }

    public string GetMaxLevelTalk(HeroType type)
    {
        // One line per hero type follows TAK_TRAINING_MAX_START.
        return GetStr((int)StrKey.TAK_TRAINING_MAX_START + (int)type);
    }


    public string GetMixtureName(int id)
    {
        int index = (int)StrKey.MIXTURE_NAME_START + id - 1;
        return GetStr(index);
    }

    public string GetMixtureDesc(int id)
    {
        int index = (int)StrKey.MIXTURE_DESC_START + id - 1;
        return GetStr(index);
    }
}
