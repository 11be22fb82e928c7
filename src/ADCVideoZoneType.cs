/*
 * Enumerates the video zone kinds: None, Interstitial and V4VC.
 */
using StaRTS.Externals.AdColony;
using StaRTS.Externals.Manimal.TransferObjects.Response;

public enum ADCVideoZoneType
{
	None,
	Interstitial,
	V4VC
}
