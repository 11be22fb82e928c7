
/*
 * Requires a readable and writable asset name and bundle name for a transition.
 */
namespace StaRTS.Main.Models.ValueObjects
{
	public interface ITransitionVO
	{
		string TransitionAssetName
		{
			get;
			set;
		}
		
		string TransitionBundleName
		{
			get;
			set;
		}
	}
}
