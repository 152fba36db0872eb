/*
 * Gives named access to sprites through two ResourceLibrary caches. Most categories share one
 * library rooted at "Img/" and reach their subfolders through format strings, while map sprites
 * come from a separate library rooted at "Img/Map/". The object is kept across scene loads.
 */
using UnityEngine;

public class SpriteMgr : Manager<SpriteMgr> {
    private const string BASE_PATH = "Img/";
    private const string RELIC_PATH = "Relic/{0}";
    private const string FACE_PATH = "HeroFace/{0}";
    private const string SKILL_PATH = "Skill/{0}";
    private const string WEAPON_PATH = "Weapons/{0}";
    private const string SHOP_PATH = "ShopIcon/{0}";
    private const string FACE_ICON_FORMAT = "{0}_{1}_icon";
    private const string MAP_PATH = BASE_PATH + "Map/";
    private const string MIXTURE_PATH = "MixtureIcons/{0}";
    private const string ETC_PATH = "Etc/{0}";

    private ResourceLibrary<Sprite> library;
    private ResourceLibrary<Sprite> mapLibrary;

    public Material grayScaleMagerial;

    /// <summary>
    /// The general library is built with 20 and BASE_PATH, and the map library with 12 and
    /// MAP_PATH, so map names are passed bare.
    /// </summary>
    public SpriteMgr() {
        library = new ResourceLibrary<Sprite>(20, BASE_PATH);
        mapLibrary = new ResourceLibrary<Sprite>(12, MAP_PATH);
    }

    /// <summary>
    /// DontDestroyOnLoad keeps this manager and its cached sprites alive when a new scene loads.
    /// </summary>
    void Start() {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The path is relative to "Img/", with no category folder added.
    /// </summary>
    public Sprite GetSprite(string filePath) {
        return library.GetItem(filePath);
    }

    public Sprite GetRelicIcon(string spriteName) {
        return library.GetItem(string.Format(RELIC_PATH, spriteName));
    }

    public Sprite GetShopIcon(string spriteName) {
        return library.GetItem(string.Format(SHOP_PATH, spriteName));
    }
    
    private Sprite GetHeroIcon(string spriteName) {
        return library.GetItem(string.Format(FACE_PATH, spriteName));
    }
    
    public Sprite GetWeaponIcon(string iconName) {
        return library.GetItem(string.Format(WEAPON_PATH, iconName));
    }

    /// <summary>
    /// Builds "{type}_{grade}_icon" from the enum names and looks it up under "HeroFace/".
    /// </summary>
    public Sprite GetHeroIcon(HeroType type, HeroGrade grade) {
        return GetHeroIcon(string.Format(FACE_ICON_FORMAT, type, grade));
    }

    public Sprite GetSkillIcon(string spriteName) {
        return library.GetItem(string.Format(SKILL_PATH, spriteName));
    }

    /// <summary>
    /// Uses the separate map library, so the name resolves under "Img/Map/".
    /// </summary>
    public Sprite GetMapSprite(string spriteName) {
        return mapLibrary.GetItem(spriteName);
    }

    public Sprite GetMixtureIcon(string spriteName) {
        return library.GetItem(string.Format(MIXTURE_PATH, spriteName));
    }

    public Sprite GetEtcIcon(string spriteName) {
        return library.GetItem(string.Format(ETC_PATH, spriteName));
    }
}
