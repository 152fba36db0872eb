/// <summary>
/// Product kinds with None at zero, followed by Cash, Inapp and AD.
/// </summary>
public enum ProductType
{
	None , Cash , Inapp , AD
}
