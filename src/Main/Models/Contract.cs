namespace StaRTS.Main.Models
{
	/// <summary>
	/// A job one of the player's buildings is doing: the product it delivers and the seconds left.
	/// </summary>
	public class Contract
	{
		public string ProductUid
		{
			get;
			private set;
		}

		public string BuildingKey
		{
			get;
			private set;
		}

		public DeliveryType DeliveryType
		{
			get;
			private set;
		}

		public int RemainingTime
		{
			get;
			set;
		}

		public Contract(string productUid, string buildingKey, DeliveryType deliveryType, int remainingTime)
		{
			this.ProductUid = productUid;
			this.BuildingKey = buildingKey;
			this.DeliveryType = deliveryType;
			this.RemainingTime = remainingTime;
		}
	}
}
