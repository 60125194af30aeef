/*
 * Stand-in for the SimpleJSON library: a read-only JSON node over a Newtonsoft JToken. Lookups of
 * a missing key or a JSON null give C# null, so "node[key] != null" tests presence.
 */
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JToken token;

        public JSONNode(JToken token)
        {
            this.token = token;
        }

        public static JSONNode Parse(string json)
        {
            return Wrap(JToken.Parse(json));
        }

        static JSONNode Wrap(JToken token)
        {
            return token == null || token.Type == JTokenType.Null ? null : new JSONNode(token);
        }

        public JSONNode this[string key]
        {
            get
            {
                JObject obj = token as JObject;
                return obj == null ? null : Wrap(obj[key]);
            }
        }

        /// <summary>Items of an array or property values of an object; none for a plain value.</summary>
        public IEnumerable<JSONNode> Childs
        {
            get
            {
                if (token is JArray)
                {
                    foreach (JToken item in token)
                    {
                        yield return Wrap(item);
                    }
                }
                else if (token is JObject)
                {
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        yield return Wrap(property.Value);
                    }
                }
            }
        }

        /// <summary>A plain value as text (invariant culture, booleans as true/false); "" for arrays and objects.</summary>
        public string Value
        {
            get
            {
                JValue value = token as JValue;
                if (value == null || value.Value == null)
                {
                    return "";
                }
                if (value.Type == JTokenType.Boolean)
                {
                    return (bool)value.Value ? "true" : "false";
                }
                return System.Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
        }

        public double AsDouble
        {
            get
            {
                double result;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }

        public int AsInt
        {
            get { return (int)AsDouble; }
        }

        public float AsFloat
        {
            get { return (float)AsDouble; }
        }

        /// <summary>true/false text as given; otherwise a non-zero number counts as true.</summary>
        public bool AsBool
        {
            get
            {
                bool result;
                return bool.TryParse(Value, out result) ? result : AsDouble != 0;
            }
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }
    }
}
