/// <summary>
/// Tutorial keys with None at zero and StarPoint at ten.
/// </summary>
public enum TutorialKey
{
    None, HeroInfo, UseSkill, MapDesc, MineDesc, MineAuto, Training, Weapon, Reborn, Collection, StarPoint
}
