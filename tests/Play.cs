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
		Restart();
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
		Host.Start();
		Host.Exec("wait 2");
		Host.Exec("call TitleMgr TouchStart");
		Host.Exec("wait 2");
	}
}
