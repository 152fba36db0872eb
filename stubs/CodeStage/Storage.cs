// Stand-in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.Storage namespace. src only names it in
// using directives (MoneyData.cs, RecordData.cs) and calls none of its members, so it is empty.
namespace CodeStage.AntiCheat.Storage
{
}
