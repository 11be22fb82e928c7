/*
 * Declares a single Store zone and an interface that configures with an app version, maps a zone
 * to an id string, and restores settings after resume.
 */
namespace StaRTS.Externals.AdColony
{
	public enum AdColonyZone
	{
		Store
	}
	public interface IAdColonyUtils
	{
		void Configure(string appVersion);

		string GetZoneId(AdColonyZone zone);

		void RestoreSettingsAfterResume();
	}
}
