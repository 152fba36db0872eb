/// <summary>
/// Game states from None at zero through Warp at seven.
/// </summary>
public enum GameState
{
	None,FirstLoading,StageLoading,Play,StageClear,StageFail,Runaway,Warp
}
