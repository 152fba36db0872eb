// The scenes the scripts load by name (Title, Main, Loading), built the way the editor's scene files held
// them: one object per manager or view, every empty serialized reference filled with a blank placeholder
// (Builder), and a short table for what a blank fill cannot know.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// Arrays the code indexes by a constant or an enum: their size, or their values, by "Type.field".
	static readonly Dictionary<string, object> Arrays = new Dictionary<string, object> {
		{ "HeroMgr.heroses", 4 }, { "StageMgr.stage", 2 }, { "MonsterMgr.transPos", 4 }, { "MenuMgr.btns", 7 },
		{ "MenuMgr.newIcons", 7 }, { "EventMgr.layer", 3 }, { "CollectionMenu.subContent", 5 }, { "CollectionMenu.btns", 6 },
		{ "HeroInfoPopup.heroStatus", 4 }, { "VictoryView.heroAni", 4 }, { "VictoryView.objText", 2 }, { "SleepEventPop.objs", 3 },
		{ "RelicNMixtureMenu.tabBtns", 2 }, { "CatchEventPopup.objs", 2 }, { "LocalUIImage.imgs", 3 }, { "Stage.spriteDoor", 4 },
		{ "UIHeroStatus.icons", 4 }, { "TrainingListItem.typeIcons", 4 }, { "HomeListItem.upgradeBtns", 3 },
		{ "HeroAniCtrl.aniFXBg", 1 }, { "ScrollBg.bgs", 2 }, { "ScrollStar.bgs", 2 }, { "ScrollBg.sprites", 2 },
		{ "MineHitFX.spriteParticle", 4 }, { "StageSelectView.normalBtnSprite", 2 }, { "StageSelectView.bossBtnSprite", 2 },
		{ "UISpriteAni.ani01", 1 }, { "UISpriteAni.ani02", 1 }, { "UISpriteAni.playTime", new[] { 1f, 1f } },
		{ "UISpriteAni.clipNames", new[] { "Idle", "LevelUp" } },
		{ "HeroCollection.flameHero", 4 }, { "HeroCollection.forestHero", 4 }, { "HeroCollection.lightHero", 4 },
		{ "HeroCollection.waterHero", 4 }, { "BossCollection.frames", RecordData.MAX_FLOOR }, { "WeaponCollection.balloons", 3 },
		{ "MixItem.parts", 3 }, { "UIParts.objs", 2 },
	};

	// Parts the code takes from an object with GetComponent, by its type or by "Type.field" that holds it.
	static readonly Dictionary<string, Type> Companions = new Dictionary<string, Type> {
		{ "tk2dSpriteAnimator", typeof(tk2dSprite) }, { "SkillButton", typeof(Button) }, { "DamageTxtFX", typeof(Text) },
		{ "DebuffIconBase", typeof(tk2dSprite) }, { "SystemMsgText", typeof(Text) }, { "UIOnOffImage", typeof(Image) }, { "EventMgr.layer", typeof(Canvas) },
		{ "CatchEventPopup.objs", typeof(Image) },
		{ "StageSelectView.btnDirUp", typeof(ImageTwinkle) }, { "StageSelectView.btnDirDown", typeof(ImageTwinkle) },
		{ "StageSelectView.btnDirLeft", typeof(ImageTwinkle) }, { "StageSelectView.btnDirRight", typeof(ImageTwinkle) },
	};

	// Children that pools and lists are built from: under the object itself ("Type") or under the
	// object a field holds ("Type.field"), with their component and how many.
	static readonly Dictionary<string, (Type, int)[]> Pools = new Dictionary<string, (Type, int)[]> {
		{ "CoinMgr", new[] { (typeof(Coin), 30) } }, { "MonsterMgr.monsterSet", new[] { (typeof(MonsterCtrl), 6) } },
		{ "DisplayText.goldTextSet", new[] { (typeof(GoldTxtFX), 10) } }, { "SkillButtonMgr", new[] { (typeof(SkillButton), 4) } },
		{ "SkillFxMgr", new[] { (typeof(SkillFx), 8) } }, { "RunawayDustMgr.dustSet", new[] { (typeof(tk2dSpriteAnimator), 4) } },
		{ "EventMgr", new[] { (typeof(TrainingEvent), 3), (typeof(PromotionEvent), 3) } },
		{ "PromotionEvent.starSet", new[] { (typeof(UIOnOffImage), 4) } },
	};

	// The component a GameObject field must carry, or the class behind a field of a base type, by "Type.field".
	static readonly Dictionary<string, Type> Kinds = new Dictionary<string, Type> {
		{ "DamageTxtMgr.txtPrefab", typeof(DamageTxtFX) }, { "SystemMsgMgr.sampleText", typeof(SystemMsgText) },
		{ "UISkillRemainTimerMgr.prefab", typeof(UISkillRemainTimer) }, { "TrainingListCtrl.sampleItem", typeof(TrainingListItem) },
		{ "SkillMgr.skillItemPrefab", typeof(SkillItem) }, { "WeaponMgr.weaponItemPrefab", typeof(WeaponItem) },
		{ "DebuffIconBtnMgr.prefab", typeof(DebuffIconBtn) }, { "HomeMenu.sampleItem", typeof(HomeListItem) },
		{ "RelicMenu.sampleItem", typeof(RelicItem) }, { "MixtureMenu.sampleItem", typeof(MixItem) }, { "ShopMenu.sampleItem", typeof(ShopItem) },
		{ "UIHeroStatus.heroPrefab", typeof(HeroAniCtrl) }, { "RebornEvent.heroSample", typeof(HeroAniCtrl) },
	};

	// Prefabs: templates the code only copies, kept off screen as the editor's assets were, by "Type.field".
	static readonly HashSet<string> Prefabs = new HashSet<string> {
		"DamageTxtMgr.txtPrefab", "DebuffIconBtnMgr.prefab", "UISkillRemainTimerMgr.prefab", "TrainingListCtrl.sampleItem",
		"UIHeroStatus.heroPrefab", "RebornEvent.heroSample",
	};

	// Fields the code fills itself when it makes the object they point at: left empty.
	static readonly HashSet<string> Handed = new HashSet<string> { "TutorialMgr.trainingItem" };

	// The fixed labels of the windows, title first.
	static readonly Dictionary<PopupType, StrKey[]> Labels = new Dictionary<PopupType, StrKey[]> {
		{ PopupType.Menu, new[] { StrKey.GUI_MENU, StrKey.GUI_ACHIEVEMENTS, StrKey.GUI_SETTING, StrKey.GUI_RECORD } },
		{ PopupType.Setting, new[] { StrKey.GUI_SETTING, StrKey.GUI_CLOUD_SAVE, StrKey.GUI_CLOUD_LOAD, StrKey.GUI_BGM, StrKey.GUI_EFX } },
		{ PopupType.Record, new[] { StrKey.GUI_RECORD, StrKey.GUI_STATISTICS, StrKey.GUI_CRI_MULTIPLIER, StrKey.GUI_CRI_CHANCE,
			StrKey.GUI_GOLD_GAINED, StrKey.GUI_TOTAL_CUMULATIVE_GOLD, StrKey.GUI_TOTAL_MONSTER_KILLS, StrKey.GUI_TOTAL_BOSS_KILLS,
			StrKey.GUI_TOP_LEVEL, StrKey.GUI_TOTAL_CUMULATIVE_LEVEL, StrKey.GUI_TOP_ATK, StrKey.GUI_CUMULATIVE_REINCARNATION,
			StrKey.GUI_HERO_SOULS, StrKey.GUI_NUMBER_OF_RELIC, StrKey.GUI_TOTAL_PLAY_TIME, StrKey.GUI_BOXES_FOUND,
			StrKey.GUI_RECENT_ENCOUNTER_MONSTER } },
	};

	// PopupType order, with the class that serves each popup.
	static readonly Type[] Popups = {
		typeof(GetRelicPopup), typeof(RebornPopup), typeof(PopupWindow), typeof(RecordPop), typeof(PopupWindow),
		typeof(TreasurePop), typeof(WeaponPop), typeof(HeroInfoPopup), typeof(AchievePop), typeof(RebornResultPop),
		typeof(StageClearResultPop), typeof(ReviewPopup), typeof(FBSharePop), typeof(SleepEventPop), typeof(ExitPop),
		typeof(LoadPop), typeof(CageChangePop), typeof(PopupWindow), typeof(CouponPop), typeof(PopupWindow), typeof(PopupWindow),
	};

	public static void Register()
	{
		Player.RegisterScene("Title", BuildTitle);
		Player.RegisterScene("Main", BuildMain);
		Player.RegisterScene("Loading", BuildLoading);
	}

	// Objects that live over scene loads: made once, found again later.
	static void Kept(Builder b)
	{
		b.Keep<AudioManager>(); b.Keep<AchieveMgr>(); b.Keep<AndroidAchieveMgr>();
		b.Keep<ADPlayMgr>(); b.Keep<SaveNLoader>(); b.Keep<SpriteMgr>();
	}

	static void BuildTitle()
	{
		var b = new Builder();
		Kept(b);
		b.Add<Camera>().tag = "MainCamera";
		b.Add<TitleMgr>();
		b.Fill();
	}

	static void BuildLoading()
	{
		var b = new Builder();
		Kept(b);
		b.Add<RebornSceneMgr>();
		b.Fill();
	}

	static void BuildMain()
	{
		var b = new Builder();
		Kept(b);
		foreach (Type t in new[] { typeof(GameMgr), typeof(PopupMgr), typeof(StageMgr), typeof(HeroMgr), typeof(MonsterMgr),
			typeof(CoinMgr), typeof(DamageTxtMgr), typeof(SkillButtonMgr), typeof(SystemMsgMgr), typeof(TrainingMgr),
			typeof(WorkingMgr), typeof(TutorialMgr), typeof(EventMgr), typeof(CouponMgr), typeof(MenuMgr), typeof(MapMgr),
			typeof(VictoryView), typeof(StageSelectView), typeof(HomeMenu), typeof(TrainingListCtrl), typeof(WeapoNSkillMgr),
			typeof(RelicNMixtureMenu), typeof(ShopMenu), typeof(CollectionMenu) })
			b.Add(t);
		// Panels that sit inside another panel.
		b.Add(typeof(WeaponMgr), b.Get<WeapoNSkillMgr>().transform);
		b.Add(typeof(SkillMgr), b.Get<WeapoNSkillMgr>().transform);
		var relics = b.Get<RelicNMixtureMenu>();
		relics.content = new[] { b.Add(typeof(RelicMenu), relics.transform).gameObject, b.Add(typeof(MixtureMenu), relics.transform).gameObject };
		// The collection's sections, in the order of its tabs (heights in CollectionMenu.c_start_y).
		var codex = b.Get<CollectionMenu>();
		codex.subContent = Array.ConvertAll(new[] { typeof(HeroCollection), typeof(BossCollection), typeof(WeaponCollection),
			typeof(RelicCollection), typeof(EtcCollection) }, t => (RectTransform)b.Add(t, codex.transform).transform);
		var popups = b.Get<PopupMgr>();
		var windows = new PopupWindow[Popups.Length];
		for (int i = 0; i < windows.Length; i++)
		{
			windows[i] = (PopupWindow)b.Add(Popups[i], popups.transform, ((PopupType)i).ToString());
			windows[i].myType = (PopupType)i;
		}
		popups.popupWindows = windows;
		foreach (var window in Labels)
			for (int i = 0; i < window.Value.Length; i++)
			{
				// The record window's title is formatted (with no values); the others are plain.
				Type kind = i == 0 && window.Key == PopupType.Record ? typeof(LocalUITextEx) : typeof(LocalUIText);
				var label = (LocalUIText)b.Add(kind, windows[(int)window.Key].transform, window.Value[i].ToString());
				label.gameObject.AddComponent<Text>();
				label.strKey = window.Value[i].ToString();
			}
		var art = (LocalUIImage)b.Add(typeof(LocalUIImage), windows[(int)PopupType.Menu].transform, "titleArt");
		art.img = art.gameObject.AddComponent<Image>();
		b.Fill();
		// The weapon popup reveals its texts together.
		var weaponPop = (WeaponPop)windows[(int)PopupType.Weapon];
		foreach (WeaponPop.UIWeapon side in new[] { weaponPop.leftWeapon, weaponPop.rightWeapon })
			foreach (Text t in new[] { side.txtAtk, side.txtLevel, side.txtMaxLevel }) t.transform.SetParent(side.textObjs.transform, false);
		// A price sits in the object that hides it at the last level.
		foreach (RelicItem item in b.All<RelicItem>()) item.cost.transform.SetParent(item.costObj.transform, false);
		foreach (SkillItem item in b.All<SkillItem>()) item.txtCost.transform.SetParent(item.costObj.transform, false);
		foreach (WeaponItem item in b.All<WeaponItem>()) item.txtCost.transform.SetParent(item.costObj.transform, false);
		foreach (TrainingListItem item in b.All<TrainingListItem>()) item.texs.traningLevelUpCost.transform.SetParent(item.texs.levelUpCostObj.transform, false);
		foreach (HeroCtrl hero in b.All<HeroCtrl>())
		{
			hero.tag = GameMgr.TAG_HERO;
			Collider(hero.gameObject);
			// A hero's buff effects sit on its animation, whose drawing order they follow.
			foreach (HeroBuffFX fx in new[] { hero.powerUpObj, hero.criticalUpObj }) fx.transform.SetParent(hero.ani.transform, false);
		}
		HeroCtrl[] heroes = b.Get<HeroMgr>().heroses;
		for (int i = 0; i < heroes.Length; i++) heroes[i].transform.localPosition = new Vector3(-120 - 90 * i, 0, 0);
		foreach (MonsterCtrl mon in b.All<MonsterCtrl>())
		{
			var hit = Builder.Child(mon.gameObject, "collider");
			hit.tag = GameMgr.TAG_MONSTER;
			Collider(hit);
		}
		// The tutorial's parts show only while its overlay is on.
		TutorialMgr tut = b.Get<TutorialMgr>();
		foreach (Component part in new Component[] { tut.bubble, tut.select, tut.touchObj, tut.pointObj.transform })
			part.transform.SetParent(tut.totalObj.transform, false);
		// The escape popup plays while the catch scene is hidden, so it sits beside it, not inside.
		b.Get<EventMgr>().evtCatch.pop.transform.SetParent(b.Get<EventMgr>().transform, false);
		// The event scenes wait hidden until one plays.
		foreach (EventPopup e in b.Get<EventMgr>().GetComponentsInChildren<EventPopup>()) e.gameObject.SetActive(false);
		// Sizes of the scrolled lists and their rows, and where the heroes and the monsters stand.
		foreach (ScrollRect r in b.All<ScrollRect>()) r.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 600);
		foreach (UIDynamicListItem item in b.All<UIDynamicListItem>()) item.Scale = new Vector2(700, 120);
		Transform[] slots = b.Get<MonsterMgr>().transPos;
		for (int i = 0; i < slots.Length; i++) slots[i].localPosition = new Vector3(i < 3 ? 120 + 100 * i : 220, 0, 0);
		// The direction buttons blink a few times before the move goes on; the view shows only after a clear.
		foreach (ImageTwinkle t in b.All<ImageTwinkle>()) { t.count = 4; t.playTime = 0.8f; }
		b.Get<StageSelectView>().gameObject.SetActive(false);
	}

	static void Collider(GameObject g)
	{
		g.AddComponent<BoxCollider>().size = new Vector3(80, 120, 1);
	}

	/// <summary>Builds one scene: its objects, then blank placeholders in every empty serialized field.</summary>
	public class Builder
	{
		const int MaxDepth = 5;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		readonly List<Component> views = new List<Component>();
		readonly List<Component> made = new List<Component>();
		readonly List<Component> found = new List<Component>();
		GameObject shelf;

		public T Add<T>() where T : Component { return (T)Add(typeof(T)); }

		public Component Add(Type t, Transform parent = null, string name = null)
		{
			var g = new GameObject(name ?? t.Name, typeof(RectTransform));
			if (parent != null) g.transform.SetParent(parent, false);
			Component c = g.AddComponent(t);
			views.Add(c);
			return c;
		}

		public void Keep<T>() where T : Component
		{
			T old = UnityEngine.Object.FindObjectOfType<T>();
			if (old != null) { views.Add(old); found.Add(old); return; }
			UnityEngine.Object.DontDestroyOnLoad(Add<T>());
		}

		public T Get<T>() where T : Component
		{
			foreach (Component c in views) if (c is T t) return t;
			return null;
		}

		public List<T> All<T>() where T : Component
		{
			var list = new List<T>();
			foreach (Component c in made) if (c is T t) list.Add(t);
			return list;
		}

		public void Fill()
		{
			foreach (Component c in views.ToArray()) if (!found.Contains(c)) Complete(c.gameObject, c.GetType(), 0);
		}

		public static GameObject Child(GameObject owner, string name)
		{
			var g = new GameObject(name, typeof(RectTransform));
			g.transform.SetParent(owner.transform, false);
			return g;
		}

		static bool IsEngine(Type t)
		{
			return t.Namespace == null ? t.Name.StartsWith("tk2d") : t.Namespace.StartsWith("UnityEngine");
		}

		void FillObject(object target, Type type, GameObject owner, int depth)
		{
			bool engine = IsEngine(type);
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					Type ft = f.FieldType;
					if (engine && !typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject)) continue;
					string key = type.Name + "." + f.Name;
					if (Handed.Contains(key)) continue;
					object value = f.GetValue(target);
					if (ft.IsArray)
					{
						var arr = (Array)value;
						object given;
						Arrays.TryGetValue(key, out given);
						if (arr == null) f.SetValue(target, arr = given is Array vals ? (Array)vals.Clone() : Array.CreateInstance(ft.GetElementType(), given is int n ? n : 0));
						for (int i = 0; i < arr.Length && Fillable(ft.GetElementType()); i++)
							if (IsNull(arr.GetValue(i))) arr.SetValue(Make(ft.GetElementType(), owner, f.Name + i, key, depth, false), i);
					}
					else if (typeof(IList).IsAssignableFrom(ft) && ft.IsGenericType && value == null)
						f.SetValue(target, Activator.CreateInstance(ft));
					else if (Fillable(ft) && IsNull(value))
						f.SetValue(target, Make(ft, owner, f.Name, key, depth, true));
					else if (ft.IsClass && ft.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && value != null && depth < MaxDepth)
						FillObject(value, ft, owner, depth + 1);
				}
		}

		static bool IsNull(object o) { return o == null || (o is UnityEngine.Object u && u == null); }

		static bool Fillable(Type ft)
		{
			if (ft.IsValueType || ft == typeof(string) || ft.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(ft)) return false;
			if (typeof(UnityEngine.Object).IsAssignableFrom(ft)) return true;
			return ft.IsClass && ft.IsSerializable && ft.Namespace == null && ft.GetConstructor(Type.EmptyTypes) != null;
		}

		object Make(Type ft, GameObject owner, string name, string key, int depth, bool single)
		{
			Type kind;
			Kinds.TryGetValue(key, out kind);
			if (!typeof(UnityEngine.Object).IsAssignableFrom(ft))
			{
				object plain = Activator.CreateInstance(ft);
				if (depth < MaxDepth) FillObject(plain, ft, owner, depth + 1);
				return plain;
			}
			if (!typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject))
				return Activator.CreateInstance(ft, true) is UnityEngine.Object asset ? Named(asset, name) : null;
			if (ft != typeof(GameObject) && single && kind == null)
			{
				Component shared = null;
				int n = 0;
				foreach (Component v in views) if (ft.IsInstanceOfType(v)) { shared = v; n++; }
				if (n == 1) return shared;
			}
			if (depth >= MaxDepth) return null;
			if (Prefabs.Contains(key) && shelf == null) { shelf = new GameObject("prefabs"); shelf.SetActive(false); }
			GameObject g = Child(Prefabs.Contains(key) ? shelf : owner, name);
			Type comp = kind ?? (!ft.IsAbstract ? ft : ft.IsAssignableFrom(typeof(Image)) ? typeof(Image) : null);
			if (comp != null && typeof(Component).IsAssignableFrom(comp) && !typeof(Transform).IsAssignableFrom(comp))
				Put(g, comp, depth + 1, key);
			else if (Companions.TryGetValue(key, out kind)) g.AddComponent(kind);
			AddPool(g, key, depth);
			if (ft == typeof(GameObject)) return g;
			return typeof(Transform).IsAssignableFrom(ft) ? g.transform : (object)g.GetComponent(ft);
		}

		void AddPool(GameObject parent, string key, int depth)
		{
			(Type, int)[] pool;
			if (Pools.TryGetValue(key, out pool))
				foreach (var (type, count) in pool)
					for (int i = 0; i < count; i++) Put(Child(parent, type.Name + i), type, depth + 1, null);
		}

		// The component with its companions, every part of the object filled, and the pool it holds.
		void Put(GameObject g, Type t, int depth, string key)
		{
			g.AddComponent(t);
			Type with;
			if (key != null && Companions.TryGetValue(key, out with)) g.AddComponent(with);
			Complete(g, t, depth);
		}

		void Complete(GameObject g, Type t, int depth)
		{
			Type with;
			for (Type b = t; b != null; b = b.BaseType)
				if (Companions.TryGetValue(b.Name, out with) && g.GetComponent(with) == null) g.AddComponent(with);
			foreach (Component part in g.GetComponents<Component>())
				if (!(part is Transform) && !made.Contains(part)) { made.Add(part); FillObject(part, part.GetType(), g, depth); }
			AddPool(g, t.Name, depth);
		}

		static UnityEngine.Object Named(UnityEngine.Object o, string name) { o.name = name; return o; }
	}
}
