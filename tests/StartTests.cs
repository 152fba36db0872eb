using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start as the program runs it: the title, a new game loaded, the prologue passed, the first
/// lesson of the tutorial, and then the heroes fight in Main and gold comes in.
/// </summary>
public class StartTests
{
	[Fact]
	public void TheTitleLeadsToMainWhereTheHeroesFightAndEarnGold()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N")));
		Play.Fresh();
		Host.Start();
		Assert.Equal("ok t=2.0", Host.Exec("wait 2"));
		Assert.Equal("ok", Host.Exec("call TitleMgr TouchStart"));
		Assert.Contains("TitleMgr/prologue/txt: ", Host.Exec("show"));
		for (int i = 0; i < 17; i++) Host.Exec("key Space");		// each page: show it whole, then next
		Host.Exec("wait 3");
		Assert.Equal(1, (int)UserData.record.currentFloor);
		Assert.NotNull(GameMgr.Instance);
		Assert.Contains("StageMgr/txtStageNumber: 1 F", Host.Exec("show"));

		for (int i = 0; i < 4; i++) { Host.Exec("key Space"); Host.Exec("wait 1"); }
		Assert.Equal("ok", Host.Exec("call TutorialMgr OnClickTouchObj"));	// the hand on the heroes: their info
		Assert.Contains("PopupMgr/HeroInfo/txtTotalATK: ", Host.Exec("show"));
		for (int i = 0; i < 3; i++) { Host.Exec("key Space"); Host.Exec("wait 1"); }
		Assert.Equal((LargeFloat)0, UserData.money.Gold);
		Host.Exec("call TutorialMgr OnClickTouchObj");					// the lesson ends and the fight goes on
		Host.Exec("wait 10");

		Assert.Equal(GameState.Play, GameMgr.Instance.state);
		Assert.True(UserData.money.Gold > (LargeFloat)0);
		Assert.Contains("GameMgr/goldCounter/txt: + ", Host.Exec("show"));
		Assert.Equal("ok", Host.Exec("quit"));
		Assert.Contains("SAVE_DATA", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
	}
}
