using StaRTS.Utils.Json;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace StaRTS.Utils.Core
{
    /// <summary>
    /// The localized strings, read from the strings file of the resources. A key with no string
    /// gives the key itself.
    /// </summary>
    public class Lang
    {
        private const string STRINGS_ASSET = "strings";
        private Dictionary<string, object> strings;
        private CultureInfo culture;

        public string DotNetLocale { get; private set; }

        public Lang(string locale)
        {
            Service.Set<Lang>(this);
            this.strings = new JsonParser(Resources.Load<TextAsset>(STRINGS_ASSET).text).Parse() as Dictionary<string, object>;
            this.culture = new CultureInfo(locale);
            this.DotNetLocale = locale;
        }

        public string Get(string key, params object[] args)
        {
            object text;
            if (key == null || !this.strings.TryGetValue(key, out text))
            {
                return key;
            }
            return args.Length == 0 ? (string)text : string.Format(this.culture, (string)text, args);
        }

        public string ThousandsSeparated(int value)
        {
            return value.ToString("N0", this.culture);
        }
    }
}
