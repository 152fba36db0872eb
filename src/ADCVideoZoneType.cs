/// <summary>
/// Video zone kinds None, Interstitial and V4VC, valued zero to two.
/// </summary>
public enum ADCVideoZoneType
{
	None,
	Interstitial,
 	V4VC
}
