using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Facebook
{
    /// <summary>
    /// A parsed JSON value: an object fills Dictionary, an array fills Array, anything else
    /// fills String (null for JSON null). Parsing is done by Newtonsoft.Json; bad text throws.
    /// </summary>
    public class JSONObject
    {
        public Dictionary<string, JSONObject> Dictionary { get; private set; }
        public JSONObject[] Array { get; private set; }
        public string String { get; private set; }

        public static JSONObject CreateFromString(string s)
        {
            return Create(JToken.Parse(s));
        }

        private static JSONObject Create(JToken token)
        {
            JSONObject result = new JSONObject();
            if (token is JObject)
                result.Dictionary = ((JObject)token).Properties().ToDictionary(p => p.Name, p => Create(p.Value));
            else if (token is JArray)
                result.Array = token.Select(Create).ToArray();
            else
                result.String = (string)token;
            return result;
        }
    }
}
