using StaRTS.Main.Models.ValueObjects;
using System.Collections.Generic;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Looks up the game's static data by value object type and uid.
	/// </summary>
	public interface IDataController
	{
		T Get<T>(string uid) where T : IValueObject;

		T GetOptional<T>(string uid) where T : IValueObject;

		List<T> GetAll<T>() where T : IValueObject;
	}
}
