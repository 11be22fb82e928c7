using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Utils
{
	public static class ContractUtils
	{
		/// <summary>
		/// The seconds a hero or starship takes to train.
		/// </summary>
		public static int GetTroopContractTotalTime(string productUid, DeliveryType type)
		{
			IDataController data = Service.Get<IDataController>();
			return (type == DeliveryType.Hero) ? data.Get<TroopTypeVO>(productUid).TrainingTime : data.Get<SpecialAttackTypeVO>(productUid).TrainingTime;
		}
	}
}
