using System;
using System.Globalization;
using System.Text;

namespace StaRTS.Utils.Json
{
    /// <summary>
    /// Writes one JSON object, a key at a time. A string given to Add is written as it is, so
    /// that JSON made elsewhere can be embedded; AddString quotes and escapes its value.
    /// </summary>
    public class Serializer
    {
        private readonly StringBuilder sb = new StringBuilder();
        private bool first = true;

        public static Serializer Start()
        {
            Serializer serializer = new Serializer();
            serializer.sb.Append('{');
            return serializer;
        }

        public Serializer AddString(string key, string value)
        {
            return this.AddRaw(key, value == null ? "null" : Quote(value));
        }

        public Serializer AddBool(string key, bool value)
        {
            return this.AddRaw(key, value ? "true" : "false");
        }

        public Serializer Add<T>(string key, T value)
        {
            string json = value as string;
            if (json == null)
            {
                json = value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return this.AddRaw(key, json);
        }

        public Serializer End()
        {
            this.sb.Append('}');
            return this;
        }

        public override string ToString()
        {
            return this.sb.ToString();
        }

        private Serializer AddRaw(string key, string json)
        {
            if (!this.first)
            {
                this.sb.Append(',');
            }
            this.first = false;
            this.sb.Append(Quote(key)).Append(':').Append(json);
            return this;
        }

        private static string Quote(string value)
        {
            StringBuilder quoted = new StringBuilder("\"");
            foreach (char c in value)
            {
                switch (c)
                {
                case '"':
                    quoted.Append("\\\"");
                    break;
                case '\\':
                    quoted.Append("\\\\");
                    break;
                case '\n':
                    quoted.Append("\\n");
                    break;
                case '\r':
                    quoted.Append("\\r");
                    break;
                case '\t':
                    quoted.Append("\\t");
                    break;
                default:
                    if (c < ' ')
                    {
                        quoted.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        quoted.Append(c);
                    }
                    break;
                }
            }
            return quoted.Append('"').ToString();
        }
    }
}
