using System;
using System.IO;
using System.Net;

namespace Facebook
{
    /// <summary>Calls the Facebook Graph API with a user's access token.</summary>
    public class FacebookAPI
    {
        public string AccessToken { get; set; }

        /// <summary>The Graph API address: config key fbgraph, default https://graph.facebook.com.</summary>
        public static string GraphAddress { get { return LanlaRel.GlobalClass.GetConfig("fbgraph", "https://graph.facebook.com", false); } }

        public FacebookAPI(string token)
        {
            AccessToken = token;
        }

        /// <summary>GETs relativePath (e.g. "/me") and parses the JSON answer.</summary>
        public JSONObject Get(string relativePath)
        {
            WebRequest request = WebRequest.Create(GraphAddress + relativePath + "?access_token=" + Uri.EscapeDataString(AccessToken));
            request.Method = HttpVerb.GET.ToString();
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                return JSONObject.CreateFromString(reader.ReadToEnd());
        }
    }
}
