using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the program as a player does, through the host: each game in its own GAME_DATA folder.
/// </summary>
public static class Play
{
	/// <summary>A new game: the title, the prologue and the first lesson passed; the heroes fight in Main.</summary>
	public static void NewGame()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N")));
		Begin();
		for (int i = 0; i < 17; i++) Host.Exec("key Space");
		Host.Exec("wait 3");
		for (int i = 0; i < 4; i++) { Host.Exec("key Space"); Host.Exec("wait 1"); }
		Host.Exec("call TutorialMgr OnClickTouchObj");
		for (int i = 0; i < 3; i++) { Host.Exec("key Space"); Host.Exec("wait 1"); }
		Host.Exec("call TutorialMgr OnClickTouchObj");
		Host.Exec("wait 1");
	}

	/// <summary>Quits (which saves) if running, then starts the program again on the same save, up to Main.</summary>
	public static void Restart()
	{
		Host.Exec("quit");
		Begin();
	}

	/// <summary>A new game with every lesson passed, arranged further, saved and started again.</summary>
	public static RecordData Ready(Action<RecordData> arrange)
	{
		NewGame();
		RecordData r = UserData.record;
		for (int i = 0; i < r.tutorialCondition.Length; i++) r.tutorialCondition[i] = true;
		arrange(r);
		Restart();
		return UserData.record;
	}

	/// <summary>Saved on the boss tile of a floor, with the boss's whole time left.</summary>
	public static RecordData Boss(int floor, Action<RecordData> more = null)
	{
		return Ready(r => {
			r.currentFloor = floor;
			r.playerPosition = r.bossPosition;
			r.currentStage = 10;
			r.bossTime = TimeSpan.FromSeconds(40);
			r.monData = null;
			more?.Invoke(r);
		});
	}

	public static void WaitFor(Func<bool> done)
	{
		for (int i = 0; i < 160 && !done(); i++) Host.Exec("wait 0.25");
		Assert.True(done());
	}

	/// <summary>The lesson that unlocks the menu is done, and its bottom button is pressed.</summary>
	public static void Open(TutorialKey lesson, MenuMgr.MenuType menu)
	{
		UserData.record.tutorialCondition[(int)lesson] = true;
		Assert.Equal("ok", Host.Exec("call MenuMgr OnClickBtn " + (int)menu));
	}

	/// <summary>"Type#n" of the active component that pick chooses, for the host's call.</summary>
	public static string Spec<T>(Func<T, bool> pick) where T : Component
	{
		return typeof(T).Name + "#" + Array.FindIndex(UnityEngine.Object.FindObjectsOfType<T>(), t => pick(t));
	}

	public static bool IsOpen(PopupType type) { return PopupMgr.Instance.GetPopupWIndow(type).gameObject.activeSelf; }

	public static string Msg(StrKey key) { return StrMgr.Instance.GetStr(key); }

	/// <summary>The game as last saved.</summary>
	public static SaveNLoader.SaveData Saved() { return JsonMapper.ToObject<SaveNLoader.SaveData>(PlayerPrefs.GetString("SAVE_DATA")); }

	static readonly bool[] firstCondition = (bool[])TutorialMgr.default_condition.Clone();

	/// <summary>
	/// The game's static values as a new process has them: a new game writes its lessons into
	/// TutorialMgr.default_condition, and a reborn sets GameMgr.isReborn for the rest of the process.
	/// </summary>
	public static void Fresh()
	{
		firstCondition.CopyTo(TutorialMgr.default_condition, 0);
		GameMgr.isReborn = false;
	}

	static void Begin()
	{
		Fresh();
		Host.Start();
		Host.Exec("wait 2");
		Host.Exec("call TitleMgr TouchStart");
		Host.Exec("wait 2");
	}
}
