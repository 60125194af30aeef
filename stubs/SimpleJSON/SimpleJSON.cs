/*
 * Stand-in for the SimpleJSON library: a read-only JSON node over a Newtonsoft JToken. Lookups of
 * a missing key, an index out of range or a JSON null give C# null, so "node[key] != null" tests
 * presence.
 */
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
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

        /// <summary>The i-th array item, or the value of the i-th property of an object.</summary>
        public JSONNode this[int index]
        {
            get
            {
                List<JSONNode> children = new List<JSONNode>(Childs);
                return index >= 0 && index < children.Count ? children[index] : null;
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

        public IEnumerable<JSONNode> Children
        {
            get { return Childs; }
        }

        public int Count
        {
            get { return token is JContainer ? ((JContainer)token).Count : 0; }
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

        public long AsLong
        {
            get
            {
                long result;
                return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (long)AsDouble;
            }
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

        /// <summary>The node as compact JSON text.</summary>
        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }
}
