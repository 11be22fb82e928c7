/*
 * Holds one newspaper entry read from a metadata row and decides whether the current player may
 * see it. ReadRow fills every property from the row, lowercasing the locale list and turning both
 * date strings into epoch seconds. CanShow then requires a supported locale, a matching or neutral
 * faction and a current time inside the entry's window. ReadRow must run before the other methods
 * give meaningful answers.
 */
using StaRTS.Externals.EnvironmentManager;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.MetaData;
using System;
using System.Globalization;
namespace StaRTS.Main.Models.ValueObjects
{
	public class NewspaperEntryVO : IValueObject
	{
		public string Uid
		{
			get;
			set;
		}
		public string ThumbnailName
		{
			get;
			set;
		}
		public string ImageName
		{
			get;
			set;
		}
		public int Start
		{
			get;
			set;
		}
		public int End
		{
			get;
			set;
		}
		public int SortOrder
		{
			get;
			set;
		}
		public bool ShowNewspaper
		{
			get;
			set;
		}
		public NewspaperAction Action
		{
			get;
			set;
		}
		public string ActionText
		{
			get;
			set;
		}
		public NewspaperAction SecondaryAction
		{
			get;
			set;
		}
		public string SecondaryActionText
		{
			get;
			set;
		}
		public string TitleText
		{
			get;
			set;
		}
		public string AdditionalText
		{
			get;
			set;
		}
		public string ThumbnailText
		{
			get;
			set;
		}
		public FactionType Faction
		{
			get;
			set;
		}
		public string ActionArgs
		{
			get;
			set;
		}
		public string[] SupportedLocales
		{
			get;
			set;
		}
		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.ThumbnailName = row.TryGetString("thumbnail");
			this.ImageName = row.TryGetString("image");
			this.ShowNewspaper = row.TryGetBool("showNewspaper");
			this.Action = StringUtils.ParseEnum<NewspaperAction>(row.TryGetString("action"));
			this.ActionText = row.TryGetString("actionText");
			this.SecondaryAction = StringUtils.ParseEnum<NewspaperAction>(row.TryGetString("action2"));
			this.SecondaryActionText = row.TryGetString("actionText2");
			this.TitleText = row.TryGetString("titleText");
			this.AdditionalText = row.TryGetString("additionalText");
			this.ThumbnailText = row.TryGetString("thumbnailText");
			this.Faction = StringUtils.ParseEnum<FactionType>(row.TryGetString("faction"));
			this.SortOrder = row.TryGetInt("sortOrder");
			this.ActionArgs = row.TryGetString("actionArgs");
			// Locales are stored in lowercase so IsLocaleSupported can match a lowercased argument
			// with plain equality.
			this.SupportedLocales = row.TryGetStringArray("locale");
			if (this.SupportedLocales != null)
			{
				for (int i = 0; i < this.SupportedLocales.Length; i++)
				{
					this.SupportedLocales[i] = this.SupportedLocales[i].ToLower();
				}
			}
			string startDate = row.TryGetString("startDate");
			// ParseExact accepts only the invariant hour:minute,day-month-year layout and throws
			// on text in any other form, which aborts the rest of ReadRow.
			DateTime start = DateTime.ParseExact(startDate, "HH:mm,dd-MM-yyyy", CultureInfo.InvariantCulture);
			this.Start = DateUtils.GetSecondsFromEpoch(start);
			string endDate = row.TryGetString("endDate");
			DateTime end = DateTime.ParseExact(endDate, "HH:mm,dd-MM-yyyy", CultureInfo.InvariantCulture);
			this.End = DateUtils.GetSecondsFromEpoch(end);
		}
		public bool IsLocaleSupported(string locale)
		{
			// A null locale list means no restriction, so every locale passes; otherwise only an
			// exact lowercase match does.
			bool result = true;
			string lowerLocale = locale.ToLower();
			if (this.SupportedLocales != null)
			{
				result = false;
				for (int i = 0; i < this.SupportedLocales.Length; i++)
				{
					if (this.SupportedLocales[i] == lowerLocale)
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}
		public bool CanShow(int nowSeconds, int timeZoneOffset, FactionType playerFaction)
		{
			bool result = false;
			string locale = Service.Get<EnvironmentController>().GetLocale();
			// Faction is checked before time, so an entry for another faction is hidden even
			// inside its window.
			if (this.IsLocaleSupported(locale) && (this.Faction == FactionType.Neutral || playerFaction == this.Faction))
			{
				// Non-tournament entries add the time-zone offset so their window follows local
				// time; tournament entries use nowSeconds as given. Example: Start 1000,
				// nowSeconds 900, offset 200 gives 1100, shown; as a tournament 900 < 1000,
				// hidden.
				int now = (this.Action != NewspaperAction.Tournament) ? (nowSeconds + timeZoneOffset) : nowSeconds;
				// The window is half-open: a time equal to End is already outside it.
				result = (now >= this.Start && now < this.End);
			}
			return result;
		}
	}
}
