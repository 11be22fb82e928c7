using StaRTS.Main.Models.ValueObjects;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace StaRTS.Main.Models
{
	// Token: 0x0200062E RID: 1582
	public class StaticDataSheet<T> where T : IValueObject
	{
		// Token: 0x06002CBC RID: 11452 RVA: 0x000054DA File Offset: 0x000038DA
		public StaticDataSheet()
		{
		}

		// Token: 0x06002CBD RID: 11453 RVA: 0x000F8E54 File Offset: 0x000F7254
		public static bool SetStaticEntryValue(string uid, string property, string value)
		{
			T valueObject = default(T);
			string lowerUid = uid.ToLower();
			// The uid match ignores case and scans every entry; if keys differ only in case, the
			// last match wins. StaticData must be assigned before use.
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
			// Convert.ChangeType parses with the current culture and throws when it cannot
			// convert, so false comes back only for an unknown uid or property.
			object convertedValue = Convert.ChangeType(value, propInfo.PropertyType);
			propInfo.SetValue(valueObject, convertedValue, null);
			return true;
		}

		// Token: 0x06002CBE RID: 11454 RVA: 0x000F8EF0 File Offset: 0x000F72F0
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
			if (valueObject == null)
			{
				return null;
			}
			PropertyInfo propInfo = StaticDataSheet<T>.GetPropInfo(valueObject, property);
			if (propInfo == null)
			{
				return null;
			}
			// A null result means an unknown uid or property, or a property whose value is null.
			return propInfo.GetValue(valueObject, null);
		}

		// Token: 0x06002CBF RID: 11455 RVA: 0x000F8F94 File Offset: 0x000F7394
		private static PropertyInfo GetPropInfo(T vo, string property)
		{
			// Only public instance properties, matched ignoring case; two names differing only in
			// case make GetProperty throw.
			return vo.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
		}

		// Token: 0x06002CC0 RID: 11456 RVA: 0x000F8FB4 File Offset: 0x000F73B4
		public static string[] GetAllUids()
		{
			// Returns a new array holding the keys in dictionary order; changing it does not touch
			// StaticData.
			string[] uids = new string[StaticDataSheet<T>.StaticData.Keys.Count];
			StaticDataSheet<T>.StaticData.Keys.CopyTo(uids, 0);
			return uids;
		}

		// Token: 0x04001FFD RID: 8189
		public static Dictionary<string, T> StaticData;
	}
}
