/*
 * Reads and writes properties of static value objects by uid and property name through reflection.
 * It works over a static dictionary keyed by uid, which must be assigned before any call. Uid
 * lookup compares lowercased keys, and property lookup ignores case and covers only public
 * instance properties.
 */
using StaRTS.Main.Models.ValueObjects;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace StaRTS.Main.Models
{
	public class StaticDataSheet<T> where T : IValueObject
	{
		public StaticDataSheet()
		{
		}

		public static bool SetStaticEntryValue(string uid, string property, string value)
		{
			T valueObject = default(T);
			string lowerUid = uid.ToLower();
			// The scan continues after a match, so if two keys differ only by case, the last one
			// enumerated wins.
			foreach (KeyValuePair<string, T> keyValuePair in StaticDataSheet<T>.StaticData)
			{
				if (keyValuePair.Key.ToLower() == lowerUid)
				{
					valueObject = keyValuePair.Value;
				}
			}
			if (valueObject == null)
			{
				return false;
			}
			PropertyInfo propInfo = StaticDataSheet<T>.GetPropInfo(valueObject, property);
			if (propInfo == null)
			{
				return false;
			}
			// Convert.ChangeType turns the string into the property's type, for example "12" into
			// the int 12. A string that does not convert throws an exception instead of returning
			// false.
			object convertedValue = Convert.ChangeType(value, propInfo.PropertyType);
			propInfo.SetValue(valueObject, convertedValue, null);
			return true;
		}

		public static object GetStaticEntryValue(string uid, string property)
		{
			T valueObject = default(T);
			string lowerUid = uid.ToLower();
			foreach (KeyValuePair<string, T> keyValuePair in StaticDataSheet<T>.StaticData)
			{
				if (keyValuePair.Key.ToLower() == lowerUid)
				{
					valueObject = keyValuePair.Value;
				}
			}
			// An unknown uid or property returns null, which cannot be told apart from a property
			// whose value is null.
			if (valueObject == null)
			{
				return null;
			}
			PropertyInfo propInfo = StaticDataSheet<T>.GetPropInfo(valueObject, property);
			if (propInfo == null)
			{
				return null;
			}
			return propInfo.GetValue(valueObject, null);
		}

		private static PropertyInfo GetPropInfo(T vo, string property)
		{
			return vo.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
		}

		public static string[] GetAllUids()
		{
			// Copies the keys into a new array, so callers can change it without touching the
			// dictionary.
			string[] uids = new string[StaticDataSheet<T>.StaticData.Keys.Count];
			StaticDataSheet<T>.StaticData.Keys.CopyTo(uids, 0);
			return uids;
		}

		public static Dictionary<string, T> StaticData;
	}
}
