namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// Something shown by its model, named by its asset.
	/// </summary>
	public interface IGeometryVO
	{
		string AssetName
		{
			get;
		}
	}
}
