namespace StaRTS.Assets
{
	/// <summary>
	/// Called with a loaded asset and the cookie given to AssetManager.Load.
	/// </summary>
	public delegate void AssetSuccessDelegate(object asset, object cookie);
}
