using System;
using System.Text;

namespace StaRTS.Utils
{
    /// <summary>
    /// Text helpers for enum names and keys.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>The enum value of that exact name; an empty or unknown name gives the first value.</summary>
        public static T ParseEnum<T>(string name) where T : struct
        {
            T value;
            return Enum.TryParse<T>(name, out value) ? value : default(T);
        }

        /// <summary>"empire" gives "Empire", "resource_generator" gives "ResourceGenerator".</summary>
        public static string ToPascalCase(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string word in text.Split('_'))
            {
                if (word.Length > 0)
                {
                    sb.Append(char.ToUpperInvariant(word[0])).Append(word.Substring(1).ToLowerInvariant());
                }
            }
            return sb.ToString();
        }

        /// <summary>"ResourceGenerator" gives "resource_generator", "HQ" gives "hq".</summary>
        public static string ToLowerCaseUnderscoreSeperated(string text)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (i > 0 && char.IsUpper(text[i]) && char.IsLetterOrDigit(text[i - 1]) && !char.IsUpper(text[i - 1]))
                {
                    sb.Append('_');
                }
                sb.Append(char.ToLowerInvariant(text[i]));
            }
            return sb.ToString();
        }
    }
}
