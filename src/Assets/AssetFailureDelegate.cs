namespace StaRTS.Assets
{
	/// <summary>
	/// Called with the cookie given to AssetManager.Load when the asset can't be found.
	/// </summary>
	public delegate void AssetFailureDelegate(object cookie);
}
