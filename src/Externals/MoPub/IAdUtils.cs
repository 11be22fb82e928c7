/*
 * Defines two interstitial placements and the contract that maps a placement to an ad unit id
 * string, then requests and shows interstitials by that id.
 */
using System;

namespace StaRTS.Externals.MoPub
{
	public enum AdPlacement
	{
		PreGameInterstitial,
		PostGameInterstitial
	}
	public interface IAdUtils
	{
		string GetAdUnitIdForPlacement(AdPlacement placement);

		void ShowInterstitialAd(string adID);

		/// <summary>
		/// Requests take keyword text along with the id; the four Set methods below each take one
		/// parameterless Action, one per load, failure, dismissal or expiry.
		/// </summary>
		void RequestInterstitialAd(string adID, string adKeywords);

		void ReportApplicationOpen(string iosID);

		void SetInterstitialLoadEvent(Action callback);

		void SetInterstitialFailedEvent(Action callback);

		void SetInterstitialDismissedEvent(Action callback);

		void SetInterstitialExpiredEvent(Action callback);
	}
}
