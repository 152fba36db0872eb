using UnityEngine;

/// <summary>
/// Bottom menu: one button and one panel per MenuType, in enum order. A button stays locked until
/// the tutorial that opens it is done or the tutorial unlocks it. Init also starts the menus that
/// nothing else initialises (relic/mixture, weapon/skill, dungeon map).
/// </summary>
public class MenuMgr : Manager<MenuMgr>
{
	public enum MenuType
	{
		Home, DungeonMap, Relic, Shop, Traning, WeaponNSkill, Collection
	}

	/// <summary>
	/// Tutorial that unlocks each button, in MenuType order; Home is never locked.
	/// </summary>
	static readonly TutorialKey[] UNLOCK_KEY =
	{
		TutorialKey.None, TutorialKey.MapDesc, TutorialKey.Reborn, TutorialKey.MineDesc,
		TutorialKey.Training, TutorialKey.Weapon, TutorialKey.Collection
	};

	/// <summary> 하단 버튼, MenuType 순서 (7개) </summary>
	public UIBottomButton[] btns;
	/// <summary> 버튼 위의 새 소식 아이콘, MenuType 순서 (7개) </summary>
	public UINewIcon[] newIcons;

	public HomeMenu homeMenu;
	public RelicNMixtureMenu relicNMixtureMenu;
	public ShopMenu shopMenu;
	public TrainingListCtrl trainingList;
	public WeapoNSkillMgr weaponNSkillMgr;
	public CollectionMenu collectionMenu;

	GameObject[] menus;
	bool[] isLock;
	MenuType activeMenu = MenuType.Home;

	public void Init()
	{
		menus = new GameObject[]
		{
			homeMenu.gameObject, Manager<MapMgr>.Instance.gameObject, relicNMixtureMenu.gameObject, shopMenu.gameObject,
			trainingList.gameObject, weaponNSkillMgr.gameObject, collectionMenu.gameObject
		};

		isLock = new bool[menus.Length];
		for (int i = 0; i < menus.Length; i++)
		{
			isLock[i] = i != (int)MenuType.Home;
			newIcons[i].gameObject.SetActive(false);
		}

		// No other script starts these menus.
		relicNMixtureMenu.Init();
		weaponNSkillMgr.Init();
		Manager<MapMgr>.Instance.Init();

		ActiveMenu(MenuType.Home);
	}

	/// <summary>
	/// Locked until UnlockBtn or until the tutorial that opens it has been completed.
	/// </summary>
	bool IsLock(int index)
	{
		return isLock[index] && !UserData.record.tutorialCondition[(int)UNLOCK_KEY[index]];
	}

	/// <summary>
	/// Bottom button (UnityEvent, index = MenuType). A locked button only shows its lock balloon.
	/// </summary>
	public void OnClickBtn(int index)
	{
		if (IsLock(index))
		{
			btns[index].Pop();
			return;
		}

		ActiveMenu((MenuType)index);
	}

	/// <summary>
	/// Shows the panel of this type and hides the others; the tutorial may open a locked one.
	/// </summary>
	public void ActiveMenu(MenuType type)
	{
		activeMenu = type;

		// Every other panel is hidden first, so its OnDisable runs before the new OnEnable.
		for (int i = 0; i < menus.Length; i++)
		{
			if (i != (int)type)
			{
				menus[i].SetActive(false);
			}
			RefreshBtn(i);
		}
		menus[(int)type].SetActive(true);
		newIcons[(int)type].gameObject.SetActive(false);

		if (type == MenuType.DungeonMap)
		{
			Manager<MapMgr>.Instance.Refresh();
		}
	}

	void RefreshBtn(int index)
	{
		if (IsLock(index))
		{
			btns[index].SetState(UIBottomButton.State.Lock);
		}
		else
		{
			btns[index].SetState(index == (int)activeMenu ? UIBottomButton.State.Selected : UIBottomButton.State.Normal);
		}
	}

	public bool IsActive(MenuType type)
	{
		return activeMenu == type;
	}

	/// <summary>
	/// Shop and collection cover the battle view, so a tap there must not reach the heroes.
	/// </summary>
	public bool IsActiveBigMenu()
	{
		return activeMenu == MenuType.Shop || activeMenu == MenuType.Collection;
	}

	public void RefreshHomeMenu()
	{
		homeMenu.Refresh();
	}

	public void RefreshHomeMenu(float delay)
	{
		homeMenu.Refresh(delay);
	}

	/// <summary>
	/// The icon shows only on a menu that is not open.
	/// </summary>
	public void SetNewIcon(MenuType type, bool isNew)
	{
		newIcons[(int)type].gameObject.SetActive(isNew && activeMenu != type);
	}

	public void UnlockBtn(MenuType type)
	{
		isLock[(int)type] = false;
		RefreshBtn((int)type);
	}
}
