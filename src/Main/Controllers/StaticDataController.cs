using StaRTS.Main.Models;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using StaRTS.Utils.MetaData;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// The game's static data: each sheet in Resources/staticdata is read, row by row, into the
	/// StaticDataSheet of its value object type, keyed by uid.
	/// </summary>
	public class StaticDataController : IDataController
	{
		private const string SHEET_PATH = "staticdata/";

		public StaticDataController()
		{
			Service.Set<StaticDataController>(this);
			Service.Set<IDataController>(this);
			this.Load<ProjectileTypeVO>("projectiles");
			this.Load<BuildingTypeVO>("buildings");
			this.Load<TroopTypeVO>("troops");
			this.Load<SpecialAttackTypeVO>("specialattacks");
			this.Load<SupportVO>("support");
			this.Load<CampaignVO>("campaigns");
			this.Load<TournamentVO>("tournaments");
			this.Load<TournamentTierVO>("tournamenttiers");
			this.Load<CampaignStoreVO>("campaignstore");
			this.Load<RewardVO>("rewards");
			this.Load<StoryChainVO>("storychains");
		}

		private void Load<T>(string sheet) where T : IValueObject, new()
		{
			Dictionary<string, T> data = new Dictionary<string, T>();
			List<object> rows = (List<object>)new JsonParser(Resources.Load<TextAsset>(SHEET_PATH + sheet).text).Parse();
			foreach (object row in rows)
			{
				T vo = new T();
				vo.ReadRow(new Row((Dictionary<string, object>)row));
				data[vo.Uid] = vo;
			}
			StaticDataSheet<T>.StaticData = data;
		}

		public T Get<T>(string uid) where T : IValueObject
		{
			T vo;
			if (!StaticDataSheet<T>.StaticData.TryGetValue(uid, out vo))
			{
				throw new KeyNotFoundException(typeof(T).Name + " has no entry " + uid);
			}
			return vo;
		}

		public T GetOptional<T>(string uid) where T : IValueObject
		{
			T vo;
			StaticDataSheet<T>.StaticData.TryGetValue(uid, out vo);
			return vo;
		}

		public List<T> GetAll<T>() where T : IValueObject
		{
			return new List<T>(StaticDataSheet<T>.StaticData.Values);
		}
	}
}
