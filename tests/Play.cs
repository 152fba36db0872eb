using System;
using System.IO;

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
